/*
 * Names the footstep sound groups, the cap ID shared by positional footsteps and two other sounds;
 * they are static rather than const, so code can reassign them at run time.
 */
using UnityEngine;

public static class GAMESounds
{
	public static string footstepsFloorGroup = "FootstepsFloor";
	public static string footstepsGroundGroup = "FootstepsGround";
	public static string footstepsGrassGroup = "FootstepsGrass";
	public static string footstepsMetalGroup = "FootstepsMetal";
	public static string footstepsRobotGroup = "FootstepsRobot";
	public static string footstepsChickenRobotGroup = "FootstepsChickenSingle";
	
	public static string CAPPED_ID = "gameSounds";
	
	public static string goldSound = "gold_sound";
	public static string gemSound = "collectible_2";
}
