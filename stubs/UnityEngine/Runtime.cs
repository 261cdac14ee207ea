// Stand-in for the Unity engine's runtime services: Time (simulated frames), Application (levels and settings),
// PlayerPrefs (kept in a file), Debug (standard output), Input (set by the host), Screen, QualitySettings,
// RenderSettings and the attributes the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		static float scale = 1f;
		public static float timeScale {
			get { return scale; }
			// Only negative values are refused here; Unity also refuses values above 100, which
			// this stub accepts.
			set { if (value < 0f) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else scale = value; }
		}
		internal static float fixedAccumulator;

		internal static void BeginFrame(float step) {
			frameCount++;
			realtimeSinceStartup += step;
			unscaledDeltaTime = step;
			deltaTime = step * scale;
			time += deltaTime;
		}
		internal static void ResetClock() {
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedAccumulator = 0f;
			frameCount = 0;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 18 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum iPhoneNetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaWiFiNetwork = 2 }

	internal static class Settings {
		internal static string Get(string name, string fallback) {
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
		internal static T GetEnum<T>(string name, T fallback) where T : struct {
			T v;
			return Enum.TryParse(Get(name, ""), true, out v) ? v : fallback;
		}
		internal static float GetFloat(string name, float fallback) {
			float v;
			return float.TryParse(Get(name, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback;
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>UNITY_PLATFORM, default Android.</summary>
		public static RuntimePlatform platform = Settings.GetEnum("UNITY_PLATFORM", RuntimePlatform.Android);
		/// <summary>UNITY_INTERNET_REACHABILITY, default ReachableViaLocalAreaNetwork.</summary>
		public static NetworkReachability internetReachability = Settings.GetEnum("UNITY_INTERNET_REACHABILITY", NetworkReachability.ReachableViaLocalAreaNetwork);
		public static bool runInBackground;
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only logs the address; Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class iPhoneSettings {
		public static iPhoneNetworkReachability internetReachability { get { return (iPhoneNetworkReachability)(int)Application.internetReachability; } }
	}

	/// <summary>Kept in the file named by UNITY_PLAYERPREFS_FILE (default PlayerPrefs.txt), written on every change.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath { get { return Settings.Get("UNITY_PLAYERPREFS_FILE", "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values {
			get {
				if (values == null) Load();
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static void Load() {
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 2) values[Unescape(parts[0])] = Unescape(parts[1]);
			}
		}
		static void Save() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> p in Values) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else sb.Append(s[i]);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Unity keeps changes in memory until PlayerPrefs.Save or quit, but here the file is
		/// rewritten on each set or delete.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Debug {
		static void Write(string level, object message) { Console.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		/// <summary>
		/// The drawing calls do nothing here; Unity draws these lines in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Held axes and buttons and one-frame presses, set by the host.</summary>
	public static class Input {
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> pending = new HashSet<string>(), down = new HashSet<string>();

		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>The key or button is down for the next frame.</summary>
		public static void Press(string name) { pending.Add(name); }
		internal static void BeginFrame() { down.UnionWith(pending); pending.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { axes.Clear(); pending.Clear(); down.Clear(); }

		/// <summary>
		/// An axis never set reads 0 here; Unity throws an ArgumentException for an axis name not
		/// defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
	}

	public struct Resolution {
		public int width, height;
	}

	/// <summary>UNITY_SCREEN_WIDTH, UNITY_SCREEN_HEIGHT and UNITY_SCREEN_DPI; defaults 1280x720 at 320 dpi.</summary>
	public static class Screen {
		public static int width = (int)Settings.GetFloat("UNITY_SCREEN_WIDTH", 1280f);
		public static int height = (int)Settings.GetFloat("UNITY_SCREEN_HEIGHT", 720f);
		public static float dpi = Settings.GetFloat("UNITY_SCREEN_DPI", 320f);
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class QualitySettings {
		static int level = 3;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored and only the stored index changes; Unity also applies
		/// the quality settings of that level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class RenderSettings {
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Material skybox;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class FormerlySerializedAs : Attribute { public FormerlySerializedAs(string oldName) { } }
}
