using UnityEngine;

/// <summary>
/// Spins the object while enabled, e.g. a weapon lying to be picked up.
/// </summary>
public class SimpleRotate : MonoBehaviour {
	public Vector3 degreesPerSecond = new Vector3(0f, 90f, 0f);

	void Update() {
		transform.Rotate(degreesPerSecond * Time.deltaTime);
	}
}
