/*
 * Decides whether any of a set of target points can be seen from this transform. A point counts
 * only if it is within sight range and inside a horizontal or full 3D view cone. The first
 * collider a raycast hits toward it, among `sightMask` layers, must also be on a `targetMask`
 * layer.
 */
using UnityEngine;

public class Eyes : MonoBehaviour {
	private Transform _transform;
	public LayerMask sightMask;
	public float visibilityAngle = 160;

	public float sight = 10;
	/// <summary>
	/// Kept equal to `sight` squared so range checks avoid a square root. `setSight` updates both
	/// together.
	/// </summary>
	private float sqrSight = 100;
	
	public LayerMask targetMask;
	public VisibilityPoints targetPoints;
	
	private float defaultSight = 10;
	public float defaultCheckFrequency = 0.2f;
	public bool limitVisibilityVertically = false;
	
	
	RaycastHit hit;
	Vector3 tempDirection;
	Vector3 tempDirectionRaycast;
	Vector3 baseDirection;
	
	void Awake()
	{
		_transform = transform;
		defaultSight = sight;
		sqrSight = sight * sight;
		baseDirection = _transform.forward;
	}
	
	public bool checkVisibility()
	{
		if(targetPoints == null || targetPoints.points.Count == 0) {
			return false;
		}
		int totalCount = targetPoints.points.Count;
		baseDirection = _transform.forward;
		for(int p = 0; p < totalCount; p++) {
			tempDirection = targetPoints.points[p].position - _transform.position;
			tempDirectionRaycast = tempDirection;
			// With `sight` 10, a point 11 units away gives 121, which is above 100, so it is
			// skipped.
			if(tempDirection.sqrMagnitude > sqrSight) {
				continue;
			}
			
			if (visibilityAngle > 0f) {
				if (!limitVisibilityVertically) {
					// Flattening both vectors makes the cone horizontal, while the raycast still
					// uses the unflattened copy. With the default 160, points more than 80 degrees
					// off forward are rejected.
					baseDirection.y = 0f;
					tempDirection.y = 0f;
				}
				if (Vector3.Angle(baseDirection, tempDirection) > visibilityAngle / 2) {
					continue;
				}
			}
			if (getSingleRaycast(tempDirectionRaycast)) {
				return true;
			}
		}
		return false;
	}
	
	public void setTargetPoints(VisibilityPoints pts)
	{
		targetPoints = pts;
	}
	
	
	public bool getSingleRaycast(Vector3 direction)
	{
		// The first `sightMask` collider along the ray decides the result. Anything in that mask
		// but outside `targetMask` blocks the view.
		if (Physics.Raycast(_transform.position, direction, out hit, sight, sightMask)) {
			
			int hitLayer = hit.collider.gameObject.layer;
			if(((1 << hitLayer) & targetMask) != 0) {
				return true;
			}
		}
		
		return false;
	}
	
	public void setSight(float value) {
		sight = value;
		sqrSight = sight * sight;
	}
}
