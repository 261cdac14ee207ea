/*
 * Sets an `NPC_AI`'s fake tween path to a randomly chosen entry of `paths`, either on `Start` or
 * when called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseRandomPath : MonoBehaviour {
	public List<FakeTweenPath> paths;
	public NPC_AI aiToChange;

	public bool changeOnStart = true;

	void Start() {
		if (changeOnStart) {
			changePathToRandom();
		}
	}

	public void changePathToRandom() {
		if (paths == null || paths.Count < 1) {
			return;
		}

		// The integer `Random.Range` excludes its upper bound, so the index runs from 0 to `Count
		// - 1`.
		aiToChange.tweenStats.fakePath = paths[Random.Range(0, paths.Count)];
		
	}
}
