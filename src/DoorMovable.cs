/*
 * Animates one door through the closed, opening, open and closing states. openDoors and closeDoors
 * start the clips and sounds, while doorsOpened and doorsClosed, invoked from outside, settle the
 * resting state. If sendMessages is set, the parent DoorAnimationScript is told when opening
 * starts and when closing ends.
 */
using UnityEngine;

public class DoorMovable : MonoBehaviour
{
	public bool moving;
	private bool isOpening;
	public bool open;
	public bool closed = true;
	
	private DoorAnimationScript doorAnimation;
	
	public bool sendMessages = true;
	
	public string openClip;
	public string closeClip;
	
	public SoundSerialized openSound;
	public SoundSerialized closeSound;
	public SoundSerialized closeFinalSound;
	
	public bool playSound = true;
	
	public AudioSource audioSource;
	
	public AudioSource hatchAudioSource;
	
	private float timeFromAnimation;
	
	void Awake()
	{
		Transform parentObject = transform.parent;
		if(parentObject)
		{
			// With sendMessages on, the parent must hold a DoorAnimationScript, since
			// doorAnimation is used without a null check.
			doorAnimation = parentObject.gameObject.GetComponent<DoorAnimationScript>();
		}
		moving =  false;
		closed = !open;
	}
	
	public void openDoors()
	{	
		// A door that is open or already opening is left as it is.
		if(open || (moving && isOpening))
		{
			return;
		}
		if (sendMessages)
			doorAnimation.doorsOpening();
		float timeToStartAnimation = 0;
		// Reversing a door that is closing starts the open clip where the close left off: with a 2
		// s clip that has been closing for 0.5 s, the open clip starts at 1.5 s.
		if(moving && !isOpening)
		{
			timeToStartAnimation = animation[openClip].length - (Time.time - timeFromAnimation);
		}
		moving = true;
		isOpening = true;
		closed = false;
		
		if (playSound)
		{
			if (audioSource != null)
				SoundPlayer.playCustomSound(openSound, audioSource);
			else
				SoundPlayer.playCustomSound(openSound, transform.position);
		}
		
		if(openClip != null && openClip != string.Empty)
		{
			StaticHelpers.Log("TimeToStartAnimation: " + timeToStartAnimation);
			animation[openClip].time = timeToStartAnimation;
			// Stores when the clip would have started at time zero, so a reversal reads the clip
			// position as Time.time minus this value.
			timeFromAnimation = Time.time - timeToStartAnimation;
			animation.Play (openClip);
		}
	}
	
	public void closeDoors()
	{
		// Closing starts only from a fully open door at rest, so a door that is still opening is
		// left to finish.
		if(moving || !open)
		{
			return;
		}
		float timeToStartAnimation = 0;
		if(moving && isOpening)
		{
			timeToStartAnimation = animation[closeClip].length - (Time.time - timeFromAnimation);
		}
		
		moving = true;
		open = false;
		isOpening = false;
		
		if (playSound)
		{
			if (audioSource != null)
				SoundPlayer.playCustomSound(closeSound, audioSource);
			else
				SoundPlayer.playCustomSound(closeSound, transform.position);
			
		}
		
		if(closeClip != null && closeClip != string.Empty)
		{
			animation[closeClip].time = timeToStartAnimation;
			timeFromAnimation = Time.time - timeToStartAnimation;
			animation.Play (closeClip);
		}
	}
	
	public void doorsOpened()
	{
		StaticHelpers.Log("MovableDoors.doorsOpened");
		moving = false;
		open = true;
		closed = false;
	}
	
	public void doorsClosed()
	{
		StaticHelpers.Log("MovableDoors.doorsClosed");
		moving = false;
		open = false;
		closed = true;
		if (sendMessages)
			doorAnimation.doorsClosing();
	}
	
	public void playHatchClosed()
	{
		// The hatch sound plays only when the latest move was a close.
		if (playSound && !isOpening)
		{
			if (hatchAudioSource != null)
				SoundPlayer.playCustomSound(closeFinalSound, hatchAudioSource);
			else
				SoundPlayer.playCustomSound(closeFinalSound, transform.position);
		}
	}
}
