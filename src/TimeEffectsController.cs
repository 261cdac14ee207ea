using UnityEngine;

/// <summary>
/// The game camera that cinematics move, and the grey screen shown while paused.
/// </summary>
public class TimeEffectsController : MonoBehaviour {
	private static TimeEffectsController instance;

	public static TimeEffectsController Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<TimeEffectsController>();
			}
			return instance;
		}
	}

	public Camera gameCamera;
	public bool greyOn = false;

	void Awake() {
		instance = this;
	}

	public new Camera camera {
		get { return gameCamera; }
	}

	public void SwitchGrey(bool on) {
		greyOn = on;
	}
}
