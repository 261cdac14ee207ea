/*
 * Routes player input to the walking, camera, attack and weapon controllers, gated by MoveState
 * permissions and the current move mode and, for most actions, blocked during a cinematic.
 * setPlayerObject must run before input arrives: it reads the character's CharacterStats, hands
 * the player and its stats to the sub-controllers and camera, and registers itself with the
 * player's CollisionHandler so contacts call back into tryToEndJump and tryToCheckEndJump.
 */
using UnityEngine;

public class MovementController : MonoBehaviour {
	
	public WalkingController walkController;
	public CameraController camController;
	public AttackController attackController;
	
	public WeaponController wpnController;
	
	
	public GameObject playerObject;
	private CharacterStats charStats;
	
	void Start () {
		if (playerObject != null) {
			setPlayerObject(playerObject);
		}
	}
	
	public void setPlayerObject(GameObject go) {
		playerObject = go;
		charStats = go.GetComponent<CharacterStats>();
		walkController.setPlayerObject(playerObject);
		if (attackController != null) {
			attackController.setPlayerObject(playerObject);
		}
		walkController.setWalkingStats(charStats.walkStats);
		camController.setTarget(charStats.followTransform);
		camController.setPlayerTransform(charStats.transform);
		camController.setLookHeight(charStats.lookatHeight);
		
		// A zero cameraDistance leaves the camera's own distance unchanged.
		if (charStats.cameraDistance != 0) {
			camController.setCamera3pDistace(charStats.cameraDistance);
		}
		
		
		AnimationManager am = playerObject.GetComponent<AnimationManager>();
		CollisionHandler cm = playerObject.GetComponent<CollisionHandler>();
		if (cm != null) {
			cm.moveController = this;
		}
		if (am != null) {
			am.InitializeScale(playerObject.transform.localScale.z);
		}
	}
	
	public void tryToMove (Vector2 moveValue) {
		if (GameState.Instance.cinematicAcive) return;
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (MoveState.Instance.CanWalk && walkController != null) {
				// Without mid-air control, input while flying does not move; instead the jump is
				// ended once maxJumpTimeAfterCollision has passed since the last non-ground
				// collision, e.g. 0.3 after a hit at 10.0 means from 10.3 on.
				if (!walkController.controlWhenMidAir && MoveState.Instance.isFlying) {
					if (Time.time > walkController.maxJumpTimeAfterCollision+MoveState.Instance.lastJumpCollisionTime) {
						walkController.jumpEnd();
					}
				} else {
					walkController.move(moveValue, camController.getCameraRotation());
				}
			}
		} else if (MoveState.Instance.currentMoveState == MoveState.moveState.Climb) {
			if (MoveState.Instance.CanWalk && walkController != null) {
				walkController.climb(moveValue);
			}
		}
	}
	
	public void tryToJump() {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (MoveState.Instance.CanJump && walkController != null) {
				walkController.jump();
			}
		}
	}
	
	public void tryToDoubleJump() {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (MoveState.Instance.CanJump && walkController != null) {
				walkController.doubleJump();
			}
		}
	}
	
	/// <summary>
	/// Called on non-ground contact; it only asks the walk controller to check, while tryToEndJump
	/// below ends the jump on ground contact.
	/// </summary>
	public void tryToCheckEndJump() {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null) {
			if (MoveState.Instance.isFlying) {
				walkController.checkJumpEnd();
			}
		}
	}
	
	public void tryToEndJump() {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null) {
			if (MoveState.Instance.isFlying) {
				walkController.jumpEnd();
			}
		}
	}
	
	/// <summary>
	/// Applies the final move input before ending walking; in Climb mode a zero climb input stops
	/// the climb.
	/// </summary>
	public void endMove(Vector2 moveValue) {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.isMoving && MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			tryToMove(moveValue);
			walkController.endMove();
		}else if (MoveState.Instance.currentMoveState == MoveState.moveState.Climb) {
			walkController.climb(Vector2.zero);
		}
	}
	
	/// <summary>
	/// Flags rotation so the third-person camera skips its ease-back in LateUpdate, and passes any
	/// player turn reported by the camera controller to the walk controller.
	/// </summary>
	public void rotateCamera(Vector2 moveValue) {
		if (MoveState.Instance.canRotate && !GameState.Instance.pausedGame) {
			MoveState.Instance.IsRotating = true;
			camController.rotate(moveValue);
			Vector3 rotationVector;
			if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && camController.getShouldRotatePlayer(out rotationVector) ) {
				walkController.rotate(rotationVector);
			}
		}
	}
	
	/// <summary>
	/// walkController.endRotation runs only when getShouldRotatePlayer is false.
	/// </summary>
	public void endCameraRotation(Vector2 moveValue) {
		camController.endRotation(moveValue);
		MoveState.Instance.IsRotating = false;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (!camController.getShouldRotatePlayer() ) {
				walkController.endRotation();
			}
		}
	}
	
	/// <summary>
	/// Climbing needs Walk mode and canClimb in the walk stats; the mode switches to Climb before
	/// the walk controller attaches to the ladder.
	/// </summary>
	public void tryStartClimb(Ladder ladder) {
		if (GameState.Instance.cinematicAcive) return;
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && walkController != null && charStats.walkStats.data.canClimb) {
			MoveState.Instance.currentMoveState = MoveState.moveState.Climb;
			walkController.startClimb(ladder);
		}
	}
	
	public void attack() {
		if (GameState.Instance.cinematicAcive) return;
		
		// Bullet attacks go straight to the weapon controller whatever the move mode; others need
		// Walk mode and an attack controller.
		if (charStats.attackStats.stats.type == AttackStats.AttackType.Bullet) {
			wpnController.tryToShoot();
			return;
		}

		if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk && attackController != null) {

			attackController.attack();
		}
	}
	
	public void attackFinished() {
		if (GameState.Instance.cinematicAcive) return;	
		
		// Only bullet attacks have a finish step.
		if (charStats.attackStats.stats.type == AttackStats.AttackType.Bullet) {
			wpnController.shootingFinished();
			return;
		}
		
	}
	
	public void pickUpWeapon() {
		wpnController.pickUpFoundWeapon();
	}
	
	public void enableWeaponToPickup(PlayerWeapon weapon) {
		wpnController.enableWeaponToPickup(weapon);
	}
	public void disableWeaponToPickup(PlayerWeapon weapon) {
		wpnController.disableWeaponToPickup(weapon);
	}

}
