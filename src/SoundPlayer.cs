/*
 * Picks a random clip from a SoundSerialized and a volume scaled by the SFX setting, then hands
 * them to SoundManager. Positioned one-shots go through the capped path, and the GameObject or
 * AudioSource overloads play once or looped on that target.
 */
using UnityEngine;

/// <summary>
/// Plays a SoundSerialized through the SoundManager; a missing sound, clip or source plays nothing.
/// </summary>
public static class SoundPlayer {

	private static AudioClip pickClip(SoundSerialized sound) {
		if (sound == null || sound.clips == null || sound.clips.Count == 0) return null;
		// Random.Range with ints excludes the upper bound, so three clips give an index of 0, 1 or
		// 2.
		return sound.clips[Random.Range(0, sound.clips.Count)];
	}

	private static float pickVolume(SoundSerialized sound) {
		// With maxVolume 0.8 and an SFX volume of 0.5, a fixed sound plays at 0.4; randomVolume
		// picks between minVolume and maxVolume first.
		float volume = sound.randomVolume ? Random.Range(sound.minVolume, sound.maxVolume) : sound.maxVolume;
		return volume * SoundManager.GetVolumeSFX();
	}

	/// <summary>
	/// A one-shot at the position, capped with the game's other sounds.
	/// </summary>
	public static void playCustomSound(SoundSerialized sound, Vector3 position) {
		AudioClip clip = pickClip(sound);
		if (clip == null) return;
		SoundManager.PlayCappedSFX(clip, GAMESounds.CAPPED_ID, pickVolume(sound), SoundManager.GetPitchSFX(), position);
	}

	public static void playCustomSound(SoundSerialized sound, GameObject target) {
		play(sound, target, false);
	}

	public static void playCustomSound(SoundSerialized sound, AudioSource source) {
		play(sound, source, false);
	}

	public static void playCustomSoundLoop(SoundSerialized sound, AudioSource source) {
		play(sound, source, true);
	}

	public static void playCustomSoundLoop(SoundSerialized sound, GameObject target) {
		play(sound, target, true);
	}

	private static void play(SoundSerialized sound, GameObject target, bool loop) {
		AudioClip clip = pickClip(sound);
		if (clip == null || target == null) return;
		SoundManager.PlaySFX(target, clip, loop, 0f, pickVolume(sound), SoundManager.GetPitchSFX());
	}

	private static void play(SoundSerialized sound, AudioSource source, bool loop) {
		AudioClip clip = pickClip(sound);
		if (clip == null || source == null) return;
		SoundManager.PlaySFX(source, clip, loop, 0f, pickVolume(sound), SoundManager.GetPitchSFX());
	}
}
