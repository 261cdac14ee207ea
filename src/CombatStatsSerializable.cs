/*
 * Holds inspector-editable shooting options for an NPC. These are animations for shooting, for
 * separate shooting and for between shots, each with its selecting flag, plus whether the NPC may
 * rotate or move while firing.
 */
using UnityEngine;

[System.Serializable]
public class CombatStatsSerializable  {
	public bool overrideShootingAnimation = false;
	public NpcStateAnimation shootingAnimation;
	public bool isShootingOnSeparateAnimation = false;
	public NpcStateAnimation shootingSeparateAnimation;
	public bool isFiringCalledByAnimation = false;
	public NpcStateAnimation animationBetweenShots;
	
	public bool canRotateWhenFiring = false;
	public bool canMoveWhenFiring = true;
}
