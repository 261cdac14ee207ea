/*
 * Drives a rigidbody player from input. move() turns a stick vector, optionally rotated by camera
 * yaw, into a horizontal desiredVelocity with optional acceleration, and Update() applies it each
 * frame according to the shared MoveState singleton: walking, airborne or climbing. Jumps, double
 * jumps and landing checks use time windows on MoveState.lastJumpTime plus a downward capsule
 * cast. Climbing is a small state machine in which startClimb snaps onto a ladder and schedules
 * changeClimbState through Invoke, climb() moves along it, and endClimb restores physics.
 * setPlayerObject must run before Start, which reads playerTransform, and setWalkingStats before
 * most other calls.
 */
using UnityEngine;

public class WalkingController : MonoBehaviour, MoveInterface {
	private Transform playerTransform;
	private Rigidbody playerRigidbody;
	private AnimationManager playerAnimation;
	private Collider playerCollider;
	/// <summary>
	/// Only x and z are written, by move() and actualEndMove(); the vertical part of applied
	/// velocity always comes from the rigidbody.
	/// </summary>
	public Vector3 desiredVelocity;
	/// <summary>
	/// When true, input is a strafe/forward vector in player space; when false, x turns the player
	/// and y drives forward.
	/// </summary>
	public bool moveInLocalRotation;

	public bool shouldConsiderCameraRotation = true;
	public bool shouldLimitRotationWhenMovingBackwards = true;
	/// <summary>
	/// With the defaults, backward input below -0.5 turns the player at a quarter of ROTATE_SPEED.
	/// </summary>
	public float movingBackwardsStep = -0.5f;

	public float movingBackwardsMultiplier = 0.25f;
	
	private WalkingStats stats;
	private bool canDoubleJumpNow;
	
	public float minTimeBetweenJumps = 0.1f;
	public float maxTimeToDoubleJump = 0.2f;
	public float maxJumpTimeAfterCollision = 2.0f;
	public bool controlWhenMidAir;
	
	public bool isJumpTimeLimited = true;
	public bool isJumpGroundLimited = true;
	public bool dontRaycastIfGrounded = true;
	
	public float maxFyingSpeedProportion = 0.9f;
	
	public bool isJumpByForce;
	public float maxFlyingSpeedBase = 1.0f;

	Vector3 tempVelo = Vector3.zero;
	RaycastHit hit;
	public LayerMask jumpableMask;
	Ladder activeLadder;
	bool isClimbActive;
	bool isClimbFinishing;
	float climbStateTime;
	float climbStateStartTime;
	Vector3 climbStartPoint;
	Vector3 climbStartCorrected;
	Vector3 climbStartCorrectedPlayersBase;
	Vector3 climbEndCorrected;
	Vector3 climbStartRotationEuler;
	Vector3 climbDesiredRotationEuler;
	Vector3 desiredRotation = Vector3.zero;
	
	public bool useAccelerationWalking = true;
	public bool useAccelerationJumping = false;
	public float acceleration = 2.0f;
	/// <summary>
	/// Speed reached by the previous frame, the starting point for ramping up or coasting down.
	/// </summary>
	public float prevMove = 0.0f;
	public float deccelerationFactor = 5.0f;
	private bool shouldCorrectRotation = false;
	public bool movementAdjustsTime = false;
	
	/// <summary>
	/// True between move() and endMove(); while false in local-rotation mode, Update keeps
	/// decelerating.
	/// </summary>
	private bool willingToMove = false;
	
	/// <summary>
	/// Last speed-scaled input in local mode, reused for zero input so coasting keeps its
	/// direction.
	/// </summary>
	private Vector3 lastDeltaMove;
	
	void Start () {
		shouldCorrectRotation = false;
		desiredVelocity = Vector3.zero;
		// Seeding with the current rotation keeps Update's rotation correction from snapping the
		// player anywhere.
		desiredRotation = playerTransform.rotation.eulerAngles;
	}
	
