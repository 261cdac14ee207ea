/*
 * Separate camera that can be switched on with its AudioListener and parented to a target to
 * follow, then put back under the parent it had at Awake.
 */
using UnityEngine;

public class MoveCameraCinematic : MonoBehaviour {
	
	private Transform cinematicCameraTransform;
	private AudioListener cinematicCameraAudioListener;
	
	public Transform followTarget;
	private Transform defaultParent;
	
	void Awake () {
		cinematicCameraAudioListener = gameObject.GetComponent<AudioListener>();
		cinematicCameraTransform = transform;
		defaultParent = cinematicCameraTransform.parent;
	}
	
	public void startFollow(Transform target) {
		followTarget = target;
		// Zeroing the local pose after reparenting puts the camera exactly at the target's pivot
		// and orientation.
		cinematicCameraTransform.parent = followTarget;
		cinematicCameraTransform.localPosition = Vector3.zero;
		cinematicCameraTransform.localRotation = Quaternion.identity;
	}
	
	public void endFollow() {
		followTarget = null;
		// Restores the Awake parent; the camera stays where it was in the world.
		cinematicCameraTransform.parent = defaultParent;
	}
	
	public void activate() {
		camera.enabled = true;
		cinematicCameraAudioListener.enabled = true;
	}
	
	public void desactivate() {
		camera.enabled = false;
		cinematicCameraAudioListener.enabled = false;
	}
	
	
	public void activateAndFollow(Transform target) {
		activate();
		startFollow(target);
	}
	
	public void desactivateAndEndFollow() {
		desactivate();
		endFollow();
	}
	
	
	public void positionCinematicCamera(Vector3 position, Quaternion rotation) {
		cinematicCameraTransform.position = position;
		cinematicCameraTransform.rotation = rotation;
	}
	
	
	/// <summary>
	/// World pose is set first; changing parent afterwards keeps that world pose, as Unity's parent
	/// setter does.
	/// </summary>
	public void positionCinematicCamera(Vector3 position, Quaternion rotation, Transform newParent) {
		positionCinematicCamera(position, rotation);
		cinematicCameraTransform.parent = newParent;
	}
}
