// Stand-in for the Unity engine (not the engine itself): the entry point that host/ and tests/
// drive. It keeps the scene's objects, registers scene builders and prefabs, loads scenes, feeds
// the pointer and runs one frame at a time as Unity orders it: Start, triggers, Update,
// coroutines, then destruction and scene loads at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly Queue<KeyValuePair<TouchPhase, Vector2>> _touches = new Queue<KeyValuePair<TouchPhase, Vector2>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static bool _buildingPrefab;
		static string _pendingScene;

		/// <summary>Where Debug.Log lines go, each with the frame number in front.</summary>
		public static TextWriter Output = Console.Out;
		public static string SceneName { get; private set; }

		/// <summary>Forgets every object, prefab, scene, saved value and input, and seeds Random.</summary>
		public static void Reset(int seed, string prefsPath)
		{
			_objects.Clear();
			_behaviours.Clear();
			_prefabs.Clear();
			_scenes.Clear();
			_destroyQueue.Clear();
			_touches.Clear();
			_pendingScene = null;
			SceneName = null;
			Time.frameCount = 0;
			Input.Clear();
			Physics2D.Reset();
			PlayerPrefs.Open(prefsPath);
			Application.openedURL = null;
			Random.InitState(seed);
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		/// <summary>Builds a prefab outside the scene, for Resources.Load.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			_buildingPrefab = true;
			try { _prefabs[name] = build(); } finally { _buildingPrefab = false; }
		}

		internal static GameObject Prefab(string name)
		{
			GameObject go;
			return _prefabs.TryGetValue(name, out go) ? go : null;
		}

		/// <summary>Replaces the scene now, keeping DontDestroyOnLoad objects.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in _objects.ToArray()) {
				if (go.transform.parent == null && !go._keepOnLoad) DestroyNow(go);
			}
			Log("scene: " + name);
			SceneName = name;
			_scenes[name]();
		}

		internal static void RequestScene(string name) { _pendingScene = name; }

		/// <summary>The pointer's next event; one queued event is applied per frame.</summary>
		public static void Touch(TouchPhase phase, float screenX, float screenY)
		{
			_touches.Enqueue(new KeyValuePair<TouchPhase, Vector2>(phase, new Vector2(screenX, screenY)));
		}

		/// <summary>Sends OnApplicationPause to every behaviour, as the device does on leaving and resuming.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray()) {
				if (Alive(mb)) Invoke(mb, "OnApplicationPause", paused);
			}
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			Time.frameCount++;
			if (_touches.Count > 0) {
				var t = _touches.Dequeue();
				Input.Apply(t.Key, t.Value);
			} else {
				Input.Apply(null, Vector2.zero);
			}
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in _behaviours.ToArray()) {
					if (!mb._started && Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy) {
						mb._started = true;
						any = true;
						Invoke(mb, "Start", null);
					}
				}
			}
			Physics2D.Simulate(_objects);
			MonoBehaviour[] all = _behaviours.ToArray();
			foreach (MonoBehaviour mb in all) {
				if (mb._started && Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy) Invoke(mb, "Update", null);
			}
			foreach (MonoBehaviour mb in all) {
				if (!Alive(mb) || !mb.gameObject.activeInHierarchy) continue;
				foreach (Coroutine co in mb._coroutines.ToArray()) co.Tick(mb);
				mb._coroutines.RemoveAll(c => c._done);
			}
			while (_destroyQueue.Count > 0) {
				Object o = _destroyQueue[0];
				_destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (_pendingScene != null) {
				string next = _pendingScene;
				_pendingScene = null;
				LoadScene(next);
			}
		}

		internal static void Register(GameObject go)
		{
			if (_buildingPrefab) go._isPrefab = true; else _objects.Add(go);
		}

		internal static void Track(MonoBehaviour mb)
		{
			if (!mb.gameObject._isPrefab) _behaviours.Add(mb);
		}

		static bool Alive(Component c) { return !c._destroyed && !c.gameObject._destroyed; }

		internal static GameObject Find(string name)
		{
			foreach (GameObject go in _objects) {
				if (go.name == name && !go._destroyed && go.activeInHierarchy) return go;
			}
			return null;
		}

		internal static Camera MainCamera()
		{
			foreach (GameObject go in _objects) {
				if (go.tag != "MainCamera" || go._destroyed || !go.activeInHierarchy) continue;
				Camera c = go.GetComponent<Camera>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}

		internal static void QueueDestroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !_destroyQueue.Contains(o)) _destroyQueue.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o._destroyed) return;
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				c.gameObject._components.Remove(c);
				if (c is MonoBehaviour mb) {
					Invoke(mb, "OnDestroy", null);
					_behaviours.Remove(mb);
				}
				c._destroyed = true;
				return;
			}
			foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go._components) {
				if (c is MonoBehaviour mb) {
					Invoke(mb, "OnDestroy", null);
					_behaviours.Remove(mb);
				}
				c._destroyed = true;
			}
			go.transform.SetParent(null);
			go._destroyed = true;
			_objects.Remove(go);
		}

		/// <summary>Calls a method by name, private or inherited, as Unity sends its messages; false when there is none.</summary>
		internal static bool Invoke(MonoBehaviour mb, string method, object arg)
		{
			Type type = mb.GetType();
			string key = type.FullName + "." + method + (arg == null ? "/0" : "/1");
			MethodInfo mi;
			if (!_methods.TryGetValue(key, out mi)) {
				for (int count = arg == null ? 0 : 1; mi == null && count >= 0; count--) {
					for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType) {
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							if (m.Name == method && m.GetParameters().Length == count) { mi = m; break; }
						}
					}
				}
				_methods[key] = mi;
			}
			if (mi == null) return false;
			try {
				mi.Invoke(mb, mi.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			}
			return true;
		}

		internal static void LogException(Exception e) { Log("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static void Log(string message) { Output.WriteLine("[" + Time.frameCount + "] " + message); }
	}
}
