// Unity stand-in: the engine's side. Host is this stand-in's own API (not Unity's) for the player
// and the tests: scenes, assets, the frame loop and the device's input. Time, Input, Screen,
// Application, Resources and Debug are the static classes the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<object, Action> scenes = new Dictionary<object, Action>();
		static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static object pendingLevel;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// Raised each frame after OnGUI (the Orthello and HOTween tweens advance on it) and when a scene is dropped.
		public static event Action FrameEnd;
		public static event Action SceneUnloaded;
		public static readonly List<string> log = new List<string>();
		public static bool echoLog = true;

		public static void Reset()
		{
			foreach (var g in sceneObjects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			sceneObjects.Clear(); behaviours.Clear(); destroyQueue.Clear(); resources.Clear(); scenes.Clear(); sceneNames.Clear();
			pendingLevel = null; log.Clear(); errors.Clear(); reported.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Reset(); Physics.Reset(); Social.reports.Clear(); Social.achievementsUIShown = 0; Social.acceptsReports = true; AndroidJavaObject.created.Clear(); Application.openedURLs.Clear();
			if (SceneUnloaded != null) SceneUnloaded();
		}

		// The live objects of the loaded scene.
		public static GameObject[] SceneObjects { get { return sceneObjects.Where(g => !g.destroyed && g.activeInHierarchy).ToArray(); } }

		public static void RegisterScene(int index, string name, Action build)
		{
			scenes[index] = build; scenes[name] = build; sceneNames[index] = name;
		}
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		internal static Object LoadResource(string path) { Object o; resources.TryGetValue(path, out o); return o; }

		// Makes an object (and its children) an asset: a prefab that gets no messages and is not found.
		public static T MakeAsset<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
			go.isAsset = true;
			sceneObjects.Remove(go);
			foreach (var b in go.components.OfType<MonoBehaviour>()) behaviours.Remove(b);
			foreach (Transform c in go.transform) MakeAsset(c.gameObject);
			return obj;
		}

		public static void LoadLevel(object level)
		{
			if (level is int) { Application.loadedLevel = (int)level; Application.loadedLevelName = sceneNames[(int)level]; }
			else { Application.loadedLevelName = (string)level; Application.loadedLevel = sceneNames.FirstOrDefault(p => p.Value == (string)level).Key; }
			foreach (var g in sceneObjects.ToList()) if (!g.destroyed) DestroyNow(g);
			sceneObjects.Clear(); behaviours.Clear(); destroyQueue.Clear();
			Physics.Reset();
			if (SceneUnloaded != null) SceneUnloaded();
			building = true;
			scenes[level]();
			building = false;
			foreach (var g in sceneObjects.ToList()) if (g.transform.parent == null) WakeHierarchy(g);
		}
		internal static void RequestLevel(object level) { pendingLevel = level; }

		// One frame of the given length: input edges, fixed step and physics, Update, coroutines, LateUpdate, OnGUI, destroys, scene loads.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, and physics steps by the whole frame's
			// deltaTime; Unity runs FixedUpdate and physics at its fixed timestep, so zero, one or
			// several times per frame.
			Broadcast("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Broadcast("Update");
			foreach (var b in Live())
				foreach (var c in b.coroutines.ToList()) if (!c.done && Ready(c)) Step(c);
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			if (FrameEnd != null) FrameEnd();
			// What an OnDestroy destroys in this pass is queued again and gone in the same frame.
			while (destroyQueue.Count > 0)
			{
				var queued = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in queued) if (!o.destroyed) DestroyNow(o);
			}
			if (pendingLevel != null) { object l = pendingLevel; pendingLevel = null; LoadLevel(l); }
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return behaviours.ToArray().Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy);
		}
		static void RunStarts()
		{
			foreach (var b in Live()) if (!b.started && b.enabled && !b.destroyed) { b.started = true; Call(b, "Start"); }
		}
		static void Broadcast(string message)
		{
			foreach (var b in Live())
			{
				if (!b.enabled || b.destroyed) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); }
				Call(b, message);
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}
		internal static void WakeHierarchy(GameObject go)
		{
			if (go.isAsset || !go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (!b.awoken) Wake(b); else if (b.enabled) Call(b, "OnEnable");
			foreach (Transform c in go.transform) WakeHierarchy(c.gameObject);
		}

		internal static MethodInfo FindMethod(Type t, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methods.TryGetValue(t, out cache)) methods[t] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (!cache.TryGetValue(name, out m))
			{
				for (Type s = t; m == null && s != null && s != typeof(MonoBehaviour); s = s.BaseType)
					m = s.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				cache[name] = m;
			}
			return m;
		}
		public static void Call(MonoBehaviour b, string message, params object[] args)
		{
			var m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + message); }
		}
		internal static void Send(GameObject go, string message, object arg)
		{
			if (go == null) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed && b.enabled) Call(b, message, arg);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds) return Time.time >= c.resumeTime;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}
		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Report(e, "coroutine"); return; }
			c.waitingFor = c.routine.Current;
			if (c.waitingFor is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)c.waitingFor).seconds;
		}

		// An exception in a script is logged, once for each place, and the frame goes on (as the engine does).
		static readonly HashSet<string> reported = new HashSet<string>();
		public static readonly List<Exception> errors = new List<Exception>();
		static void Report(Exception e, string where)
		{
			errors.Add(e);
			string site = where + ": " + e.GetType().Name + " " + e.StackTrace;
			if (reported.Add(site)) Debug.Log(e.GetType().Name + " in " + where + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				foreach (Transform c in go.transform) DestroyNow(c.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				sceneObjects.Remove(go);
				go.destroyed = true;
				return;
			}
			var b = o as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				if (b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			o.destroyed = true;
			if (b != null) { behaviours.Remove(b); b.coroutines.Clear(); }
			var comp = o as Component;
			if (comp != null && !(o is Transform)) comp.gameObject.components.Remove(comp);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size here; Unity reports the real screen or window size.
		/// </summary>
		public static int width = 960, height = 640;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.log.Add(s);
			if (Host.echoLog) Console.WriteLine(s);
		}
	}

	public static class Application
	{
		public static string dataPath = "", persistentDataPath = "", loadedLevelName = "";
		public static int loadedLevel, targetFrameRate;
		public static bool isPlaying = true;
		public static readonly List<string> openedURLs = new List<string>();
		public static void LoadLevel(int index) { Host.RequestLevel(index); }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		/// <summary>
		/// Only records and logs the address; Unity opens it, for example in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadResource(path); }
		/// <summary>
		/// Does nothing here; Unity unloads assets that are no longer referenced and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3], wasHeld = new bool[3], downEdge = new bool[3], upEdge = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), framesKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		internal static string typed = "";

		// Host side: the device.
		public static void SetButton(int button, bool down) { held[button] = down; }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void Type(string text) { typed += text; }

		internal static void Reset()
		{
			for (int i = 0; i < 3; i++) held[i] = wasHeld[i] = downEdge[i] = upEdge[i] = false;
			keys.Clear(); framesKeys.Clear(); typed = ""; mousePosition = Vector3.zero;
		}
		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { downEdge[i] = held[i] && !wasHeld[i]; upEdge[i] = !held[i] && wasHeld[i]; wasHeld[i] = held[i]; }
			framesKeys.Clear(); framesKeys.UnionWith(keys); keys.Clear();
		}

		public static bool GetMouseButton(int b) { return held[b]; }
		public static bool GetMouseButtonDown(int b) { return downEdge[b]; }
		public static bool GetMouseButtonUp(int b) { return upEdge[b]; }
		public static bool GetKeyDown(KeyCode k) { return framesKeys.Contains(k); }
		public static int touchCount { get { return held[0] || upEdge[0] ? 1 : 0; } }  // an ending touch still counts in its last frame
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	/// <summary>
	/// Ready treats this like any other yielded value, so the coroutine resumes in the next frame's
	/// pass after Update; Unity resumes it at the end of the current frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>
	/// Likewise, the coroutine resumes after the next frame's Update here; Unity resumes it after
	/// the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// The Android and local file forms of a streaming-assets address, read from disk at once.
	public class WWW
	{
		public string text;
		public bool isDone = true;
		/// <summary>
		/// Reads a local file at once, so isDone is already true on return, and a missing file or
		/// any other address gives empty text; Unity's WWW loads in the background and reports a
		/// failure through its error property.
		/// </summary>
		public WWW(string url)
		{
			string path = url;
			if (path.StartsWith("jar:file://")) path = path.Substring(11).Replace("!/assets/", "/");
			else if (path.StartsWith("file://")) path = path.Substring(7);
			text = System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : "";
		}
	}
}
