/*
 * Holds a bar 2 units below the bottom of the camera view. After 180 frames it slides the bar up
 * by 0.1 units per frame until its stored y is no longer below the view's bottom + 0.5. That path
 * is 2.5 units long, which takes about 25 frames.
 */
using UnityEngine;
using System.Collections;

public class MyAdBar : MonoBehaviour {
		Vector2 _cameraViewMinLocVec;
		private bool _showFlag;
		private Vector2 _location;
		private Vector2 _velocity = new Vector2(0f, 0.1f);

		void Start () {
				_cameraViewMinLocVec = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
				_location = new Vector2 (0, _cameraViewMinLocVec.y-2);
				transform.position = _location;
				show();
		}
		
		void show(){
				StartCoroutine(DelayMethodFC(180, () =>
				                         {
						_showFlag = true;
						return;
				}));
		}
	
		void Update () {
				// The check uses the y stored from the previous frame, so the last step may carry
				// the bar slightly past the limit.
				if(_showFlag && _location.y < _cameraViewMinLocVec.y+0.5f){
						_location = transform.position;
						_location += _velocity;
						transform.position = _location;
				}
		}
		
		private IEnumerator DelayMethodFC(int delayFrameCount, System.Action action)
		{
				for(int i=0; i<delayFrameCount; i++) yield return null;
				action();
		}		
}
