// Stand-in for the Unity engine's legacy Animation and its audio: clips with a length and events, states that
// advance with scaled time (backwards at a negative speed) and send their events by SendMessage; audio sources
// that play for their clip's length, each clip that starts written to the log as "[Sound] CLIP on OBJECT". Nothing is
// drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent {
		public float time;
		public string functionName;
		public AnimationEvent() { }
		public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
	}

	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public class AnimationState {
		internal Animation owner;
		internal bool playing, fresh;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled { get { return playing; } set { playing = value; } }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		static readonly List<Animation> all = new List<Animation>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> clipNames = new List<string>();
		[SerializeField] AnimationClip defaultClip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states;
		bool autoPlayed;

		public Animation() { all.Add(this); }

		Dictionary<string, AnimationState> States {
			get {
				if (states == null) {
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < clips.Count; i++) states[clipNames[i]] = new AnimationState { owner = this, name = clipNames[i], clip = clips[i], wrapMode = clips[i].wrapMode };
				}
				return states;
			}
		}

		public AnimationClip clip { get { return defaultClip; } set { defaultClip = value; } }
		public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName) {
			if (clip == null) return;
			int i = clipNames.IndexOf(newName);
			if (i >= 0) { clips[i] = clip; clipNames[i] = newName; } else { clips.Add(clip); clipNames.Add(newName); }
			States[newName] = new AnimationState { owner = this, name = newName, clip = clip, wrapMode = clip.wrapMode };
		}
		public void RemoveClip(string name) {
			int i = clipNames.IndexOf(name);
			if (i >= 0) { clips.RemoveAt(i); clipNames.RemoveAt(i); }
			States.Remove(name);
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public bool Play() { return defaultClip != null && Play(clipNames[clips.IndexOf(defaultClip)]); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode) {
			AnimationState s = this[animation];
			if (s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
				return false;
			}
			foreach (AnimationState other in States.Values) if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) other.playing = false;
			if (!s.playing) {
				s.playing = true;
				s.fresh = true;
				if (s.speed >= 0f && s.time >= s.length) s.time = 0f;
			}
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored, and the clip switches at once, as in Play, whereas Unity
		/// blends from the playing clips into this one over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Stop() { foreach (AnimationState s in States.Values) { s.playing = false; s.time = 0f; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.playing) return true; return false; } }

		internal static void StepAll(float dt) {
			all.RemoveAll(a => a.destroyed);
			foreach (Animation a in all.ToArray()) {
				if (a.go == null || a.go.isAsset || !a.enabled || !a.go.activeInHierarchy) continue;
				if (!a.autoPlayed) { a.autoPlayed = true; if (a.playAutomatically && a.defaultClip != null && !a.isPlaying) a.Play(); }
				foreach (AnimationState s in new List<AnimationState>(a.States.Values)) if (s.playing) a.Advance(s, dt);
			}
		}

		void Advance(AnimationState s, float dt) {
			float from = s.time, to = s.time + dt * s.speed, len = s.length;
			bool first = s.fresh;
			s.fresh = false;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once);
			if (mode == WrapMode.Loop && len > 0f && (to > len || to < 0f)) {
				Fire(s, from, s.speed >= 0f ? len : 0f, first);
				if (destroyed || !s.playing) return;
				float wrapped = Mathf.Repeat(to, len);
				Fire(s, s.speed >= 0f ? 0f : len, wrapped, true);
				s.time = wrapped;
				return;
			}
			bool ended = s.speed >= 0f ? to >= len : to <= 0f;
			if (ended) to = s.speed >= 0f ? len : 0f;
			s.time = to;
			Fire(s, from, to, first);
			if (ended && mode != WrapMode.ClampForever && mode != WrapMode.PingPong) { s.playing = false; if (mode == WrapMode.Once) s.time = s.speed >= 0f ? 0f : len; }
			if (ended && mode == WrapMode.PingPong) s.speed = -s.speed;
		}

		void Fire(AnimationState s, float from, float to, bool inclusiveStart) {
			foreach (AnimationEvent e in s.clip.events.ToArray()) {
				bool hit = to >= from ? (e.time > from || (inclusiveStart && e.time == from)) && e.time <= to
					: (e.time < from || (inclusiveStart && e.time == from)) && e.time >= to;
				if (hit && !destroyed && go.activeInHierarchy) SendEvent(e);
			}
		}

		void SendEvent(AnimationEvent e) {
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.destroyed || Engine.Methods(c.GetType(), e.functionName).Length == 0) continue;
				received = true;
				// The method is called with no argument, whereas Unity passes the event's
				// parameter, or the AnimationEvent itself, to a receiver that takes one.
				Engine.Call(c, e.functionName, null, false);
			}
			if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		float playEnd = -1f;
		bool loopPlaying;

		public bool isPlaying { get { return clip != null && (loopPlaying || Time.realtimeSinceStartup < playEnd); } }
		public void Play() { Begin(clip); }
		/// <summary>
		/// volumeScale is not used here, whereas Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { Begin(c); }
		void Begin(AudioClip c) {
			if (c == null) return;
			Console.WriteLine("[Sound] " + c.name + " on " + name);
			float end = Time.realtimeSinceStartup + c.length / Mathf.Max(0.01f, Mathf.Abs(pitch));
			if (c == clip) { loopPlaying = loop; playEnd = end; } else playEnd = Mathf.Max(playEnd, end);
		}
		public void Stop() { loopPlaying = false; playEnd = -1f; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
		public static bool pause;
	}
}