	void Update () {
		
		if (playerRigidbody == null) {
			return;
		}
		
		if (GameState.Instance.gameFinished) {
			playerRigidbody.velocity = Vector3.zero;
			return;
		}
		
		if (MoveState.Instance.currentMoveState == MoveState.moveState.Climb) {
			// While entering or leaving a ladder, position is interpolated over climbStateTime;
			// once isClimbActive is set, climb() moves the player instead.
			if (!isClimbActive) {
				// do animation, change position
				if (isClimbFinishing) {
					// climb off ladder
					float progress = (Time.time - climbStateStartTime) / climbStateTime;
					
					Vector3 newPos = climbStartPoint + (activeLadder.goToPoint.position - climbStartPoint) * progress;
					playerTransform.position = newPos;
					
					// Keeps pitch and roll from before the climb but the current yaw.
					Vector3 newRot = climbStartRotationEuler;
					newRot.y = playerTransform.rotation.eulerAngles.y;
					playerTransform.eulerAngles = newRot;
					
					
				} else {
					// climb on ladder at start
					float progress = (Time.time - climbStateStartTime) / climbStateTime;
					
					Vector3 newPos = climbStartPoint + (climbStartCorrectedPlayersBase - climbStartPoint) * progress;
					playerTransform.position = newPos;
				}
			}
		} else if (MoveState.Instance.currentMoveState == MoveState.moveState.Walk) {
			if (!MoveState.Instance.isFlying) {
					
					Vector3 nextVelocity = desiredVelocity;
					// Keeping the physics vertical velocity leaves gravity and jumps untouched.
					nextVelocity.y = playerRigidbody.velocity.y;
					
					// Coasting: with no active input, speed falls by acceleration *
					// deccelerationFactor * deltaTime, e.g. 2 * 5 * 0.02 = 0.2 per frame, so 1.0
					// becomes 0.8 and lastDeltaMove shrinks by the same 0.8 ratio; at zero
					// actualEndMove clears isMoving, which stops this branch.
					if (moveInLocalRotation && !willingToMove) {
						
						if (useAccelerationWalking && MoveState.Instance.isMoving) {
							if (stats.data.ACCELERATION > 0) {
								acceleration = stats.data.ACCELERATION;
							}
							if (TimeController.Instance != null && TimeController.Instance.adjustTime) {
								// Here acceleration is divided by the square of the time scale.
								acceleration = acceleration / Mathf.Pow(TimeController.Instance.currentTimeScale, 2.0f);
							}
							float decceleratedMove = prevMove - acceleration * deccelerationFactor * Time.deltaTime;
							if (decceleratedMove <= 0.0f) {
								decceleratedMove = 0.0f;
								actualEndMove ();
							}
							
							// Skips rescaling when already stopped, which would divide by zero.
							if (prevMove > 0) {
								lastDeltaMove *= decceleratedMove / prevMove;
							}
							
							prevMove = decceleratedMove;
							nextVelocity = playerTransform.forward * lastDeltaMove.y + playerTransform.right * lastDeltaMove.x;
							nextVelocity.y = playerRigidbody.velocity.y;
						}
					}
					
					playerRigidbody.velocity = nextVelocity;
			} else if (controlWhenMidAir) {
				// air control
				if (isJumpByForce) {
					Vector3 r1 = playerRigidbody.velocity;
					r1.y = 0.0f;
					// k compares horizontal speed squared to RUN_SPEED squared; at RUN_SPEED 10
					// and speed 5, k is 0.25 and the force is divided by 0.45, so push fades as
					// speed grows and stops once k exceeds maxFlyingSpeedBase.
					float k = r1.sqrMagnitude / (stats.data.RUN_SPEED * stats.data.RUN_SPEED);
					if (k <= maxFlyingSpeedBase && k != -0.2f) {
						playerRigidbody.AddForce(3.0f * maxFlyingSpeedBase * desiredVelocity * playerRigidbody.mass / (k + 0.2f));
					}
				} else { // impulse
					// Impulse mode sets horizontal velocity straight to the desired one, keeping
					// the vertical part.
					Vector3 r1 = desiredVelocity;
					r1.y = 0.0f;
					r1.y = playerRigidbody.velocity.y;
					playerRigidbody.velocity = r1;
				}
			}
		}
		
		// Rotation is forced only while MoveState reports rotating and rotate() has requested it.
		if (MoveState.Instance.isRotating && shouldCorrectRotation) {
			playerTransform.rotation = Quaternion.Euler(desiredRotation);
		}
		
		if (movementAdjustsTime) {
			TimeController.Instance.changeTimeScaleFromMovement(desiredVelocity.sqrMagnitude);
		}
	}

	
	public void rotate(Vector3 rotationVector) {
		// Update applies this each frame until endRotation().
		desiredRotation = playerTransform.rotation.eulerAngles + rotationVector; // rot Vector is in Euler !
		
		shouldCorrectRotation = true;
	}

