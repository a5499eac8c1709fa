// Stand-in for the Unity engine (not the engine itself): objects, game objects, components and
// coroutines, driven by the frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool _destroyed;

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._keepOnLoad = true;
		}

		/// <summary>Copies the prefab's object, children and component fields into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject is accepted as the original. A Component throws
			// InvalidCastException here, whereas Unity clones its whole object and returns the
			// matching component.
			GameObject src = (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src, null, map);
			foreach (object o in map.Values) {
				Component c = o as Component;
				if (c == null) continue;
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = src.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go._activeSelf = src._activeSelf;
			go.transform.SetLocal(parent, src.transform);
			foreach (Component c in src._components) {
				if (c is Transform) continue;
				// Every field is copied shallowly, so lists and arrays stay shared with the
				// prefab. Unity copies only serialized fields and gives the others their defaults.
				Component k = (Component)c.MemberwiseClone();
				k.Attach(go);
				map[c] = k;
			}
			foreach (Transform child in src.transform._children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a._destroyed;
			bool bn = ReferenceEquals(b, null) || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keepOnLoad;
		internal bool _isPrefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { _activeSelf = value; }

		public T GetComponent<T>()
		{
			foreach (Component c in _components) if (c is T t) return t;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in _components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.Attach(this);
			return c;
		}

		/// <summary>The first active scene object of that name.</summary>
		public static GameObject Find(string name) { return Engine.Find(name); }

		/// <summary>Calls the named method, private ones too, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in _components.ToArray()) {
				if (c is MonoBehaviour mb && Engine.Invoke(mb, methodName, value)) received = true;
			}
			// A missing receiver gives only a log line here. Unity's default RequireReceiver
			// option reports an error instead.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		internal void Attach(GameObject go)
		{
			gameObject = go;
			_destroyed = false;
			name = go.name;
			go._components.Add(this);
			if (this is MonoBehaviour mb) mb.ResetRuntime();
		}
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so switching it calls no OnEnable or OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _started;
		internal List<Coroutine> _coroutines;

		internal void ResetRuntime()
		{
			_started = false;
			_coroutines = new List<Coroutine>();
			Engine.Track(this);
		}

		/// <summary>Runs the routine up to its first yield now; later steps run after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			_coroutines.Add(co);
			co.Step(this);
			return co;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine
	{
		readonly IEnumerator _routine;
		internal bool _done;
		internal int _lastFrame;
		float _waitLeft;

		internal Coroutine(IEnumerator routine) { _routine = routine; }

		internal void Tick(MonoBehaviour owner)
		{
			if (_done || _lastFrame == Time.frameCount) return;
			if (_waitLeft > 0f) {
				_waitLeft -= Time.deltaTime;
				if (_waitLeft > 1e-4f) return;
			}
			Step(owner);
		}

		internal void Step(MonoBehaviour owner)
		{
			_lastFrame = Time.frameCount;
			bool more;
			try {
				more = _routine.MoveNext();
			} catch (Exception e) {
				Engine.LogException(e);
				more = false;
			}
			if (!more) { _done = true; return; }
			// Any yield other than WaitForSeconds waits one frame here. A yielded Coroutine or
			// IEnumerator is not awaited, as it would be in Unity.
			_waitLeft = _routine.Current is WaitForSeconds w ? w._seconds : 0f;
		}
	}
}
