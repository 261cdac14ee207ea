/*
 * Serializable settings for what a character drops: weapon prefabs, ammo, active time, drop point
 * and probability.
 */
using UnityEngine;

[System.Serializable]
public class StuffLeftBehind
{
    public FastSpawnObject weaponThorwAwayFastPrefab;

    public Object weaponThrowAwayPrefab;

    public int ammoToLeave;

    public float timeActiveAfterDrop;

    public Transform dropPosition;

    public float leaveWeaponProbability = 1f;
}
