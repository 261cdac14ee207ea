using UnityEngine;

/// <summary>
/// A shot's flare light, lit for flareTime seconds each time it is spawned.
/// </summary>
public class LightController : MonoBehaviour {
	public enum FlareType {
		conventional
	}

	public float flareTime = 0.05f;

	void OnEnable() {
		if(light != null) {
			light.enabled = true;
		}
		Invoke("flareEnded", flareTime);
	}

	void flareEnded() {
		if(light != null) {
			light.enabled = false;
		}
	}
}
