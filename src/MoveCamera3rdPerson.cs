/*
 * Orbiting third-person camera: the parent of camTransform is a pivot whose rotation holds yaw and
 * pitch, and the camera is placed behind it and aimed at lookAtPoint. Input goes through rotate;
 * while no rotation is in progress, LateUpdate eases the pivot back toward rotateAroundTransform's
 * yaw and the starting pitch. Both paths end in snapUpdateCamera, which pulls the camera in front
 * of obstacles on mask layers.
 */
using UnityEngine;

public class MoveCamera3rdPerson : MoveCamera {
	
	public Transform rotateAroundTransform;
	private Transform rotatingCentralPoint;
	
	public Transform lookAtPoint;
	
	public LayerMask mask;
	private RaycastHit hit;
	
	public bool slowComebackStaticX;
	public bool slowComebackStaticY;
	
	public bool slowComebackMovingX = true;
	public bool slowComebackMovingY = true;
	
	public float damping = 1f;
	public float followDamping = 8f;
	public float closeAngleFollowDamping = 8f;
	
	public float cameraDimensions = .5f;
	
	public float shortDistance = 0.7f;
	public float constantDistance = 2.25f;
	
	public FollowPoint followingCameraPoint;
	
	void Start () {
		base.Start();
		// Requires camTransform to have a parent; that parent's rotation is overwritten by
		// updateCentralPointRotation.
		rotatingCentralPoint = camTransform.parent;
		startRotationX = rotatingCentralPoint.localRotation.eulerAngles.y;
		startRotationY = rotatingCentralPoint.localRotation.eulerAngles.x;
		rotationX = startRotationX;
		rotationY = startRotationY;
		prevRotationX = rotationX;
		prevRotationY = rotationY;
		targetRotationX = rotationX;
		targetRotationY = rotationY;
		
		// A zero-delta rotate places the camera once before any input.
		rotate(Vector2.zero);
	}
	
	void LateUpdate () {
		if (!MoveState.Instance.IsRotating) {
			slowComeback();
		}
	}
	
	public void rotate(Vector2 deltaPosition) {
		prevRotationX = rotationX;
		prevRotationY = rotationY;
		if (shouldSmoothRotation) {
			makeAverageDeltaPosition(deltaPosition);
		} else {
			avgDeltaPosition = deltaPosition;
		}
		
		rotationX += avgDeltaPosition.x*sensitivityX;
		rotationY += -avgDeltaPosition.y*sensitivityY;
		
		correctRotationBoundries();
		
		updateCentralPointRotation();
		
		snapUpdateCamera();
		
		keepRotationReadable();
	}
	
	public void updateCentralPointRotation () {
		rotatingCentralPoint.rotation = Quaternion.Euler(rotationY, rotationX, 0.0f);
	}
	
	public void endRotation(Vector2 deltaPosition) {
		if (shouldProcessLastMove) {
			rotate(deltaPosition);
		}
	}

	public void snapUpdateCamera() {
		
		// The camera sits constantDistance, or shortDistance when MoveState asks for it, straight
		// behind the pivot.
		Vector3 wantedPosition = rotatingCentralPoint.position - rotatingCentralPoint.forward*constantDistance;
		
		if (MoveState.Instance.UseShortCamera) {
			wantedPosition = 
					rotatingCentralPoint.position - rotatingCentralPoint.forward*shortDistance;
		}
		Vector3 look2Camera = (wantedPosition - lookAtPoint.position).normalized;
		// With raycasts allowed, a sphere of radius cameraDimensions is swept from the look point
		// and the camera stops at the hit pushed out along the surface normal; otherwise a thin
		// ray starting cameraDimensions out is used.
		if (MoveState.Instance.RaycastsAllowed) {
			if(Physics.SphereCast(lookAtPoint.position, cameraDimensions, look2Camera, out hit, constantDistance, mask)) {
						wantedPosition = hit.point+hit.normal*cameraDimensions;		
			}
		} else {
			if (Physics.Raycast(lookAtPoint.position+look2Camera*cameraDimensions, look2Camera, out hit, constantDistance, mask)) {
				// Pulls back by cameraDimensions only when the hit is farther than
				// sqrt(5)*cameraDimensions from the look point, about 1.12 units at 0.5, so near
				// hits are used as they are.
				if ((hit.point-lookAtPoint.position).sqrMagnitude > 5*cameraDimensions*cameraDimensions) {
					wantedPosition = hit.point-look2Camera*cameraDimensions;
				} else {
					wantedPosition = hit.point;
				}
			}
		}
		camTransform.position = wantedPosition;
		camTransform.LookAt(lookAtPoint);
	}
	
	public void slowComeback() {
		prevRotationX = rotatingCentralPoint.rotation.eulerAngles.y;
		prevRotationY = rotatingCentralPoint.rotation.eulerAngles.x;
		targetRotationX = rotateAroundTransform.eulerAngles.y;
        targetRotationY = startRotationY;

		
		
		// Damping sets the easing speed: 0 while rotating, followDamping while moving, otherwise
		// damping; the moving and static flags choose which axes return.
		float currDamping = damping;
		bool shouldSlowComebackX = false;
		bool shouldSlowComebackY = false;
		
		if (MoveState.Instance.IsRotating) {
			currDamping = 0f;
		} else if (MoveState.Instance.IsMoving) {
			currDamping = followDamping;
			if(slowComebackMovingX && rotationX != targetRotationX) {
				shouldSlowComebackX = true;
			}
			if(slowComebackMovingY && rotationY != targetRotationY) {
				shouldSlowComebackY = true;
			}
		} else {
			if (slowComebackStaticX && rotationX != targetRotationX) {
				shouldSlowComebackX = true;
			}
			if (slowComebackStaticY && rotationY != targetRotationY) {
				shouldSlowComebackY = true;
			}
		}
		
		if (shouldSlowComebackX) {
			
			float factorDamping = 1f;
			
			// With zero damping and less than 30 degrees to go, closeAngleFollowDamping takes
			// over.
			if (Mathf.Abs(targetRotationX - prevRotationX) < 30 && currDamping == 0) {
				currDamping = closeAngleFollowDamping;
			}
			
			float newRotationX = Mathf.LerpAngle(prevRotationX, targetRotationX, Time.deltaTime*currDamping*factorDamping);
			rotationX = newRotationX;
		} else {
			// An axis that does not return keeps the pivot's current angle.
			rotationX = prevRotationX;
		}
		
		if (shouldSlowComebackY) {
			targetRotationY = startRotationY;
			
			float factorDamping = 1f;

			// Speeds up the last few degrees: 4 degrees away gives factor 2, 2 degrees gives 4;
			// LerpAngle clamps the step at 1.
			if (Mathf.Abs(targetRotationY - prevRotationY) < 8) {
				factorDamping = Mathf.Abs(8/(targetRotationY - prevRotationY));
			}
			
			float newRotationY = Mathf.LerpAngle(prevRotationY, targetRotationY, Time.deltaTime*currDamping*factorDamping);
			rotationY = newRotationY;
		} else{
			rotationY = prevRotationY;
		}
		updateCentralPointRotation();
		
		snapUpdateCamera();
		
		prevRotationX = rotationX;
		prevRotationY = rotationY;
	}
}
