// The start: does the engine host's part for the game's scripts. It registers the scenes (Scenes.cs), starts at the
// first one, runs the frame loop and takes typed commands on standard input, one a line (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program {
	public static int Main() {
		Scenes.RegisterAll();
		Engine.StartScene(Scenes.First);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Host.Execute(line)) break;
		}
		Engine.SendToAll("OnApplicationQuit");
		Console.WriteLine("[Host] quit");
		return 0;
	}
}

/// <summary>The typed commands.</summary>
public static class Host {
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command; false for quit.</summary>
	public static bool Execute(string line) {
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try {
			switch (w[0]) {
				case "quit": return false;
				case "wait": Engine.Run(F(w[1])); break;
				case "load": Application.LoadLevel(w[1]); Engine.Frame(); Engine.Frame(); break;
				case "send": Engine.RunPendingStarts(); Send(w[1], w[2], w.Length > 3 ? string.Join(" ", w, 3, w.Length - 3) : null); Engine.Frame(); break;
				case "pause": Engine.SendToAll("OnApplicationPause", true, true); Engine.SendToAll("OnApplicationFocus", false, true); break;
				case "resume": Engine.SendToAll("OnApplicationPause", false, true); Engine.SendToAll("OnApplicationFocus", true, true); Engine.Frame(); break;
				case "joystick": Joystick(w[1] == "end" ? Vector2.zero : new Vector2(F(w[1]), F(w[2]))); break;
				case "swipe": Swipe(new Vector2(F(w[1]), F(w[2]))); break;
				case "tap": Tap(new Vector2(F(w[1]), F(w[2])), w[0]); break;
				case "doubletap": Tap(new Vector2(F(w[1]), F(w[2])), w[0]); break;
				case "button": EasyButton.RaiseButtonUp(w[1]); Engine.Frame(); break;
				case "key": Input.Press(w[1]); Engine.Frame(); break;
				case "axis": Input.SetAxis(w[1], F(w[2])); break;
				case "show": Console.WriteLine(Show(w[1])); break;
				case "set": Engine.RunPendingStarts(); Set(w[1], w[2], w[3], string.Join(" ", w, 4, w.Length - 4)); Engine.Frame(); break;
				default: Console.WriteLine("[Host] unknown command: " + w[0]); break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine("[Host] bad command: " + line);
		}
		return true;
	}

	/// <summary>Moves the on-screen joystick, as a thumb on it does; zero releases it.</summary>
	public static void Joystick(Vector2 value) {
		EasyJoystick joystick = UnityEngine.Object.FindObjectOfType<EasyJoystick>();
		if (joystick == null) { Console.WriteLine("[Host] no joystick"); return; }
		joystick.On_Manual(value);
		Engine.Frame();
	}

	/// <summary>A finger on the right of the screen, moved by delta pixels over a few frames and lifted.</summary>
	public static void Swipe(Vector2 delta) {
		Vector2 start = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f);
		Gesture g = new Gesture { position = start, startPosition = start };
		EasyTouch.RaiseTouchStart(g);
		EasyTouch.RaiseSwipeStart(g);
		Engine.Frame();
		for (int i = 0; i < 5; i++) {
			g = new Gesture { startPosition = start, deltaPosition = delta / 5f, position = start + delta * ((i + 1) / 5f) };
			EasyTouch.RaiseTouchDown(g);
			EasyTouch.RaiseSwipe(g);
			Engine.Frame();
		}
		EasyTouch.RaiseSwipeEnd(g);
		EasyTouch.RaiseTouchUp(g);
		Engine.Frame();
	}

	/// <summary>A tap (or double tap) at the screen position.</summary>
	public static void Tap(Vector2 position, string kind) {
		Gesture g = new Gesture { position = position, startPosition = position };
		EasyTouch.RaiseTouchStart(g);
		EasyTouch.RaiseTouchUp(g);
		if (kind == "doubletap") EasyTouch.RaiseDoubleTap(g); else EasyTouch.RaiseSimpleTap(g);
		Engine.Frame();
	}

	static GameObject Find(string name) {
		foreach (GameObject go in Engine.AllObjects()) if (go.name == name) return go;
		Console.WriteLine("[Host] no object " + name);
		return null;
	}

