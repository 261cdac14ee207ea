// Stand-in for the SoundManager asset: the static sound-effect API with real volume, pitch, mute and capped-play
// state, playing through AudioSources (no device).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IxreVex.Shared.SoundManager {
	[Serializable]
	public class SFXGroup {
		public string groupName;
		public List<AudioClip> clips = new List<AudioClip>();
	}

	public class SoundManager : MonoBehaviour {
		static SoundManager instance;
		public float volumeSFX = 1f;
		public float pitchSFX = 1f;
		/// <summary>How many sounds of one cap id may play at once.</summary>
		public int capAmount = 3;
		public AudioSource musicSource;
		public List<SFXGroup> sfxGroups = new List<SFXGroup>();
		bool mutedSFX;
		readonly Dictionary<string, List<AudioSource>> capped = new Dictionary<string, List<AudioSource>>();
		readonly List<AudioSource> sfxSources = new List<AudioSource>();

		/// <summary>The kept manager, made on first use.</summary>
		public static SoundManager Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<SoundManager>();
					if (instance == null) instance = new GameObject("SoundManager").AddComponent<SoundManager>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		static float Or(float value, float fallback) { return value == float.MaxValue ? fallback : value; }

		/// <summary>
		/// The delay argument is not used here, and the clip starts at once; the SoundManager asset
		/// waits that long before playing it.
		/// </summary>
		public static AudioSource PlaySFX(AudioSource source, AudioClip clip, bool loop = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue) {
			if (source == null || clip == null || Instance.mutedSFX) return source;
			source.clip = clip;
			source.loop = loop;
			source.volume = Or(volume, Instance.volumeSFX);
			source.pitch = Or(pitch, Instance.pitchSFX);
			source.Play();
			if (!Instance.sfxSources.Contains(source)) Instance.sfxSources.Add(source);
			return source;
		}
		public static AudioSource PlaySFX(GameObject go, AudioClip clip, bool loop = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue) {
			if (go == null) return null;
			AudioSource source = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
			return PlaySFX(source, clip, loop, delay, volume, pitch);
		}
		/// <summary>A one-shot at the position, skipped while capAmount sounds of the id still play.</summary>
		public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume, float pitch, Vector3 position) {
			SoundManager m = Instance;
			if (clip == null || m.mutedSFX) return;
			List<AudioSource> playing;
			if (!m.capped.TryGetValue(cappedID, out playing)) m.capped[cappedID] = playing = new List<AudioSource>();
			playing.RemoveAll(s => s == null || !s.isPlaying);
			if (playing.Count >= m.capAmount) return;
			GameObject go = new GameObject("Capped SFX " + cappedID);
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.volume = volume;
			source.pitch = pitch;
			source.clip = clip;
			source.Play();
			playing.Add(source);
			Destroy(go, clip.length);
		}
		/// <summary>A random clip of the named group.</summary>
		public static AudioClip LoadFromGroup(string groupName) {
			SFXGroup group = Instance.sfxGroups.Find(g => g.groupName == groupName);
			if (group == null || group.clips.Count == 0) { Debug.LogWarning("SoundManager: no clips in group " + groupName); return null; }
			return group.clips[UnityEngine.Random.Range(0, group.clips.Count)];
		}
		public static float GetVolumeSFX() { return Instance.volumeSFX; }
		public static void SetVolumeSFX(float volume) { Instance.volumeSFX = Mathf.Clamp01(volume); }
		public static float GetPitchSFX() { return Instance.pitchSFX; }
		public static void StopSFXObject(AudioSource source) { if (source != null) { source.Stop(); source.loop = false; } }
		public static void MuteSFX(bool mute) {
			Instance.mutedSFX = mute;
			if (mute) foreach (AudioSource s in Instance.sfxSources) if (s != null) s.Stop();
		}
		public static bool IsSFXMuted() { return Instance.mutedSFX; }
		/// <summary>Mutes music and effects.</summary>
		public static void Mute() { if (Instance.musicSource != null) Instance.musicSource.mute = true; MuteSFX(true); }
		/// <summary>Stops the manager's own music source, when it has one.</summary>
		public static void StopMusic() { if (Instance.musicSource != null) Instance.musicSource.Stop(); }
	}
}
