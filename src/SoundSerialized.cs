using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sound set in the Inspector: a random one of its clips at a fixed or random volume.
/// </summary>
[System.Serializable]
public class SoundSerialized {
	public List<AudioClip> clips;
	public bool randomVolume;
	public float minVolume = 1f;
	public float maxVolume = 1f;
}
