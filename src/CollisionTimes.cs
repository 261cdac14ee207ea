/*
 * Pairs a collider with a time; checkIfQualifiesForCheck is true once strictly more than minTime
 * seconds have passed since that time.
 */
using UnityEngine;

[System.Serializable]
public class CollisionTimes {
	public float time;
	public Collider collider;
	
	public CollisionTimes () {
		time = 0;
		collider = null;
	}
	
	public CollisionTimes (float t, Collider col) {
		time = t;
		collider = col;
	}
	
	public bool checkIfQualifiesForCheck(float minTime) {
		if (time + minTime < Time.time) {
			return true;
		}
		return false;
	}
}