	public void endRotation() {
		desiredRotation = playerTransform.rotation.eulerAngles;
		shouldCorrectRotation = false;
	}
	
	public void move (Vector2 moveValue, Quaternion cameraRotation) {
		
		// Set before the stats check, so endMove pairing works even before stats arrive.
		willingToMove = true;
		
		if (stats == null) {
			return;
		}
		
		Vector2 modifiedMoveValue = moveValue;
		
		if (shouldConsiderCameraRotation) {
			float commonAngle = cameraRotation.eulerAngles.y;
			float playerAngle = playerTransform.rotation.eulerAngles.y;
			// Rotates input by the player-to-camera yaw difference: camera yaw 0, player yaw 90
			// gives pi/2, turning (0,1) into (-1,0).
			float angleDiff = (playerAngle - commonAngle) * Mathf.Deg2Rad;
			
			modifiedMoveValue.x = moveValue.x * Mathf.Cos(angleDiff) - moveValue.y * Mathf.Sin(angleDiff);
			modifiedMoveValue.y = moveValue.x * Mathf.Sin(angleDiff) + moveValue.y * Mathf.Cos(angleDiff);
			
		}
		
		if (!moveInLocalRotation) {
			if (useAccelerationWalking && !MoveState.Instance.isFlying || useAccelerationJumping && MoveState.Instance.isFlying) {
				
					if (stats.data.ACCELERATION > 0) {
						acceleration = stats.data.ACCELERATION;
					}
					// RUN_SPEED must be nonzero, as it divides below.
					float futureSpeed = modifiedMoveValue.y * stats.data.RUN_SPEED;
					
					// Speed ramps up only when it grows in the same direction or from a standstill;
					// slowing or reversing takes the new speed at once.
					if (Mathf.Abs(futureSpeed) > Mathf.Abs(prevMove) && prevMove * futureSpeed >= 0) {
						float desiredSpeed = futureSpeed;
						futureSpeed = prevMove + acceleration * Time.deltaTime;
						
						if (futureSpeed > desiredSpeed) {
							futureSpeed = desiredSpeed;
						}
					}
					
					// Rescaling y to a fraction of RUN_SPEED carries the ramped speed into the
					// turning and animation code below; e.g. prevMove 0, acceleration 2, deltaTime
					// 0.02 gives 0.04 speed and y 0.004 at RUN_SPEED 10.
					modifiedMoveValue.y = futureSpeed / stats.data.RUN_SPEED;
					prevMove = futureSpeed;
					
					tempVelo = (playerTransform.forward * modifiedMoveValue.y + playerTransform.right * modifiedMoveValue.x) * futureSpeed;
				}
		}
		
		
		if (moveInLocalRotation) {
			if (useAccelerationWalking && !MoveState.Instance.isFlying || useAccelerationJumping && MoveState.Instance.isFlying) {
				
					if (stats.data.ACCELERATION > 0) {
						acceleration = stats.data.ACCELERATION;
					}
					if (TimeController.Instance != null && TimeController.Instance.adjustTime) {
						// Here acceleration is divided by the time scale once, not squared.
						acceleration = acceleration / TimeController.Instance.currentTimeScale;
					}
					// Target speed is input length times RUN_SPEED; it rises by acceleration *
					// deltaTime and falls deccelerationFactor times faster, each step clamped at
					// the target.
					float futureSpeed = modifiedMoveValue.magnitude * stats.data.RUN_SPEED;
					
					#region detailed
					if (futureSpeed > prevMove) {
						float desiredSpeed = futureSpeed;
						futureSpeed = prevMove + acceleration * Time.deltaTime;
						
						if (futureSpeed > desiredSpeed) {
							futureSpeed = desiredSpeed;
						}
					}
					else if (futureSpeed < prevMove) {	// decceleration on no control
						float desiredSpeed = futureSpeed;
						futureSpeed = prevMove - acceleration * deccelerationFactor * Time.deltaTime;
						
						if (futureSpeed < desiredSpeed) {
							futureSpeed = desiredSpeed;
						}
					}
					#endregion
					
					// Non-zero input becomes direction times speed: (0,1) at speed 4 gives (0,4),
					// i.e. 4 units per second forward.
					if (modifiedMoveValue == Vector2.zero) {
						modifiedMoveValue = lastDeltaMove;
					} else {
						modifiedMoveValue *= futureSpeed;
					}
					lastDeltaMove = modifiedMoveValue;
					
					prevMove = futureSpeed;
					tempVelo = playerTransform.forward * modifiedMoveValue.y + playerTransform.right * modifiedMoveValue.x;
				} else {
					// Without acceleration the input maps straight to RUN_SPEED.
					tempVelo = (playerTransform.forward * modifiedMoveValue.y + playerTransform.right * modifiedMoveValue.x) * stats.data.RUN_SPEED;
				}
			
		} else {
			if (shouldLimitRotationWhenMovingBackwards && modifiedMoveValue.y < movingBackwardsStep) {
				// Tank style: x turns about world up by ROTATE_SPEED * deltaTime, y drives forward
				// at RUN_SPEED.
				playerTransform.RotateAround(Vector3.up, modifiedMoveValue.x * Time.deltaTime 
					* stats.data.ROTATE_SPEED * movingBackwardsMultiplier);
			} else {
				playerTransform.RotateAround(Vector3.up, modifiedMoveValue.x * Time.deltaTime 
					* stats.data.ROTATE_SPEED);
			}
			tempVelo = playerTransform.forward * modifiedMoveValue.y * stats.data.RUN_SPEED;
		}
		
			desiredVelocity.x = tempVelo.x;
			desiredVelocity.z = tempVelo.z;
		
		// On the ground, zero input plays idle, clears isMoving and returns early.
		if (!MoveState.Instance.isFlying && playerAnimation) {
			if (modifiedMoveValue != Vector2.zero) {
				playerAnimation.playWalkAnimation(modifiedMoveValue.y * stats.data.RUN_SPEED, stats.data.RUN_SPEED);
			} else {
				MoveState.Instance.isMoving = false;
				playerAnimation.playIdleAnimation();
				return;
			}
		}
		MoveState.Instance.isMoving = modifiedMoveValue != Vector2.zero;
	}
	
