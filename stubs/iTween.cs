// Replacement for the iTween tween library (not the library itself), written from the calls in
// src/: each tween is a component on the tweened object that moves, scales, fades or shakes it
// frame by frame, then sends "oncomplete". A tween that starts stops the running tweens of the
// same kind on that object, so a "To" that follows a "From" takes over from it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	enum Kind { Move, Scale, Color, Shake }

	Kind _kind;
	Hashtable _args;
	bool _from;
	bool _running;
	bool _stopped;
	float _elapsed;
	float _delay;
	float _time;
	bool _pingpong;
	bool _forward = true;
	Vector3 _start;
	Vector3 _end;
	Vector3 _home;
	readonly List<SpriteRenderer> _renderers = new List<SpriteRenderer> ();
	readonly List<float> _startAlphas = new List<float> ();
	readonly List<float> _endAlphas = new List<float> ();

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table [args [i]] = args [i + 1];
		}
		return table;
	}

	/// <summary>Nothing to prepare: tweens are added when they are asked for.</summary>
	public static void Init (GameObject target) {
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Move, false); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Scale, false); }
	public static void ScaleFrom (GameObject target, Hashtable args) { Launch (target, args, Kind.Scale, true); }
	public static void ColorTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Color, false); }
	public static void ColorFrom (GameObject target, Hashtable args) { Launch (target, args, Kind.Color, true); }
	public static void FadeTo (GameObject target, Hashtable args) { Launch (target, args, Kind.Color, false); }
	public static void FadeFrom (GameObject target, Hashtable args) { Launch (target, args, Kind.Color, true); }
	public static void ShakePosition (GameObject target, Hashtable args) { Launch (target, args, Kind.Shake, false); }

	/// <summary>Stops every tween on the object; none of them sends oncomplete.</summary>
	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween> ()) {
			tween.Kill ();
		}
	}

	static void Launch (GameObject target, Hashtable args, Kind kind, bool from) {
		iTween tween = target.AddComponent<iTween> ();
		tween._kind = kind;
		tween._args = args;
		tween._from = from;
		tween._delay = Number (args, "delay", 0f);
		tween._time = Number (args, "time", 1f);
		tween._pingpong = (args ["looptype"] as string) == "pingpong";
		if (from) {
			// The given value is set at once, and the tween goes back to the value it had.
			tween.Capture ();
			tween.Swap ();
			tween.Apply (0f);
		}
	}

	static float Number (Hashtable args, string key, float fallback) {
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : fallback;
	}

	void Kill () {
		_stopped = true;
		Destroy (this);
	}

	/// <summary>Reads the current value as the start and the asked one as the end.</summary>
	void Capture () {
		if (_kind == Kind.Color) {
			_renderers.Clear ();
			_startAlphas.Clear ();
			_endAlphas.Clear ();
			float alpha = Number (_args, "alpha", 1f);
			foreach (SpriteRenderer sr in Renderers (gameObject.transform)) {
				_renderers.Add (sr);
				_startAlphas.Add (sr.color.a);
				_endAlphas.Add (alpha);
			}
			return;
		}
		_start = _kind == Kind.Scale ? transform.localScale : transform.position;
		_end = _start;
		if (_kind == Kind.Shake) {
			_end = new Vector3 (Number (_args, "x", 0f), Number (_args, "y", 0f), 0f);
			_home = _start;
			foreach (iTween other in GetComponents<iTween> ()) {
				if (other != this && other._running && other._kind == Kind.Shake) _home = other._home;
			}
			return;
		}
		_end.x = Number (_args, "x", _start.x);
		_end.y = Number (_args, "y", _start.y);
	}

	void Swap () {
		Vector3 v = _start;
		_start = _end;
		_end = v;
		for (int i = 0; i < _renderers.Count; i++) {
			float a = _startAlphas [i];
			_startAlphas [i] = _endAlphas [i];
			_endAlphas [i] = a;
		}
	}

	static List<SpriteRenderer> Renderers (Transform t) {
		List<SpriteRenderer> list = new List<SpriteRenderer> (t.gameObject.GetComponents<SpriteRenderer> ());
		for (int i = 0; i < t.childCount; i++) {
			list.AddRange (Renderers (t.GetChild (i)));
		}
		return list;
	}

	void Update () {
		if (_stopped) return;
		_elapsed += Time.deltaTime;
		if (!_running) {
			if (_elapsed < _delay) return;
			_running = true;
			_elapsed -= _delay;
			foreach (iTween other in GetComponents<iTween> ()) {
				if (other != this && other._running && !other._stopped && other._kind == _kind) other.Kill ();
			}
			if (!_from) Capture ();
		}
		float t = _time <= 0f ? 1f : Mathf.Clamp01 (_elapsed / _time);
		Apply (t);
		if (t < 1f) return;
		if (_pingpong) {
			_elapsed = 0f;
			_forward = !_forward;
			return;
		}
		Kill ();
		string message = _args ["oncomplete"] as string;
		if (message != null) {
			GameObject receiver = _args ["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage (message, null);
		}
	}

	void Apply (float t) {
		float k = _forward ? t : 1f - t;
		if (_kind == Kind.Color) {
			for (int i = 0; i < _renderers.Count; i++) {
				if (_renderers [i] == null) continue;
				Color c = _renderers [i].color;
				_renderers [i].color = new Color (c.r, c.g, c.b, Mathf.Lerp (_startAlphas [i], _endAlphas [i], k));
			}
		} else if (_kind == Kind.Shake) {
			Vector3 offset = t >= 1f ? Vector3.zero : new Vector3 (UnityEngine.Random.Range (-_end.x, _end.x), UnityEngine.Random.Range (-_end.y, _end.y), 0f) * (1f - t);
			transform.position = _home + offset;
		} else {
			Vector3 v = _start + (_end - _start) * k;
			if (_kind == Kind.Scale) transform.localScale = v; else transform.position = v;
		}
	}
}
