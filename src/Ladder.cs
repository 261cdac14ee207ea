/*
 * Describes a ladder by its start and end points, caching the normalized start-to-end direction in
 * Awake, and can switch its collider off for a while.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
	public Transform startPoint;
	public Transform endPoint;
	public Transform goToPoint;
	
	public bool correctRotation = true;
	
	private Vector3 climbDirection;
	

	void Awake () {
		climbDirection = Vector3.Normalize(endPoint.position-startPoint.position);
	}
	
	public Vector3 ClimbDirection {
			get{ return climbDirection; }
			set{ climbDirection = value; }
	}
	
	public void desactivate(float timeToReactivate) {
		collider.enabled = false;
		// Invoke looks reactivate up by its name, so the two must stay in step.
		Invoke("reactivate", timeToReactivate);
	}
	
	public void reactivate() {
		collider.enabled = true;
	}
}