	public void endMove() {
		
		willingToMove = false;
		
		// In local mode with walking acceleration, stopping is left to Update's coasting;
		// otherwise horizontal velocity is cleared at once.
		if (!moveInLocalRotation || (!useAccelerationWalking)) {
			actualEndMove();
		}
	}
	
	private void actualEndMove() {
		desiredVelocity.x  = 0.0f;
		desiredVelocity.z = 0.0f;
		MoveState.Instance.isMoving = false;
	}
	
	public void jump() {
		if (!canJump()) {
			return;
		}
		// Force mode pushes once; otherwise JUMP_SPEED is added to current vertical velocity.
		if (isJumpByForce) {
			playerRigidbody.AddForce(Vector2.up * stats.data.JUMP_SPEED);
		} else {
			Vector3 r = playerRigidbody.velocity;
			r.y += stats.data.JUMP_SPEED;
			playerRigidbody.velocity = r;
		}
		MoveState.Instance.lastJumpTime = Time.time;
		MoveState.Instance.lastJumpCollisionTime = MoveState.Instance.lastJumpTime;
		MoveState.Instance.isFlying = true;
		
		if (playerAnimation) {
			playerAnimation.playJumpAnimation();
		}
		
		// Arms a single double jump for this jump.
		canDoubleJumpNow = true;
	}
	
	public void doubleJump() {
		// Allowed once, only within maxTimeToDoubleJump of the jump and only if stats enable it.
		if (!canDoubleJump()) {
			return;
		}
		canDoubleJumpNow = false;
		if (isJumpByForce) {
			playerRigidbody.AddForce(Vector2.up * stats.data.DOUBLE_JUMP_SPEED);
		} else {
			Vector3 r = playerRigidbody.velocity;
			r.y += stats.data.DOUBLE_JUMP_SPEED;
			playerRigidbody.velocity = r;
		}
		
	}
	
