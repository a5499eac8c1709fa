// Stand-in for the Unity engine (not the engine itself): the UI Text and Button that the scenes
// use, and UnityEvent for the button's onClick. UI elements sit in world units, with a size.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction a in _listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>Clicked by a touch that begins and ends inside its rectangle while interactable.</summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Vector2 size = new Vector2(1f, 1f);
		public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
		bool _pressed;

		void Update()
		{
			if (Input.touchCount != 1) return;
			Touch t = Input.GetTouch(0);
			Vector3 p = Camera.main.ScreenToWorldPoint(t.position);
			Vector3 c = transform.position;
			bool inside = System.Math.Abs(p.x - c.x) < size.x / 2f && System.Math.Abs(p.y - c.y) < size.y / 2f;
			if (t.phase == TouchPhase.Began) _pressed = inside && interactable;
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				bool click = _pressed && inside && interactable && t.phase == TouchPhase.Ended;
				_pressed = false;
				if (click) onClick.Invoke();
			}
		}
	}
}
