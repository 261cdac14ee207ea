/*
 * The first MusicPlayer survives scene loads, and any later copy destroys itself in Awake.
 * currentLoop starts at -1, so turning music on plays nothing until changeLoop picks a clip.
 * Turning it off stops playback but keeps the chosen loop.
 */
using UnityEngine;

/// <summary>
/// The music, kept across scenes: loop 0 in the menus, 1 in a level.
/// </summary>
public class MusicPlayer : MonoBehaviour {
	private static MusicPlayer instance;

	public static MusicPlayer Instance {
		get { return instance; }
	}

	public AudioClip[] loops;

	private AudioSource source;
	private bool musicOn = true;
	private int currentLoop = -1;

	void Awake() {
		if(instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		source = GetComponent<AudioSource>();
		if(source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.loop = true;
	}

	public void setMusic(bool on) {
		musicOn = on;
		if(!on) {
			source.Stop();
		} else if(currentLoop >= 0) {
			source.Play();
		}
	}

	public void setMusic(float volume) {
		source.volume = volume;
	}

	public void changeLoop(int index) {
		// A loop that is already playing is not restarted; index must be within loops.
		if(index == currentLoop && source.isPlaying) {
			return;
		}
		currentLoop = index;
		source.clip = loops[index];
		if(musicOn) {
			source.Play();
		}
	}

	public void stopMusic() {
		source.Stop();
	}
}
