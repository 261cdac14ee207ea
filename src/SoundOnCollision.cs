using UnityEngine;

/// <summary>
/// Plays its sound when the object hits something, while enabled.
/// </summary>
public class SoundOnCollision : MonoBehaviour {
	public SoundSerialized sound;

	void OnCollisionEnter() {
		if(enabled) {
			SoundPlayer.playCustomSound(sound, transform.position);
		}
	}
}
