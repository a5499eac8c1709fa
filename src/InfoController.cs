/*
 * Runs the info scene at 60 fps and, when a touch ends above world y -10, has the FrontFader close
 * the scene toward TitleScene.
 */
using UnityEngine;

public class InfoController : MonoBehaviour {
	
	public GameObject _go_ff;
	private FrontFader _ff;

	
	// Use this for initialization
	void Start () {
		
		Application.targetFrameRate = 60;
		
		Debug.Log("-------InfoScene start-------");
		
		
		// _go_ff must carry a FrontFader before any touch ends.
		_ff = _go_ff.GetComponent<FrontFader>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		TouchState touchState = TouchManager.GetTouchState();
		Vector2  	touchPosition = TouchManager.GetTouchWorldLocation(Camera.main);
		
		
			if(touchState == TouchState.Ended && touchPosition.y > -10 ){
				_ff.closeForNextScene("TitleScene");
			}




		
		
		
		
		}
}
