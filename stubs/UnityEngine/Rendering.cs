// Stand-in for the Unity engine (not the engine itself): camera maths, and renderers, animator
// and audio that only keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return Engine.MainCamera(); } }

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			Vector3 p = transform.position;
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3(p.x + (viewport.x * 2f - 1f) * halfWidth, p.y + (viewport.y * 2f - 1f) * halfHeight, p.z + viewport.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
		}
	}

	/// <summary>Blank art: only a size in world units.</summary>
	public sealed class Sprite : Object
	{
		public readonly Vector2 size;
		public Sprite(float width, float height) { size = new Vector2(width, height); name = "blank"; }
	}

	public sealed class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		/// <summary>Axis-aligned: the sprite's size times the lossy scale, at the object's position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
	}

	public sealed class LineRenderer : Component
	{
		Vector3[] _positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public Vector3 GetPosition(int index) { return _positions[index]; }
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying;
		/// <summary>The clips handed to PlayOneShot, oldest first.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
		public void Play() { isPlaying = true; }
	}
}
