/*
 * Plays one footstep sound from the group that matches groundType, either through its own
 * AudioSource or as a capped sound at the object's position.
 */
using UnityEngine;
using IxreVex.Shared.SoundManager;

public class Footsteps : MonoBehaviour
{	
	public GroundType groundType;	
	
	protected Transform _transform;
	
	public bool useAudioSource;
	public AudioSource audioSource_;
	public float volume = 1f;
	
	public void Start()
	{
		_transform = transform;
		
		// Falls back to the AudioSource on this object when none is assigned.
		if (audioSource_ == null)
			audioSource_ = audio;
	}
	
	public void playFootstepSound() {
		// Floor and any unmatched value use the floor group.
		string footstepGroup = GAMESounds.footstepsFloorGroup;
		if (groundType == GroundType.Grass)
			footstepGroup = GAMESounds.footstepsGrassGroup;
		else if (groundType == GroundType.Ground)
			footstepGroup = GAMESounds.footstepsGroundGroup;
		else if (groundType == GroundType.Metal)
			footstepGroup = GAMESounds.footstepsMetalGroup;
		else if (groundType == GroundType.Robot)
			footstepGroup = GAMESounds.footstepsRobotGroup;
		else if (groundType == GroundType.Chicken)
			footstepGroup = GAMESounds.footstepsChickenRobotGroup;
		
		// The positional path scales the global SFX volume by volume and shares the
		// GAMESounds.CAPPED_ID cap.
		if (audioSource_ != null && useAudioSource)
			SoundManager.PlaySFX(audioSource_, SoundManager.LoadFromGroup(footstepGroup), false, 0f, volume);
		else
			SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup(footstepGroup), GAMESounds.CAPPED_ID, SoundManager.GetVolumeSFX() * volume, SoundManager.GetPitchSFX(), _transform.position);
	}
	
	public enum GroundType
	{
		Floor,
		Grass,
		Ground,
		Metal,
		Robot,
		Chicken,
	}
}
