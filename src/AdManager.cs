/*
 * Wraps two ad utility components found in the scene: one for banner ads and one for reward
 * movies. Start caches both components, registers this object to receive movie callbacks, and
 * keeps the manager alive across scene loads. The public movie methods pass through to the reward
 * utility, using the Android app ID from its config. MovieRewardCallback turns a status code into
 * a call on one of five delegates, which other scripts assign through the properties. The banner
 * methods run their work after a chosen number of frames through the DelayMethodFC coroutine.
 */
using UnityEngine;
using System.Collections;

public delegate void delegater_bswc();
public delegate void delegater_bsar();
public delegate void delegater_adManager();

public class AdManager : MonoBehaviour {
	GameObject _go_adfurikunUtility;
	GameObject _go_adfurikunMovieRewardUtility;
	AdfurikunUtility _adfurikunUtility;
	AdfurikunMovieRewardUtility _adfurikunMovieRewardUtility;

	/// <summary>
	/// Start passes these names to GameObject.Find, so they must exactly match the names of active
	/// scene objects.
	/// </summary>
	public string _goNameAdfurikunUtility = "AdfurikunUtility";
	public string _goNameAdfurikunMovieRewardUtility = "AdfurikunMovieRewardUtility";

	/// <summary>
	/// Each slot holds one handler. A property setter replaces whatever was there, so the last
	/// script to assign wins unless it combines delegates itself.
	/// </summary>
	delegater_adManager delegateAM_Method_prepareSuccess;
	delegater_adManager delegateAM_Method_startPlaying;
	delegater_adManager delegateAM_Method_finishPlaying;
	delegater_adManager delegateAM_Method_failedPlaying;
	delegater_adManager delegateAM_Method_closedPlaying;

	public delegater_adManager DelegateAM_Method_prepareSuccess {
		get {
			return delegateAM_Method_prepareSuccess;
		}
		set {
			delegateAM_Method_prepareSuccess = value;
		}
	}
	public delegater_adManager DelegateAM_Method_startPlaying {
		get {
			return delegateAM_Method_startPlaying;
		}
		set {
			delegateAM_Method_startPlaying = value;
		}
	}
	public delegater_adManager DelegateAM_Method_finishPlaying {
		get {
			return delegateAM_Method_finishPlaying;
		}
		set {
			delegateAM_Method_finishPlaying = value;
		}
	}
	public delegater_adManager DelegateAM_Method_failedPlaying {
		get {
			return delegateAM_Method_failedPlaying;
		}
		set {
			delegateAM_Method_failedPlaying = value;
		}
	}
	public delegater_adManager DelegateAM_Method_closedPlaying {
		get {
			return delegateAM_Method_closedPlaying;
		}
		set {
			delegateAM_Method_closedPlaying = value;
		}
	}
	
	/// <summary>
	/// GameObject.Find returns null when no active object has the name, and GetComponent on that
	/// null then throws, so both utility objects must exist before this runs. The callback object
	/// is registered only after the reward component has been cached.
	/// </summary>
	void Start () {
		_go_adfurikunUtility = GameObject.Find (_goNameAdfurikunUtility);
		_adfurikunUtility = _go_adfurikunUtility.GetComponent<AdfurikunUtility> ();
		_go_adfurikunMovieRewardUtility = GameObject.Find (_goNameAdfurikunMovieRewardUtility);
		_adfurikunMovieRewardUtility = _go_adfurikunMovieRewardUtility.GetComponent<AdfurikunMovieRewardUtility> ();
		adManager_setMovieRewardSrcObject ();

		// Keeps the cached components and the assigned delegates across scene changes.
		DontDestroyOnLoad (this);
	}

