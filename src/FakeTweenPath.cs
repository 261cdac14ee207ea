/*
 * Stores an ordered list of waypoint transforms and steps through them by index, either wrapping
 * around or bouncing back at the ends. The travel direction is kept in this component, so callers
 * pass only the current index.
 */
using System.Collections.Generic;
using UnityEngine;

public class FakeTweenPath : MonoBehaviour {
	public List<Transform> tweenPoints;
	
	public bool moveDown = false;
	private bool directionDown;
	public bool loop = false;
	
	
	void Start () {
		directionDown = moveDown;
	}
	
	public int getNearestPoint(Vector3 fromPoint)
	{
		float tempDistance = 1000000000;
		float currentDistance = 0;
		
		int pointFound = -1;
		for(int i = 0; i < tweenPoints.Count; i++) {
			currentDistance = (tweenPoints[i].position - fromPoint).sqrMagnitude;
			if(currentDistance < tempDistance) {
				tempDistance = currentDistance;
				pointFound = i;
			}
		}
		
		// Returns -1 when the list is empty.
		return pointFound;
	}
	
	public Vector3 getPoint(int pt)
	{
		return tweenPoints[pt].position;
	}
	
	public int getNextPoint(int pt)
	{
		if(directionDown) {
			pt--;
		}
		else {
			pt++;
		}
		// With four points and no loop, moving up from 3 gives 4, which becomes 2 and reverses the
		// direction. Moving down from 0 gives -1, which becomes 1. With `loop` set, 3 wraps to 0
		// and 0 wraps to 3.
		if(pt >= tweenPoints.Count) {
			if(loop) {
				pt = 0;
			}
			else {
				pt-= 2;
				directionDown = true;
			}
		}
		else if(pt < 0) {
			if(loop) {
				pt = tweenPoints.Count-1;
			}
			else {
				pt = 1;
				directionDown = false;
			}
		}
		return pt;
	}
}
