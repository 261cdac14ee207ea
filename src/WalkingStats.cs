/*
 * Holds per-character movement tuning that WalkingController reads: speeds, acceleration, jump and
 * climb settings, ground-cast capsule shape and the climb anchor point; Awake caches the transform
 * into transform_.
 */
using UnityEngine;

public class WalkingStats : MonoBehaviour {
	
	public WalkingStatsSerializable data;
	public Transform transform_;
	public LayerMask groundMask;
	
	public Transform climbCentralPoint;
	
	void Awake () {
		transform_ = transform;
	}
}

/// <summary>
/// RUN_SPEED divides in WalkingController, so it must stay nonzero.
/// </summary>
[System.Serializable]
public class WalkingStatsSerializable {
	public float WALK_SPEED = 2.0f;
	public float RUN_SPEED = 10.0f;
	public float ACCELERATION;
	public float JUMP_SPEED = 5.0f;
	public float ROTATE_SPEED = 3.0f;
	
	
	public bool canDoubleJump = false;
	public float DOUBLE_JUMP_SPEED = 8.0f;
	
	public bool canClimb = true;
	public float CLIMB_SPEED = 3.0f;
	
	public float sphereColliderFrontUpDistance = 1.0f;
	public float sphereColliderRadius = 1.0f;
	public float sphereColliderRaycastDistance = 1.0f;
	public bool isSphereColliderVertical = false;
}
