using UnityEngine;

/// <summary>
/// A simple door: OpenDoor plays its open clip.
/// </summary>
public class Door : MonoBehaviour {
	public string openAnimationName = "open";

	public void OpenDoor() {
		if(animation != null) {
			animation.Play(openAnimationName);
		}
	}
}
