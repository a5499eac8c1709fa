// Stand-in for the Unity engine (not the engine itself): 2D trigger colliders (circles and
// axis-aligned boxes, scaled by the object) and the layer collision matrix. No dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every enabled collider gets trigger messages here, with no isTrigger flag and no Rigidbody2D
	/// needed. Unity needs both for trigger messages.
	/// </summary>
	public class Collider2D : Behaviour { }

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public static class Physics2D
	{
		static readonly HashSet<long> _ignored = new HashSet<long>();
		static List<KeyValuePair<Collider2D, Collider2D>> _touching = new List<KeyValuePair<Collider2D, Collider2D>>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			long key = Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2);
			if (ignore) _ignored.Add(key); else _ignored.Remove(key);
		}

		internal static void Reset()
		{
			_ignored.Clear();
			_touching.Clear();
		}

		/// <summary>Sends OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects of each pair.</summary>
		internal static void Simulate(List<GameObject> objects)
		{
			var colliders = new List<Collider2D>();
			foreach (GameObject go in objects) {
				if (go._destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go._components) {
					if (c is Collider2D col && col.enabled) colliders.Add(col);
				}
			}
			var now = new List<KeyValuePair<Collider2D, Collider2D>>();
			var before = new HashSet<KeyValuePair<Collider2D, Collider2D>>(_touching);
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject) continue;
					int la = a.gameObject.layer, lb = b.gameObject.layer;
					if (_ignored.Contains(Math.Min(la, lb) * 64L + Math.Max(la, lb)) || !Overlap(a, b)) continue;
					var pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					bool was = before.Remove(pair) | before.Remove(new KeyValuePair<Collider2D, Collider2D>(b, a));
					now.Add(pair);
					Send(was ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b);
				}
			}
			foreach (var gone in before) {
				if (!gone.Key._destroyed && !gone.Value._destroyed) Send("OnTriggerExit2D", gone.Key, gone.Value);
			}
			_touching = now;
		}

		static void Send(string message, Collider2D a, Collider2D b)
		{
			foreach (Component c in a.gameObject._components.ToArray()) {
				if (c is MonoBehaviour mb) Engine.Invoke(mb, message, b);
			}
			foreach (Component c in b.gameObject._components.ToArray()) {
				if (c is MonoBehaviour mb) Engine.Invoke(mb, message, a);
			}
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D && b is BoxCollider2D) return Overlap(b, a);
			Vector3 pa = a.transform.position, pb = b.transform.position;
			Vector3 sa = a.transform.lossyScale, sb = b.transform.lossyScale;
			CircleCollider2D cb = b as CircleCollider2D;
			if (a is CircleCollider2D ca) {
				float r = ca.radius * Math.Max(Math.Abs(sa.x), Math.Abs(sa.y)) + cb.radius * Math.Max(Math.Abs(sb.x), Math.Abs(sb.y));
				float dx = pa.x - pb.x, dy = pa.y - pb.y;
				return dx * dx + dy * dy < r * r;
			}
			BoxCollider2D box = (BoxCollider2D)a;
			// Boxes stay axis-aligned whatever the object's rotation, and no collider offset is
			// applied. Unity turns a BoxCollider2D with its transform.
			float hx = Math.Abs(box.size.x * sa.x) / 2f, hy = Math.Abs(box.size.y * sa.y) / 2f;
			if (cb != null) {
				float r = cb.radius * Math.Max(Math.Abs(sb.x), Math.Abs(sb.y));
				float nx = Math.Max(pa.x - hx, Math.Min(pb.x, pa.x + hx)) - pb.x;
				float ny = Math.Max(pa.y - hy, Math.Min(pb.y, pa.y + hy)) - pb.y;
				return nx * nx + ny * ny < r * r;
			}
			BoxCollider2D other = (BoxCollider2D)b;
			float ox = Math.Abs(other.size.x * sb.x) / 2f, oy = Math.Abs(other.size.y * sb.y) / 2f;
			return Math.Abs(pa.x - pb.x) < hx + ox && Math.Abs(pa.y - pb.y) < hy + oy;
		}
	}
}