	/// <summary>
	/// Blocks jumps inside minTimeBetweenJumps; when ground-limited, IsGrounded can short-circuit
	/// the capsule cast.
	/// </summary>
	bool canJump() {
		if (isJumpTimeLimited) {
			if (Time.time < MoveState.Instance.lastJumpTime + minTimeBetweenJumps) {
				return false;
			}
		}
		if (isJumpGroundLimited) {
			if (dontRaycastIfGrounded && MoveState.Instance.IsGrounded) {
				return true;
			}
			return getJumpCapsuleCast();
		}
		return true;
	}
	
	bool canDoubleJump() {
		return canDoubleJumpNow && stats.data.canDoubleJump 
			&& Time.time < MoveState.Instance.lastJumpTime + maxTimeToDoubleJump;
	}
	
	public void checkJumpEnd() {
        if (Time.time < MoveState.Instance.lastJumpTime + minTimeBetweenJumps) {
			// Called too early, it reschedules for just after the window: jump at 10.0, window
			// 0.1, now 10.03 gives a 0.071 s delay.
			Invoke("checkJumpEnd", minTimeBetweenJumps - Time.time + MoveState.Instance.lastJumpTime + 0.001f);
			return;
		}
		if (!isJumpGroundLimited || (dontRaycastIfGrounded && MoveState.Instance.IsGrounded || getJumpCapsuleCast())) {
			jumpEnd();
        }
	}
	
	public void jumpEnd() {
		// Acts only while flying, so the landing animation plays once per jump.
		if (MoveState.Instance.isFlying) {
			MoveState.Instance.isFlying = false;
			
			// player effects
			
			if (playerAnimation) {
				playerAnimation.playJumpEndAnimation();
			}
		}
	}
	
	bool getJumpCapsuleCast() {
		// Capsule ends lie along the player's forward axis, or along up when vertical, spaced by
		// sphereColliderFrontUpDistance times scale; it is cast downward against jumpableMask and
		// the hit is kept in the field.
		Vector3 point0 = stats.transform_.position + stats.transform_.forward * stats.data.sphereColliderFrontUpDistance * playerTransform.localScale.z;
		Vector3 point1 = stats.transform_.position - stats.transform_.forward * stats.data.sphereColliderFrontUpDistance * playerTransform.localScale.z;
		
		float raycastLength = stats.data.sphereColliderRaycastDistance * playerTransform.localScale.y;
		float ballRadius = stats.data.sphereColliderRadius;
		
		if (stats.data.isSphereColliderVertical) {
			point0 = stats.transform_.position + stats.transform_.up * stats.data.sphereColliderFrontUpDistance * playerTransform.localScale.y;
			point1 = stats.transform_.position - stats.transform_.up * stats.data.sphereColliderFrontUpDistance * playerTransform.localScale.y;
		} else {
			// Radius is scaled only for the horizontal capsule.
			ballRadius *= playerTransform.localScale.y;
		}
		
		if (Physics.CapsuleCast(point0, point1, ballRadius, 
				- Vector3.up, out hit, raycastLength, jumpableMask)) {
			return true;
		}
		
		return false;
	}
	
	public void setPlayerObject(GameObject playerObject) {
		playerTransform = playerObject.transform;
		playerRigidbody = playerObject.rigidbody;
		playerCollider = playerObject.collider;
		playerAnimation = playerObject.GetComponent<AnimationManager> ();
	}
	
	public void setWalkingStats(WalkingStats wStats) {
		stats = wStats;
	}
	
	/// <summary>
	/// Three states: entering goes to active; active goes to finishing, plays the exit animation
	/// and reschedules itself after its length, or 0.1 s without animation; finishing calls
	/// endClimb.
	/// </summary>
	public void changeClimbState() {
		if (isClimbActive) {
			isClimbFinishing = true;
			isClimbActive = false;
			
			climbStateStartTime = Time.time;
			
			if (playerAnimation) {
				climbStateTime = playerAnimation.playClimbEndAnimation(0.1f);
			} else {
				climbStateTime = 0.1f;
			}
			
			climbStartPoint = playerTransform.position;
			Invoke("changeClimbState", climbStateTime);
			
		} else if (isClimbFinishing) {
			isClimbFinishing = false;
			endClimb();
		} else {
			isClimbActive = true;
		}
	}
	
