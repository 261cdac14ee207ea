// Stand-in for the NGUI asset's widgets, tweens, event delegates, NGUITools, Localization and UICamera:
// plain data that keeps what the game sets; tweens run on unscaled time and apply their value. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

/// <summary>A click runs onClick while the button is enabled.</summary>
public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool startsActive;
	/// <summary>A real change runs onChange, as NGUI does.</summary>
	public bool value {
		get { return startsActive; }
		set { if (startsActive != value) { startsActive = value; EventDelegate.Execute(onChange); } }
	}
	void OnClick() { value = !value; }
}

public class UIProgressBar : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float rawValue = 1f;
	public float value {
		get { return rawValue; }
		set { float v = Mathf.Clamp01(value); if (v != rawValue) { rawValue = v; EventDelegate.Execute(onChange); } }
	}
}

public class UISlider : UIProgressBar { }

public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public bool isValid { get { return target != null && !string.IsNullOrEmpty(methodName); } }
	public bool Execute() {
		if (!isValid) return false;
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			// Only a method with no parameters is found, on the target's type or one of its base
			// types, whereas NGUI's EventDelegate can also fill in a method's parameters.
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) { m.Invoke(target, null); return true; }
		}
		Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
		return false;
	}
	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
	public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
	public static void Add(List<EventDelegate> list, EventDelegate del) { list.Add(del); }
}

/// <summary>
/// The factor always moves linearly, and the tween always stops at its end. NGUI's UITweener also
/// has Loop and PingPong styles and shapes the factor with an animation curve, which this stub does
/// not.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	float delayLeft;
	int direction = 1;
	bool started;

	public void ResetToBeginning() { started = false; factor = direction > 0 ? 0f : 1f; Sample(factor, false); }
	public void PlayForward() { Play(true); }
	public void Play(bool forward) { direction = forward ? 1 : -1; enabled = true; }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) { started = true; delayLeft = delay; }
		if (delayLeft > 0f) { delayLeft -= dt; return; }
		factor = Mathf.Clamp01(factor + direction * (duration > 0f ? dt / duration : 1f));
		bool done = direction > 0 ? factor >= 1f : factor <= 0f;
		Sample(factor, done);
		if (!done) return;
		enabled = false;
		started = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void Sample(float f, bool finished);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	public float value {
		get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; }
	}
	protected override void Sample(float f, bool finished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f, bool finished) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float f, bool finished) { transform.localScale = from * (1f - f) + to * f; }
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	/// <summary>Plays the clip once on a kept sound object.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) {
		if (clip == null || volume <= 0.01f) return null;
		GameObject go = GameObject.Find("NGUITools Sound");
		if (go == null) { go = new GameObject("NGUITools Sound"); UnityEngine.Object.DontDestroyOnLoad(go); go.AddComponent<AudioSource>(); }
		AudioSource source = go.GetComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) { return min == max ? min : UnityEngine.Random.Range(min, max + 1); }
}

/// <summary>Texts from the game's strings file, Resources/Localization.txt beside the program: lines of KEY,text
/// under a header line; a text may be quoted.</summary>
public static class Localization {
	static Dictionary<string, string> texts;
	public static string Get(string key) {
		if (texts == null) Load();
		string v;
		return key != null && texts.TryGetValue(key, out v) ? v : key;
	}
	/// <summary>
	/// This reads the file from the program's folder on disk, whereas NGUI loads Localization as a
	/// Resources asset. Everything after the first comma is kept as one text, so any further column
	/// stays part of that text.
	/// </summary>
	static void Load() {
		texts = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(path)) return;
		string[] lines = File.ReadAllLines(path);
		for (int i = 1; i < lines.Length; i++) {
			int comma = lines[i].IndexOf(',');
			if (comma <= 0) continue;
			string text = lines[i].Substring(comma + 1);
			if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') text = text.Substring(1, text.Length - 2).Replace("\"\"", "\"");
			texts[lines[i].Substring(0, comma)] = text.Replace("\\n", "\n");
		}
	}
}

public class UICamera : MonoBehaviour {
	public enum ControlScheme { Mouse, Touch, Controller }
	public static ControlScheme currentScheme = ControlScheme.Touch;
}
