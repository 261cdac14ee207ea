/*
 * Plays clap, hit and bark sounds, routing each through an `AudioSource` when one exists and
 * otherwise playing it at this transform's position. `Start` must run before any of them, since it
 * caches the transform and falls back to the attached source.
 */
using UnityEngine;

public class NPCAnimationSound : MonoBehaviour {
	
	public SoundSerialized clapSound;
	
	public SoundSerialized hitSound;
	
	public SoundSerialized barkSound;
	
	public AudioSource audioSource_;

	private Transform transform_;

	// Use this for initialization
	void Start () {
		transform_ = transform;
	    if(audioSource_ == null) {
			audioSource_ = audio;
		}
	}
	
	public void playClapSound() {
		if(clapSound == null) {
			return;
		}
		if(audioSource_ != null) {
			CharacterSounds.playCustomSound(clapSound, audioSource_);
		}
		else {
			CharacterSounds.playCustomSound(clapSound, transform_.position);
		}
	}
	
	public void playHitSound() {
		if(hitSound == null) {
			return;
		}
		if(audioSource_ != null) {
			CharacterSounds.playCustomSound(hitSound, audioSource_);
		}
		else {
			CharacterSounds.playCustomSound(hitSound, transform_.position);
		}
	}
	public void playBarkSound() {
		// Only the bark also requires this component to be enabled.
		if(barkSound == null || !enabled) {
			return;
		}
		if(audioSource_ != null) {
			CharacterSounds.playCustomSound(barkSound, audioSource_);
		}
		else {
			CharacterSounds.playCustomSound(barkSound, transform_.position);
		}
	}
}
