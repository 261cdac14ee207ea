// Stand-in for the Unity engine's rendering types (Camera, Renderer, Material, Light, Projector, Resources, GUI):
// plain data, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float farClipPlane = 1000f;
		public float[] layerCullDistances = new float[32];
		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (Component c in Engine.ActiveComponents(typeof(Camera))) if (c.tag == "MainCamera" && ((Camera)c).enabled) return (Camera)c;
				return null;
			}
		}
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { }
		public Material(Material source) {
			name = source.name;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
		}
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component {
		[SerializeField] bool isEnabled = true;
		[SerializeField] Material shared;
		bool instanced;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>The renderer's own copy of its material, made on first use, as in the engine.</summary>
		public Material material {
			get {
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Light : Behaviour { }

	public class Projector : Behaviour { }

	public static class Resources {
		/// <summary>The project's assets by path under Resources/, as the host ships them.</summary>
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>The shipped asset, else a blank asset of the asked type, named after its path.</summary>
		public static Object Load(string path, Type type) {
			Object o;
			if (assets.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			o = (Object)Activator.CreateInstance(type);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
		/// <summary>The shipped asset, or null for a path with none.</summary>
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	/// <summary>Immediate-mode GUI: the labels drawn this frame are kept, with the object that drew each, for the host
	/// to show.</summary>
	public static class GUI {
		public static readonly List<KeyValuePair<GameObject, string>> labels = new List<KeyValuePair<GameObject, string>>();
		internal static GameObject drawing;
		internal static void BeginFrame() { labels.Clear(); }
		public static void Label(Rect position, string text) { labels.Add(new KeyValuePair<GameObject, string>(drawing, text)); }
	}
}