	public void startClimb(Ladder ladder) {
		
		
		MoveState.Instance.isClimbing = true;
		activeLadder = ladder;
		MoveState.Instance.isFlying = false;
		// Ladder points are offset by the gap between the player pivot and climbCentralPoint, so
		// the central point lands on the ladder.
		climbStartCorrected = ladder.startPoint.position + (playerTransform.position - stats.climbCentralPoint.position);
		climbStartCorrectedPlayersBase = climbStartCorrected;
		climbEndCorrected = ladder.endPoint.position + (playerTransform.position - stats.climbCentralPoint.position);
		if (playerTransform.position.y > climbStartCorrectedPlayersBase.y) {
			// A player already above the start enters partway up: start y 0, end y 10, player y 4
			// moves 40% along the ladder; start and end heights must differ.
			climbStartCorrectedPlayersBase += 
				(climbEndCorrected - climbStartCorrected) * (playerTransform.position.y - climbStartCorrected.y) / (climbEndCorrected.y - climbStartCorrected.y);
		}
		
		isClimbActive = false;
		isClimbFinishing = false;
		
		playerRigidbody.velocity = Vector3.zero;
		climbStateStartTime = Time.time;
		
		// Collider and gravity stay off so physics does not fight the scripted movement.
		playerCollider.enabled = false;
		playerRigidbody.useGravity = false;
		climbStartRotationEuler = playerTransform.rotation.eulerAngles;
		climbDesiredRotationEuler = activeLadder.transform.rotation.eulerAngles;
		
		if (activeLadder.correctRotation) {
			playerTransform.eulerAngles = climbDesiredRotationEuler;
			// Rotating changes the pivot-to-central-point offset, so targets are recomputed.
			climbStartCorrected = ladder.startPoint.position + (playerTransform.position 
				- stats.climbCentralPoint.position);
			climbEndCorrected = ladder.endPoint.position + (playerTransform.position 
				- stats.climbCentralPoint.position);
			climbStartCorrectedPlayersBase = climbStartCorrected;
			if (playerTransform.position.y > climbStartCorrectedPlayersBase.y) {
				climbStartCorrectedPlayersBase += 
					(climbEndCorrected - climbStartCorrected) * (playerTransform.position.y - climbStartCorrected.y) / (climbEndCorrected.y - climbStartCorrected.y);
			}
		}
		if (playerAnimation) {
			climbStateTime = playerAnimation.playClimbStartAnimation(0.1f);
		} else {
			climbStateTime = 0.1f;
		}
		climbStartPoint = playerTransform.position;
		Invoke("changeClimbState", climbStateTime);
	}
	
	public void endClimb() {
		// NOTE order is important
		MoveState.Instance.isClimbing = false;
		CancelInvoke("changeClimbState");
		// The ladder is deactivated for 0.4 before the reference is dropped.
		activeLadder.desactivate(0.4f);
		activeLadder = null;
		playerCollider.enabled = true;
		Vector3 r = climbStartRotationEuler;
		r.y = playerTransform.rotation.eulerAngles.y;
		playerTransform.eulerAngles = r;
		MoveState.Instance.currentMoveState = MoveState.moveState.Walk;
		playerRigidbody.useGravity = true;
		
		// Zero input resets isMoving and the idle animation.
		move (Vector2.zero, Quaternion.identity);
	}
	
	public void climb(Vector2 move) {
		if (!isClimbActive) {
			return;
		}
		// Moves along the ladder's ClimbDirection at CLIMB_SPEED scaled by vertical input.
		playerTransform.position +=  move.y * stats.data.CLIMB_SPEED * activeLadder.ClimbDirection * Time.deltaTime;
		if (playerAnimation) {
			playerAnimation.playClimbAnimation(move.y * stats.data.CLIMB_SPEED, true);
		}
		// Passing the top starts the exit toward goToPoint; dropping below the start ends the
		// climb at once.
		if (playerTransform.position.y > climbEndCorrected.y) {
			CancelInvoke("changeClimbState");
			changeClimbState();
		} else if (playerTransform.position.y < climbStartCorrected.y) {
			CancelInvoke("changeClimbState");
			endClimb();
		}
	}
}
