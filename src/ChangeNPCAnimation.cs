/*
 * Plays a named clip on the `Animation` of an assigned `NPC_AI`, and can be gated on whether that
 * AI is enabled. `changeAnimation` checks the gates. `actualChangeAnimation` plays the clip, with
 * an optional sound, and may schedule `changeBackAnimation` through `Invoke` to play a second
 * clip.
 */
using UnityEngine;

public class ChangeNPCAnimation : MonoBehaviour {
	public NPC_AI thisAI;
	
	public bool requireNPCActive;
	public bool requireNPCInactive;
	
	public string newClip;
	
	public bool crossFade = true;
	
	public string changeAfterDelayClip;
	public bool changeBack;
	public float timeToChangeBack = 5;
	
	public bool playSound;
	public SoundSerialized soundToPlay;
	
	private Animation animationToChange;
	
	/// <summary>
	/// With no AI assigned there is no animation to change, so nothing is played.
	/// </summary>
	public void changeAnimation() {

		if(thisAI == null) {
			if(requireNPCActive) {
				return;
			}
		}
		else {
			// Returns when the AI's enabled state contradicts the required one. With neither flag
			// set, both conditions are false and playback goes ahead.
			if((thisAI.enabled == false && requireNPCActive == true) ||
			  (thisAI.enabled == true && requireNPCInactive == true)) {
				return;
			}
		}
		if(newClip == null || newClip == string.Empty) {
			return;
		}
		actualChangeAnimation();
	}
	
	private void actualChangeAnimation() {
		animationToChange = thisAI != null ? thisAI.animation : null;
		if(animationToChange == null) {
			return;
		}
		// Indexing the `Animation` by name gives null for an unknown clip, and then nothing plays,
		// no sound is made and no change back is scheduled.
		if(animationToChange[newClip] != null) {
			if(crossFade) {
				animationToChange.CrossFade(newClip);
			}
			else {
				animationToChange.Play(newClip);
			}
			
			if(playSound && soundToPlay != null) {
				CharacterSounds.playCustomSound(soundToPlay, transform.position);
			}
			if (changeBack && timeToChangeBack > 0) {
				Invoke("changeBackAnimation", timeToChangeBack);
			}
		}
	}
	
	public void changeBackAnimation() {
		// `CancelInvoke` with no argument clears every pending `Invoke` on this component, so a
		// direct call also drops an already scheduled change back.
		CancelInvoke();
		animationToChange = thisAI != null ? thisAI.animation : null;
		if(animationToChange == null) {
			return;
		}
		if(animationToChange[changeAfterDelayClip] != null) {
			if(crossFade) {
				animationToChange.CrossFade(changeAfterDelayClip);
			}
			else {
				animationToChange.Play(changeAfterDelayClip);
			}
		}
	}
}
