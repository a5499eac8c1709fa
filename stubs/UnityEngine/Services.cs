// Stand-in for the Unity engine (not the engine itself): time, application, input from one
// pointer that the host sets, logging, saved values, resources and scene loading.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>A fixed step of 1/60 s a frame.</summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static int frameCount { get; internal set; }
		public static float time { get { return frameCount * deltaTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		/// <summary>Unity's own splash covers the first second after start.</summary>
		public static bool isShowingSplashScreen { get { return Time.frameCount <= 60; } }
		/// <summary>The last page asked for; nothing is opened.</summary>
		public static string openedURL;
		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("OpenURL: " + url);
		}
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>One pointer: a touch that began stays down (Stationary, or Moved) until it ends.</summary>
	public static class Input
	{
		static TouchPhase? _phase;
		static Vector2 _position;
		static bool _down;

		internal static void Clear() { _phase = null; _down = false; }

		internal static void Apply(TouchPhase? ev, Vector2 position)
		{
			if (ev == TouchPhase.Began) {
				_down = true;
				_phase = TouchPhase.Began;
				_position = position;
			} else if (ev == TouchPhase.Moved && _down) {
				_phase = TouchPhase.Moved;
				_position = position;
			} else if ((ev == TouchPhase.Ended || ev == TouchPhase.Canceled) && _down) {
				_down = false;
				_phase = ev;
				_position = position;
			} else {
				_phase = _down ? TouchPhase.Stationary : (TouchPhase?)null;
			}
		}

		public static int touchCount { get { return _phase.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.phase = _phase.Value;
			t.position = _position;
			return t;
		}
		public static bool GetMouseButtonDown(int button) { return _phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return _down; }
		public static bool GetMouseButtonUp(int button) { return _phase == TouchPhase.Ended || _phase == TouchPhase.Canceled; }
		public static Vector3 mousePosition { get { return _position; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
	}

	/// <summary>Saved values in a plain text file (key, type, value a line), read at first use.</summary>
	public static class PlayerPrefs
	{
		static string _path;
		static Dictionary<string, string> _values;

		internal static void Open(string path) { _path = path; _values = null; }

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (_path != null && File.Exists(_path)) {
					foreach (string line in File.ReadAllLines(_path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
				return _values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save()
		{
			if (_path == null) return;
			var lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(_path, lines);
		}
	}

	public static class Resources
	{
		/// <summary>The prefab the host registered under that name.</summary>
		public static Object Load(string path) { return Engine.Prefab(path); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
	}
}
