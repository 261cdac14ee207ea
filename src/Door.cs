using UnityEngine;

/// <summary>
/// A simple door: OpenDoor plays its open clip once.
/// </summary>
public class Door : MonoBehaviour {
	public string openAnimationName = "open";
	private bool opened = false;

	public void OpenDoor() {
		if(opened) {
			return;
		}
		opened = true;
		if(animation != null) {
			animation.Play(openAnimationName);
		}
	}
}
