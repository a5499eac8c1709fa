/*
 * Opens a web page whose address ends in _id_iosapp when a touch ends inside this sprite's world
 * bounds, as reported by TouchManager.
 */
using UnityEngine;

public class MyAdButton : MonoBehaviour {
	
		public string _id_iosapp;
		
		private SpriteRenderer _sr;

		// Use this for initialization
		void Start () {
				_sr = this.gameObject.GetComponent<SpriteRenderer> ();
		}

		// Update is called once per frame
		void Update () {
				// The state and location are polled every frame. The page opens only on the frame
				// when the touch has ended over the sprite.
				TouchState ts = TouchManager.GetTouchState();
				Vector2 touchLoc = TouchManager.GetTouchWorldLocation(Camera.main);
				if (ts == TouchState.Ended && containsPoint (_sr, touchLoc)) {
						jumpToPage();
				}						
		}
		
		void jumpToPage(){
				Application.OpenURL("https://apps.apple.com/app/id" + _id_iosapp);
		}
		
		/// <summary>
		/// The inequalities are strict, so a touch exactly on an edge of the bounds does not count.
		/// </summary>
		private bool containsPoint(SpriteRenderer sr_, Vector2 touchLoc_){
				Vector2 maxBounds = new Vector2 (sr_.bounds.center.x + sr_.bounds.size.x / 2, sr_.bounds.center.y + sr_.bounds.size.y /2);
				Vector2 minBounds = new Vector2 (sr_.bounds.center.x - sr_.bounds.size.x / 2, sr_.bounds.center.y - sr_.bounds.size.y /2);
				if ((touchLoc_.x > minBounds.x && touchLoc_.x < maxBounds.x) && 
				    (touchLoc_.y > minBounds.y && touchLoc_.y < maxBounds.y)) {
						return true;
				} else {
						return false;
				}				
		}
}
