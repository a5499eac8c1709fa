// Stand-in for the Unity engine (not the engine itself): a transform with a real parent chain
// (position, rotation about z and scale, world and local).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		Vector3 _localPosition;
		/// <summary>
		/// Only the angle about z is kept, so x and y rotation set through a Quaternion are
		/// dropped, unlike Unity's 3D rotation.
		/// </summary>
		float _localAngle;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				float a = Angle;
				Vector3 s = lossyScale;
				SetParent(value);
				position = p;
				Angle = a;
				Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
				_localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		internal void SetParent(Transform p)
		{
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
		}

		internal void SetLocal(Transform p, Transform from)
		{
			SetParent(p);
			_localPosition = from._localPosition;
			_localAngle = from._localAngle;
			_localScale = from._localScale;
		}

		float Angle
		{
			get { return _parent == null ? _localAngle : _parent.Angle + _localAngle; }
			set { _localAngle = _parent == null ? value : value - _parent.Angle; }
		}

		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 lossyScale
		{
			get
			{
				if (_parent == null) return _localScale;
				Vector3 p = _parent.lossyScale;
				return new Vector3(p.x * _localScale.x, p.y * _localScale.y, p.z * _localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (_parent == null) return _localPosition;
				Vector3 s = _parent.lossyScale;
				Vector3 scaled = new Vector3(_localPosition.x * s.x, _localPosition.y * s.y, _localPosition.z * s.z);
				return _parent.position + Quaternion.Euler(0f, 0f, _parent.Angle) * scaled;
			}
			set
			{
				if (_parent == null) { _localPosition = value; return; }
				Vector3 d = Quaternion.Euler(0f, 0f, -_parent.Angle) * (value - _parent.position);
				Vector3 s = _parent.lossyScale;
				_localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(0f, 0f, Angle); }
			set { Angle = value.eulerAngles.z; }
		}

		/// <summary>Turns by the given Euler angles in local space (only z matters in 2D).</summary>
		public void Rotate(Vector3 eulers) { _localAngle = Quaternion.Euler(0f, 0f, _localAngle + eulers.z).eulerAngles.z; }

		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }

		/// <summary>The direct child of that name, active or not.</summary>
		public Transform FindChild(string name)
		{
			// Only a direct child's name is matched here. Unity's Find also takes a
			// slash-separated path.
			foreach (Transform c in _children) if (c.gameObject.name == name) return c;
			return null;
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
