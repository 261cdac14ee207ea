/*
 * First-person camera that reads its starting yaw and pitch from its own local rotation and writes
 * input to camTransform's local rotation. With rotatePlayerHorizontalyInsteadOfCamera set,
 * horizontal input is not added to the camera's yaw but stored in RotationVector for the player to
 * turn by, so only pitch moves the camera.
 */
using UnityEngine;

public class MoveCamera1stPerson : MoveCamera  {
	
	private Transform transform_;
		
	public Transform playerTransform;
	
	public bool rotatePlayerHorizontalyInsteadOfCamera = true;
	
	private Vector3 rotationVector;
	
	void Start () {
		base.Start();
		transform_ = transform;
		startRotationX = transform.localRotation.eulerAngles.y;
		startRotationY = transform.localRotation.eulerAngles.x;
		rotationX = startRotationX;
		rotationY = startRotationY;
		prevRotationX = rotationX;
		prevRotationY = rotationY;
		targetRotationX = rotationX;
		targetRotationY = rotationY;
		
		rotationVector = Vector3.zero;
	}
	
	public void setPlayerTransform(Transform tf) {
		playerTransform = tf;
	}
	
	public void rotate(Vector2 deltaPosition) {
		if (!rotatePlayerHorizontalyInsteadOfCamera) {
		prevRotationX = rotationX;
		}
		prevRotationY = rotationY;
		if (shouldSmoothRotation) {
			makeAverageDeltaPosition(deltaPosition);
			
		} else {
			avgDeltaPosition = deltaPosition;
		}
		if (rotatePlayerHorizontalyInsteadOfCamera) {
			if (playerTransform) {
			// Replaced, not added to, on each call, so RotationVector holds only the latest turn.
			rotationVector.y = avgDeltaPosition.x*sensitivityX;
			}
		} else {
			rotationX += avgDeltaPosition.x*sensitivityX;
		}
		rotationY += -avgDeltaPosition.y*sensitivityY;
		
		correctRotationBoundries();
		updateCameraRotation();
		keepRotationReadable();
	}
	
	public void updateCameraRotation() {
		camTransform.localRotation = Quaternion.Euler(rotationY, rotationX, 0.0f);
	}

	public void endRotation(Vector2 deltaPosition) {
		MoveState.Instance.IsRotating = false;
		if (shouldProcessLastMove) {
			rotate(deltaPosition);
		}
		// Clears the yaw delta, after the last move, so the player stops turning once the swipe
		// ends.
		if(rotatePlayerHorizontalyInsteadOfCamera && playerTransform != null)
			rotationVector = Vector3.zero;
	}

	public Vector3 RotationVector {
		get{ return rotationVector; }
	}
	
	/// <summary>
	/// Same window as the base method but with milder start-up damping: one sample gives 0.765 of
	/// it, two 0.828 of their mean, three 0.9. Declared with new, so calls through a MoveCamera
	/// reference use the base weights.
	/// </summary>
	new public void makeAverageDeltaPosition(Vector2 deltaPosition) {
		if (deltaPositions.Count >= maxPositions) {
			deltaPositions.RemoveAt(0);
		}
		deltaPositions.Add(deltaPosition);
		avgDeltaPosition = Vector2.zero;
		foreach (Vector2 t in deltaPositions) {
			avgDeltaPosition += t;
		}
		avgDeltaPosition = avgDeltaPosition/deltaPositions.Count;
		
		if (deltaPositions.Count < 4) {
			avgDeltaPosition *= 0.9f;
			if (deltaPositions.Count == 2) {
				avgDeltaPosition *= 0.92f;
			} else if (deltaPositions.Count == 1) {
				avgDeltaPosition *= 0.85f;
			}
		}
	}
}
