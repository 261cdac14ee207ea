/*
 * Plain data that shoot fills to hand barrels, bullet, ammo and effect settings to its caller.
 */
using UnityEngine;

public class ShotResponse {
	public Transform[] barrels;
	public float weaponPower;
	public FastSpawnObject bullet;
	public int ammo;
	public float weaponSpread;
	public float animationTimeChangeDuration;
	public bool bulletLightEnabled;
	private FastSpawnObject actualLightObject;
	public float soundRange;
}
