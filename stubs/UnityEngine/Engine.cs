// Stand-in for the Unity engine's player loop: the host registers scenes by name and runs frames; lifecycle
// messages are found by reflection (most-derived type first, any access level); Invoke, coroutines, destruction,
// Instantiate and level loading happen here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Invocation { public MonoBehaviour owner; public string method; public float time; public float rate; public int frame; }
		struct PendingDestroy { public Object obj; public float time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static string pendingLevel;

		/// <summary>Real seconds each frame advances.</summary>
		public static float frameStep = 1f / 30f;
		/// <summary>Exceptions thrown by the game's scripts, logged and kept as the engine does.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void RegisterScene(string name, Action setUp) {
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = setUp;
		}

		/// <summary>Sets up a scene at once, as the player does for its first scene.</summary>
		public static void StartScene(string name) { LoadLevelNow(name, false); }
		internal static void RequestLoad(string name) { pendingLevel = name; }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		/// <summary>Forgets every object, scene, pref cache, time and input state (for tests).</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
			scenes.Clear(); sceneOrder.Clear(); exceptions.Clear();
			pendingLevel = null;
			Time.ResetClock();
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
			Input.Reset();
			PlayerPrefs.Reload();
			Physics.Reset();
		}

		/// <summary>Turns an inactive object set up by the host into an asset, as a prefab is: it is not in the scene
		/// (no messages, not found), counts as active, and Instantiate makes live copies of it.</summary>
		public static GameObject MakeAsset(GameObject go) {
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				objects.Remove(t.gameObject);
				t.gameObject.isAsset = true;
				foreach (Component c in t.gameObject.components) if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			}
			go.MarkAsset();
			return go;
		}

		public static GameObject[] AllObjects() { return objects.FindAll(o => !o.destroyed).ToArray(); }

		/// <summary>Runs frames for the given real time.</summary>
		public static void Run(float seconds) {
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameStep));
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame() {
			Time.BeginFrame(frameStep);
			Input.BeginFrame();
			Time.fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && Time.fixedAccumulator >= Time.fixedDeltaTime) {
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				FixedStep();
			}
			RunPendingStarts();
			Each("Update");
			RunInvokes();
			RunCoroutines(false);
			Animation.StepAll(Time.deltaTime);
			Each("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			Each("OnGUI");
			EndOfFrame();
		}

		/// <summary>Runs the Start of each script that has not started yet, as the engine does before a frame's
		/// input reaches the scene.</summary>
		public static void RunPendingStarts() {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (Runs(mb) && !mb.started) {
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			}
		}

		static void FixedStep() {
			float dt = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			Each("FixedUpdate");
			Physics.Simulate(Time.fixedDeltaTime);
			RunCoroutines(true);
			Time.deltaTime = dt;
		}

		/// <summary>Sends an application message (OnApplicationQuit, OnApplicationPause, OnApplicationFocus) to every
		/// active script.</summary>
		public static void SendToAll(string message, object value = null, bool hasValue = false) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Call(mb, message, value, hasValue);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabledFlag && mb.go.activeInHierarchy; }
		static void Each(string message) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!Runs(mb) || !mb.started) continue;
				GUI.drawing = mb.go;
				Call(mb, message, null, false);
			}
		}

		static void EndOfFrame() {
			foreach (PendingDestroy p in destroyQueue.ToArray()) {
				if (p.time <= Time.time) { destroyQueue.Remove(p); DestroyNow(p.obj); }
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level, true);
			}
			Input.EndFrame();
		}

		static void LoadLevelNow(string name, bool sendLoaded) {
			Action setUp;
			if (!scenes.TryGetValue(name, out setUp)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			destroyQueue.RemoveAll(p => Object.IsNull(p.obj));
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneIndex(name);
			setUp();
			if (!sendLoaded) return;
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
			}
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type, bool lifecycle) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			Serializer.FillEmpty(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				behaviours.Add(mb);
				if (lifecycle && go.activeInHierarchy) Wake(mb);
			}
			return c;
		}

		static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.enabledFlag && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (nowActive) Wake(mb);
				else if (mb.awoken && mb.enabledFlag) {
					Call(mb, "OnDisable", null, false);
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
			}
		}

		internal static IEnumerable<Component> ActiveComponents(Type type) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- messages ----

		internal static MethodInfo[] Methods(Type type, string name) {
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				MethodInfo[] declared = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name && m.GetParameters().Length <= 1);
				if (declared.Length > 0) { found = declared; break; }
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls the named method on the component, as a message: with the value when the method takes one,
		/// without when it takes none. False when the component has no such method.</summary>
		internal static bool Call(Component target, string method, object value, bool hasValue) {
			bool found;
			object result = Invoke(target, method, value, hasValue, out found);
			if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result, method);
			return found;
		}
		internal static object CallForResult(Component target, string method, object value, bool hasValue) {
			bool found;
			return Invoke(target, method, value, hasValue, out found);
		}
		static object Invoke(Component target, string method, object value, bool hasValue, out bool found) {
			MethodInfo[] candidates = Methods(target.GetType(), method);
			found = candidates.Length > 0;
			if (!found) return null;
			MethodInfo chosen = null;
			object[] args = null;
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { chosen = m; args = new[] { value }; break; }
				if (ps.Length == 0 && chosen == null) { chosen = m; args = new object[0]; }
			}
			if (chosen == null) {
				Debug.LogError("Failed to call function " + method + " of class " + target.GetType().Name);
				return null;
			}
			try {
				return chosen.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ReportException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void ReportException(Exception e) {
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			exceptions.Add(e);
			Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- Invoke and coroutines ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) {
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, rate = rate, frame = Time.frameCount });
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (Object.IsNull(i.owner)) { invokes.Remove(i); continue; }
				if (Time.frameCount <= i.frame || Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.rate >= 0f) { i.time += i.rate; i.frame = Time.frameCount; } else invokes.Remove(i);
				Call(i.owner, i.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				ReportException(e);
				more = false;
			}
			if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			co.waitFixed = y is WaitForFixedUpdate;
			co.waitFor = null;
			// Any other yielded value, whether null or WaitForEndOfFrame, resumes the routine on
			// the next frame's coroutine pass after Update. Unity instead resumes a
			// WaitForEndOfFrame at the end of the same frame.
			co.resumeFrame = Time.frameCount + 1;
			co.resumeTime = 0f;
			if (y is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitFor = (Coroutine)y;
			else if (y is IEnumerator) co.waitFor = StartCoroutine(co.owner, (IEnumerator)y, null);
		}

		static void RunCoroutines(bool fixedStep) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || Object.IsNull(co.owner)) { co.done = true; coroutines.Remove(co); continue; }
				if (co.waitFixed != fixedStep) continue;
				if (co.waitFor != null ? !co.waitFor.done : (Time.frameCount < co.resumeFrame || Time.time < co.resumeTime)) continue;
				Step(co);
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay) { destroyQueue.Add(new PendingDestroy { obj = obj, time = Time.time + delay }); }

		internal static void DestroyNow(Object obj) {
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (comp != null) {
				DestroyComponent(comp, comp.go.activeInHierarchy);
				comp.go.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active) {
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (active && mb.awoken && mb.enabledFlag) Call(mb, "OnDisable", null, false);
				if (mb.awoken) Call(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
				invokes.RemoveAll(i => i.owner == (object)mb);
				foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
			}
			c.destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
				if (pair.Key is Component && !(pair.Key is Transform)) Serializer.Copy(pair.Key, pair.Value, map);
			}
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			if (clone.activeInHierarchy) ActiveChanged(clone, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(source.name);
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.hideFlags = source.hideFlags;
			if (!source.activeSelf) clone.SetActive(false);
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				map[c] = AddComponent(clone, c.GetType(), false);
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParent(clone.transform, false);
			}
			return clone;
		}
	}

	/// <summary>What the engine's serializer does: fills empty serializable fields and copies serialized fields.</summary>
	internal static class Serializer {
		static bool Serialized(FieldInfo f) {
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}
		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (Serialized(f)) yield return f;
				}
			}
		}
		static bool IsSerializableClass(Type t) {
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
		static object NewEmpty(Type t, int depth) {
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (IsSerializableClass(t) && depth < 7) {
				object o = Activator.CreateInstance(t, true);
				Fill(o, depth + 1);
				return o;
			}
			return null;
		}
		internal static void FillEmpty(object target) { Fill(target, 0); }
		static void Fill(object target, int depth) {
			foreach (FieldInfo f in Fields(target.GetType())) {
				if (f.FieldType.IsValueType || f.GetValue(target) != null) continue;
				object v = NewEmpty(f.FieldType, depth);
				if (v != null) f.SetValue(target, v);
			}
		}

		internal static void Copy(object from, object to, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabledFlag = b.enabledFlag;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			Object o = v as Object;
			if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsArray) {
				Array a = (Array)v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth));
				return l;
			}
			if (IsSerializableClass(t) && depth < 7) {
				object r = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
				return r;
			}
			// A value of any other type, such as a dictionary or a class not marked Serializable,
			// is carried over as the same reference. Unity does not serialize such a field, so the
			// clone's field keeps what its own initializer gave.
			return v;
		}
	}
}