	void adManager_setMovieRewardSrcObject(){
		Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " setCallbackObject:" + this.gameObject.name);
		_adfurikunMovieRewardUtility.setMovieRewardSrcObject(this.gameObject);		//SINGLETONの場合、このスクリプトアタッチのオブジェクトを指定する
	}
	//動画初期化
	public void initMovieReward(){
		Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " init movieReward Android");
		// Initialising, playing and the prepared check all read the Android app ID from the
		// utility's config at call time.
		string inspectorAppIdAndroid = _adfurikunMovieRewardUtility.config.androidAppID;
		_adfurikunMovieRewardUtility.initializeMovieReward(inspectorAppIdAndroid);		//複数広告利用 or SINGLETONを利用しない場合、必ずこの初期化メソッドをアプリケーション起動時に呼んでください。
	}
	//動画再生
	public void playMovieReward(){
		Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " play movieReward Android");
		string inspectorAppIdAndroid = _adfurikunMovieRewardUtility.config.androidAppID;
		_adfurikunMovieRewardUtility.playMovieReward(inspectorAppIdAndroid);			//必ずこの再生メソッドを利用してください
	}
	//動画確認
	public bool isPreparedMovieReward(){
		bool flag = false;
		string inspectorAppIdAndroid = _adfurikunMovieRewardUtility.config.androidAppID;
		flag = _adfurikunMovieRewardUtility.isPreparedMovieReward(inspectorAppIdAndroid);
		Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " movieReward Android isPrepared:" + flag);
		return flag;
	}
	//動画も含めて、広告リソースを完全に該当アプリケーションにて廃棄
	public void disposeResource(){
		Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " resource disposed, movie will never play");
		_adfurikunMovieRewardUtility.disposeResource();
	}
	//動画コールバック
	public void MovieRewardCallback (ArrayList vars) {
		// vars[0] must hold a boxed int, because any other boxed type throws on this cast. A value
		// with no matching case reaches default and is only logged.
		int status_int = (int)vars[0];
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)status_int;
		switch(status) 
		{
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_SUCCESS:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: prepare success");
			// A null slot is skipped, so an event that no script has subscribed to does nothing
			// beyond the log.
			if (delegateAM_Method_prepareSuccess != null) delegateAM_Method_prepareSuccess ();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.START_PLAYING:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: start playing");
			if (delegateAM_Method_startPlaying != null) delegateAM_Method_startPlaying ();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH_PLAYING:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: finish playing");
			if (delegateAM_Method_finishPlaying != null) delegateAM_Method_finishPlaying ();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.FAILED_PLAYING:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: failed playing");
			if (delegateAM_Method_failedPlaying != null) delegateAM_Method_failedPlaying ();
			break;
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSED_PLAYING:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: closed playing");
			if (delegateAM_Method_closedPlaying != null) delegateAM_Method_closedPlaying ();
			break;
		default:
			Debug.Log ("*** " + _goNameAdfurikunMovieRewardUtility + " callback: default");
			
			break;
		}
	}

	/// <summary>
	/// The index must be valid for the bannerAd array when the delayed action runs, otherwise the
	/// indexer throws.
	/// </summary>
	public void visible_bannerAd(int index_, bool flag_, int delayFC_)
	{
		StartCoroutine (DelayMethodFC (delayFC_, () => {
			// The check runs when the delayed action fires, not at call time. If the object is
			// missing, only an error is logged. If the object exists but its component is null,
			// nothing happens at all.
			if(_go_adfurikunUtility != null){
				if (_adfurikunUtility != null) {
					_adfurikunUtility.bannerAd[index_].visible = flag_;
					Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " visible:" + flag_);
				}
			}else{
				Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " visible:ERROR");
			}
		}
		));
	}
	
	public void show_bannerAd(int index_, int delayFC_)
	{
		StartCoroutine (DelayMethodFC (delayFC_, () => {
			if(_go_adfurikunUtility != null){
				if (_adfurikunUtility != null) {
					_adfurikunUtility.showBannerAd(index_);
					Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " show");
				}
			}else{
				Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " show:ERROR");
			}
		}
		));
	}
	
	public void hide_bannerAd(int index_, int delayFC_)
	{
		StartCoroutine (DelayMethodFC (delayFC_, () => {
			if(_go_adfurikunUtility != null){
				if (_adfurikunUtility != null) {
					_adfurikunUtility.hideBannerAd(index_);
					Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " hide");
				}
			}else{
				Debug.Log ("*** " + _goNameAdfurikunUtility + "index;" + index_ + " hide:ERROR");
			}
		}
		));
	}
	
	/// <summary>
	/// There is one yield per frame. A count of zero or less runs the action at once inside
	/// StartCoroutine, while a count of 3 runs it on the third frame after the call.
	/// </summary>
	IEnumerator DelayMethodFC(int delayFrameCount, System.Action action)
	{
		for (int i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action();
	}
}
