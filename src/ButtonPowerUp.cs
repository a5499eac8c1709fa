/*
 * Shows a blinking power-up button. A single touch on it saves a power-up mode and tints the tako
 * image. Start also registers five empty handlers on the AdManager, when one exists in the scene,
 * replacing any handlers set before.
 */
using UnityEngine;

public class ButtonPowerUp : MonoBehaviour {
	public GameObject _go_imageButtonSp;

	public GameObject _go_LabelSp;

	public GameObject _go_ImageTako;

	SpriteRenderer _srImageButtonSp;

	ImageTako _imageTako;

	GameObject _go_dm;
	DataManager _dm;

	GameObject _go_am;
	AdManager _am;

	bool _permitTouch = true;

	void preparedSuccess() {
	}
	void startPlaying() {
	}
	void finishPlaying() {
	}
	void failedPlaying() {
	}
	void closedPlaying() {
	}

	// Use this for initialization
	void Start () {
		_imageTako = _go_ImageTako.GetComponent<ImageTako>();

		_go_dm = GameObject.Find("DataManager");
		_dm = _go_dm.GetComponent<DataManager>();

		_srImageButtonSp = _go_imageButtonSp.GetComponent<SpriteRenderer>();

		// The label fades its alpha to 0.55 over 0.12 seconds and back on a ping-pong loop, which
		// produces a continuous blink.
		iTween.Init (_go_LabelSp);
		labelSp_anim01 ();
		
		_go_am = GameObject.Find ("AdManager");
		if (_go_am != null) {
			_am = _go_am.GetComponent<AdManager> ();
			
			//各アドマネージャーメソッドへのコールバック先を設定
			delegater_adManager dele01 = new delegater_adManager (preparedSuccess);
			_am.DelegateAM_Method_prepareSuccess = dele01;
			delegater_adManager dele02 = new delegater_adManager (startPlaying);
			_am.DelegateAM_Method_startPlaying = dele02;
			delegater_adManager dele03 = new delegater_adManager (finishPlaying);
			_am.DelegateAM_Method_finishPlaying = dele03;
			delegater_adManager dele04 = new delegater_adManager (failedPlaying);
			_am.DelegateAM_Method_failedPlaying = dele04;
			delegater_adManager dele05 = new delegater_adManager (closedPlaying);
			_am.DelegateAM_Method_closedPlaying = dele05;
		}
	}
	
	// Update is called once per frame
	void Update () {
		TouchState touchState = TouchManager.GetTouchState();
		Vector2 tapWorldLocation = TouchManager.GetTouchWorldLocation(Camera.main);
		
		// After the first accepted press this stays false, so the button responds only once for
		// the life of the component.
		if (!_permitTouch)
			return;
		
		if(containsPoint(_srImageButtonSp, tapWorldLocation)){
			// Only the frame in which a touch begins inside the sprite counts. Dragging onto the
			// button does not trigger it.
			if(touchState == TouchState.Began){
				Debug.Log ("power up pushed");
				_permitTouch = false;
				powerUp ();
				imageTakoColorChangePowerUp ();
			}
		}
	}

	void powerUp()
	{
		_dm.set_mode_powerUp (1);			//「ショットレベル」モードをパワーアップ
		// The mode is saved straight away, so the power-up persists even if the scene changes
		// before anything else runs.
		_dm.save ();
	}

	void imageTakoColorChangePowerUp()
	{
		_imageTako.setColor (new Color (1.0f, 0f, 1.0f));					//たこさん色をパワーアップ
	}


	bool containsPoint(SpriteRenderer sr_, Vector2 touchLoc_){
		Vector2 upperPoint = new Vector2(sr_.bounds.center.x + sr_.bounds.size.x/2, sr_.bounds.center.y + sr_.bounds.size.y/2);
		Vector2 lowerPoint = new Vector2(sr_.bounds.center.x - sr_.bounds.size.x/2, sr_.bounds.center.y - sr_.bounds.size.y/2);

		// The comparisons are strict, so a touch exactly on the sprite's bounds edge counts as
		// outside.
		if(touchLoc_.x > lowerPoint.x && touchLoc_.x < upperPoint.x && touchLoc_.y > lowerPoint.y && touchLoc_.y < upperPoint.y){
			return true;
		}else{
			return false;
		}
	}
	void labelSp_anim01(){
		iTween.ColorTo (_go_LabelSp, iTween.Hash ("alpha", 0.55, "time", 0.12f, "looptype", "pingpong"));
	}
}
