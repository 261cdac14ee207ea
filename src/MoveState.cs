/*
 * Scene-wide movement state shared through Instance: permission flags, the current movement mode
 * and runtime flags such as grounded, moving, rotating and flying that collision, input and camera
 * code read and write.
 */
using UnityEngine;

public class MoveState : MonoBehaviour {

	private static MoveState instance;

	public bool canRotate;
	public bool canWalk;
	public bool canJump;
	public bool canDoubleJump;
	public bool canAttack;
	
	public enum moveState {
		None,
		Walk,
		Swim,
		Fly,
		Ragdoll,
		Climb
	}
	
	public moveState currentMoveState = moveState.None;
	
	public bool isMoving = false;
	public bool isRotating = false;
	/// <summary>
	/// Private with getters only; within this class they keep these initial values.
	/// </summary>
	private bool useShortCamera = false;
	public int minimumQualityForRaycasts = 0;
	private bool raycastsAllowed = true;
	
	public bool isGrounded = false;
	public bool isFlying = false;
	
	public float lastJumpTime = 0;
	public float lastJumpCollisionTime = 0;
	public bool isClimbing = false;
	
	public bool isAttacking = false;

	/// <summary>
	/// Clears the runtime flags on load, whatever values were stored with the scene.
	/// </summary>
	void Awake() {
		isMoving = false;
		isRotating = false;
		isFlying = false;
	}
	
	/// <summary>
	/// Lazily finds a GameObject named MoveState, adding the component if it lacks one, or creates
	/// that object; the result is cached in the static field.
	/// </summary>
	public static MoveState Instance {
		get {
			if (instance == null) {
				GameObject go = GameObject.Find("MoveState");
				if (go != null) {
					MoveState ms = go.GetComponent<MoveState>();
					if (ms != null) {
						instance = ms;
					} else {
						ms = go.AddComponent<MoveState>();
						instance = ms;
					}
				} else {
					go = new GameObject("MoveState");
					
					instance = go.AddComponent<MoveState>();
				}
			}
			return instance;
		}
	}
	
	public bool CanWalk {
		get{ return canWalk; }
		set{ canWalk = value; }
	}
	
	public bool CanJump {
		get{ return canJump; }
		set{ canJump = value; }
	}
	
	public bool CanDoubleJump {
		get{ return canDoubleJump; }
		set{ canDoubleJump = value; }
	}
	
	
	
	
	public bool IsMoving {
		get{ return isMoving; }
		set{ isMoving = value; }
	}
	
	public bool IsRotating {
		get{ return isRotating; }
		set{ isRotating = value; }
	}
	
	public bool RaycastsAllowed {
		get{ return raycastsAllowed; }
	}
	
	public bool UseShortCamera {
		get{ return useShortCamera; }
	}
	
	
	public bool IsGrounded {
		get{ return isGrounded; }
		set{ isGrounded = value; }
	}
}