	/// <summary>SendMessage to the named object, as a GUI button or trigger does; the argument takes the receiver's
	/// parameter type.</summary>
	static void Send(string objectName, string method, string arg) {
		GameObject go = Find(objectName);
		if (go == null) return;
		if (arg == null) { go.SendMessage(method); return; }
		object value = arg;
		foreach (Component c in go.GetComponents(typeof(MonoBehaviour))) {
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == method && m.GetParameters().Length == 1) value = Convert(arg, m.GetParameters()[0].ParameterType);
				}
			}
		}
		go.SendMessage(method, value);
	}

	/// <summary>Sets a field or property of the named object's component, as a touch on a slider or field does.</summary>
	static void Set(string objectName, string component, string member, string value) {
		GameObject go = Find(objectName);
		Component c = go == null ? null : go.GetComponent(component);
		if (c == null) { Console.WriteLine("[Host] no " + component + " on " + objectName); return; }
		PropertyInfo p = c.GetType().GetProperty(member);
		FieldInfo f = p == null ? c.GetType().GetField(member) : null;
		if (p != null) p.SetValue(c, Convert(value, p.PropertyType));
		else f.SetValue(c, Convert(value, f.FieldType));
	}

	static object Convert(string arg, Type type) {
		if (type == typeof(GameObject)) return Find(arg);
		if (type.IsEnum) return Enum.Parse(type, arg, true);
		if (type == typeof(bool) || type == typeof(int) || type == typeof(float)) return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		return arg;
	}

	/// <summary>The engine's base classes, whose properties (name, transform, the shortcuts) every component shares;
	/// a renderer's material is left out too, since reading it makes the renderer's own copy, as in the engine.</summary>
	static readonly Type[] EngineBases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

	/// <summary>The object's active state, position and rotation, its components' public fields and the properties
	/// of their own classes, the clips its Animation plays, what it drew last frame and its children's active state;
	/// for RenderSettings, the fog, the skybox, the quality level and the frame rate.</summary>
	public static string Show(string name) {
		if (name == "RenderSettings") {
			return "RenderSettings\n  fog = " + RenderSettings.fog + "\n  fogColor = " + RenderSettings.fogColor + "\n  fogStartDistance = " + Describe(RenderSettings.fogStartDistance)
				+ "\n  fogEndDistance = " + Describe(RenderSettings.fogEndDistance) + "\n  skybox = " + Describe(RenderSettings.skybox)
				+ "\n  quality level = " + QualitySettings.GetQualityLevel() + "\n  Application.targetFrameRate = " + Application.targetFrameRate;
		}
		GameObject go = Find(name);
		if (go == null) return "";
		StringBuilder sb = new StringBuilder();
		sb.Append(go.name).Append(go.activeInHierarchy ? " active" : " inactive").Append(" at ").Append(go.transform.position).Append(" rotation ").Append(go.transform.eulerAngles).Append('\n');
		foreach (Component c in go.GetComponents(typeof(Component))) {
			if (c is Transform) continue;
			sb.Append("  ").Append(c.GetType().Name).Append(c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : "").Append('\n');
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.DeclaringType == typeof(UnityEngine.Object)) continue;
				sb.Append("    ").Append(f.Name).Append(" = ").Append(Describe(f.GetValue(c))).Append('\n');
			}
			foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
				if (Array.IndexOf(EngineBases, p.DeclaringType) >= 0 || !p.CanRead || p.GetIndexParameters().Length > 0) continue;
				if (p.DeclaringType == typeof(Renderer) && p.Name == "material") continue;
				object value;
				try { value = p.GetValue(c); } catch (TargetInvocationException e) { value = e.InnerException.GetType().Name; }
				sb.Append("    ").Append(p.Name).Append(" = ").Append(Describe(value)).Append('\n');
			}
			if (c is Animation) {
				foreach (AnimationState state in (Animation)c) if (state.enabled) sb.Append("    playing ").Append(state.name).Append('\n');
			}
		}
		foreach (KeyValuePair<GameObject, string> label in GUI.labels) if (label.Key == go) sb.Append("  drew \"").Append(label.Value).Append("\"\n");
		foreach (Transform child in go.transform) sb.Append("  child ").Append(child.name).Append(child.gameObject.activeSelf ? " active" : " inactive").Append('\n');
		return sb.ToString().TrimEnd();
	}

	static string Describe(object v) {
		if (v == null) return "null";
		if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null";
		if (v is string) return "\"" + v + "\"";
		if (v is ICollection) {
			Type element = v.GetType().IsArray ? v.GetType().GetElementType() : v.GetType().GetGenericArguments().Length == 1 ? v.GetType().GetGenericArguments()[0] : typeof(object);
			if (!element.IsPrimitive && !element.IsEnum && element != typeof(string)) return v.GetType().Name + "[" + ((ICollection)v).Count + "]";
			List<string> items = new List<string>();
			foreach (object item in (ICollection)v) items.Add(Describe(item));
			return "[" + string.Join(", ", items) + "]";
		}
		return System.Convert.ToString(v, CultureInfo.InvariantCulture);
	}
}
