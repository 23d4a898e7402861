// Stand-in for Unity's player loop (the host-facing part): frames, script messages, coroutines, delayed Destroy, level loading, Instantiate; and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Engine
	{
		public static float frameTime = 1f / 60f;
		public static Action<int> levelLoader;
		public static List<string> errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		internal static AsyncOperation pendingLoad;
		internal static int pendingLevel = -1;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Physics.touching.Clear();
			Physics.ignoredLayers.Clear();
			errors.Clear();
			pendingLevel = -1;
			pendingLoad = null;
			Time.deltaTime = Time.fixedDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Input.Reset();
			Application.platform = RuntimePlatform.LinuxEditor;
			Application.isEditor = true;
			Application.quitRequested = false;
			Application.lastOpenedURL = null;
			Application.loadedLevel = 0;
			Application.targetFrameRate = -1;
			Application.internetReachability = NetworkReachability.NotReachable;
			Screen.width = 480;
			Screen.height = 320;
			Screen.dpi = 0;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Random.InitState(0);
			PlayerPrefs.values = null;
		}

		public static void Frame()
		{
			Time.frameCount++;
			// One FixedUpdate per frame, with fixedDeltaTime equal to deltaTime. Unity runs
			// FixedUpdate on its own fixed step, zero or several times per frame.
			Time.deltaTime = Time.fixedDeltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// Advances by the nominal frame time, not by wall-clock time as in Unity.
			Time.realtimeSinceStartup += frameTime;
			Input.NextFrame();
			var all = new List<MonoBehaviour>();
			foreach (GameObject go in objects) foreach (Component c in go.components) if (c is MonoBehaviour mb) all.Add(mb);
			foreach (MonoBehaviour mb in all) if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Call(mb, "FixedUpdate");
			Physics.Triggers();
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
			// Coroutines resume after LateUpdate here; Unity resumes yield null and WaitForSeconds
			// after Update and before LateUpdate.
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && !c.waitingChild && c.steppedFrame != Time.frameCount && Time.time >= c.resumeAt) Step(c);
			coroutines.RemoveAll(c => c.done);
			Renderer.Cull();
			var due = pendingDestroy.FindAll(p => p.time <= Time.time);
			pendingDestroy.RemoveAll(p => p.time <= Time.time);
			foreach (var p in due) DestroyNow(p.obj);
			if (pendingLevel >= 0) LoadLevelNow();
		}

		public static void Wait(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / frameTime - 1e-3);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Send(string message, object arg = null)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Call(c, message, arg);
			if (message == "OnApplicationQuit") PlayerPrefs.Save(); // as Unity, which writes the prefs to disk when the application quits
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void Report(Exception e)
		{
			string s = e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace;
			errors.Add(s);
			Console.Error.WriteLine(s);
		}

		// Runs a script message (public or not, found by name, taking no parameter or the one arg); an IEnumerator result runs as a coroutine.
		internal static void Call(Component c, string message, object arg = null)
		{
			if (!(c is MonoBehaviour mb) || c.destroyed) return;
			Type t = c.GetType();
			if (!messages.TryGetValue((t, message), out MethodInfo m))
			{
				for (Type k = t; m == null && k != typeof(MonoBehaviour); k = k.BaseType)
					foreach (MethodInfo mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (mi.Name == message && mi.GetParameters().Length <= (arg == null ? 0 : 1)) { m = mi; break; }
				messages[(t, message)] = m;
			}
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (Exception e) { Report(e); }
		}

		internal static void Step(Coroutine c)
		{
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
			c.steppedFrame = Time.frameCount;
			c.waitingChild = false;
			c.resumeAt = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more)
			{
				c.done = true;
				Coroutine parent = c.waitingParent;
				c.waitingParent = null;
				if (parent != null) Step(parent);
				return;
			}
			object y = c.routine.Current;
			// Only WaitForSeconds and Coroutine yields wait. Any other value, including an
			// AsyncOperation or a bare IEnumerator, resumes on the next frame, whereas Unity waits
			// for the operation or runs the enumerator as a nested coroutine.
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (y is Coroutine child && !child.done) { c.waitingChild = true; child.waitingParent = c; }
		}

		// Activation bookkeeping: Awake on first activation, OnEnable/OnDisable only on real transitions.
		internal static List<(GameObject, bool)> ActiveStates(GameObject root)
		{
			var list = new List<(GameObject, bool)>();
			AddStates(root.transform, list);
			return list;
		}
		static void AddStates(Transform t, List<(GameObject, bool)> list)
		{
			list.Add((t.gameObject, t.gameObject.activeInHierarchy));
			foreach (Transform c in t.children) AddStates(c, list);
		}
		internal static void ApplyActiveChanges(List<(GameObject, bool)> before)
		{
			foreach ((GameObject go, bool was) in before)
			{
				bool now = go.activeInHierarchy;
				if (now != was) foreach (Component c in go.components.ToArray()) if (now) Activated(c); else Deactivated(c);
			}
		}
		internal static void Activated(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.live && mb.gameObject.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
		}
		internal static void Deactivated(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
			if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				var tree = ActiveStates(go);
				foreach ((GameObject g, bool _) in tree) foreach (Component c in g.components.ToArray()) Deactivated(c);
				foreach ((GameObject g, bool _) in tree) foreach (Component c in g.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
				foreach ((GameObject g, bool _) in tree)
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.parentValue?.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform))
			{
				Deactivated(c);
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void LoadLevelNow()
		{
			int n = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parentValue == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = n;
			levelLoader?.Invoke(n);
			if (pendingLoad != null) pendingLoad.isDone = true;
			pendingLoad = null;
			Send("OnLevelWasLoaded", n);
		}

		// Instantiate: deep copy of the hierarchy; references into the copied hierarchy are remapped.
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src.transform, map);
			foreach (var kv in map)
				if (kv.Key is Component from && !(from is Transform))
				{
					// Copies every instance field, private and [NonSerialized] ones included;
					// Unity's Instantiate copies only serialized fields.
					for (Type k = from.GetType(); k != typeof(Component); k = k.BaseType)
						foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							f.SetValue(kv.Value, Remap(f.GetValue(from), map));
					// Each clone gets its own material copies; Unity leaves instances sharing the
					// original materials.
					if (kv.Value is Renderer r) r.materialsValue = Array.ConvertAll(r.materialsValue, m => m == null ? null : new Material(m));
				}
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			foreach ((GameObject go, bool _) in ActiveStates(root))
				if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Activated(c);
			return (Object)map[original];
		}
		static GameObject CopyTree(Transform t, Dictionary<object, object> map)
		{
			GameObject from = t.gameObject, go = new GameObject(from.name) { layer = from.layer, tag = from.tag };
			go.activeSelfValue = from.activeSelfValue;
			map[from] = go;
			map[t] = go.transform;
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (Component c in from.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType());
					n.gameObject = go;
					go.components.Add(n);
					map[c] = n;
				}
			foreach (Transform child in t.children)
			{
				Transform ct = CopyTree(child, map).transform;
				ct.parentValue = go.transform;
				go.transform.children.Add(ct);
			}
			return go;
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out object n) ? n : v;
			if (v is Array a)
			{
				Array b = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(Remap(x, map));
				return n;
			}
			return v;
		}
	}
}
