/*
 * Plays a sound on a repeating timer: Start schedules the first call, and each playSoundInvoke
 * plays regularSounds at the cached position and then schedules itself again through Invoke, with
 * no end condition in this class. The static overloads just forward to SoundPlayer.
 */
using UnityEngine;

public class CharacterSounds : MonoBehaviour {
	
	//Sounds
	public SoundSerialized regularSounds;
	public bool playRegularSound;
	public bool randomSoundFrequency = true;
	public float minPeriodBetweenSounds = 10;
	public float maxPeriodBetweenSounds = 20;
	public bool requireActiveGameplay = true;
	
	private Transform transform_;
	
	void Start () {
		transform_ = transform;
		
		if (playRegularSound)
		{
			// The delay lies between the min and max periods because Random.value is in [0,1];
			// with 10 and 20 and a draw of 0.3 it is 20 - 0.3 * 10 = 17 s.
			float time = maxPeriodBetweenSounds;
			if (randomSoundFrequency)
				time -= Random.value * (maxPeriodBetweenSounds - minPeriodBetweenSounds);
			
			Invoke("playSoundInvoke", time);
		}
	}
	
	public void playSoundInvoke()
	{
		// While gameplay is inactive only the sound is skipped; the timer is still rescheduled
		// below.
		if ((GameState.Instance.initializedScene && !GameState.Instance.cinematicAcive) || !requireActiveGameplay)
			playCustomSound(regularSounds, transform_.position);
		
		float time = maxPeriodBetweenSounds;
		if (randomSoundFrequency)
			time -= Random.value * (maxPeriodBetweenSounds - minPeriodBetweenSounds);
		
		Invoke("playSoundInvoke", time);
	}
	
	public static void playCustomSound(SoundSerialized sound, Vector3 soundPosition)
	{
		SoundPlayer.playCustomSound(sound, soundPosition);
	}
	
	public static void playCustomSound(SoundSerialized sound, GameObject go)
	{
		SoundPlayer.playCustomSound(sound, go);
	}
	
	public static void playCustomSound(SoundSerialized sound, AudioSource audioSource_)
	{
		SoundPlayer.playCustomSound(sound, audioSource_);
	}
	
	public static void playCustomSoundLoop(SoundSerialized sound, AudioSource audioSource_)
	{
		SoundPlayer.playCustomSoundLoop(sound, audioSource_);
	}
	
	public static void playCustomSoundLoop(SoundSerialized sound, GameObject go)
	{
		SoundPlayer.playCustomSoundLoop(sound, go);
	}
}
