/*
 * Runs the result screen after a run. It takes the last score, stage and pearl number from a
 * carried-over ScoreHolder, merges them into the top three scores with their dates and into the
 * 16-slot pearl record, saves everything through _dm and fills the labels. It also enables or
 * disables retry from the play count held by _lm. When no plays remain it shows the countdown from
 * _tm until it reaches zero and the count is restored. Button and ad callbacks are wired as
 * delegates in Start, and _permitTransition lets the retry transition happen only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ResultController : MonoBehaviour {

	// --------------------------------------------------

	public Text _scoreLabel;
	public Text _score1Label;
	public Text _score2Label;
	public Text _score3Label;
	public Text _stageLabel;
	public Text _date1Label;
	public Text _date2Label;
	public Text _date3Label;
	public Text _labelTime;
	public Text _labelRemain;
	public GameObject _go_pearls;
	public GameObject _go_ff;
	public GameObject _go_bswc_retry;
	public GameObject _go_ImageTako;
	public GameObject _go_bsar;
	private GameObject _go_sh;
	private GameObject _go_dm;
	private GameObject _go_tm;
	private GameObject _go_lm;
	private GameObject _go_am;
	private ScoreHolder _sh;
	private DataManager _dm;
	private Pearls _pearls;
	private TimeManager _tm;
	private LifeManager _lm;
	private FrontFader _ff; 
	private ButtonSpWildCard _bswc_retry;
	private ImageTako _imageTako;
	private AdManager _am;
	private ButtonSpAdReward _bsar;
	private int _playEnableCount;
	/// <summary>
	/// Cleared by the first retry press; after that, further presses are ignored and Update stops
	/// polling the timer.
	/// </summary>
	private bool _permitTransition = true;



	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus == true) {
			Debug.Log ("ResultScene =====applicationWillResignActive or onPause=====") ;
		}
		else {
			Debug.Log ("ResultScene =====applicationDidBecomeActive or onResume=====") ;
			// Time may have passed while paused, so on resume the long-absence reset is checked
			// again and the remaining-play label is redrawn.
			checkIsManyManyTimes ();
			_labelRemain.text = ":" + _playEnableCount.ToString ().PadLeft (2, '0');
		}	
	}



	// --8< --8< --8< --8< --8< --8< --8<

	private void PushedBswcRetry_fromBswcRetry () {
		// Runs the retry only once: it spends one play and stamps the watched date. If this used
		// the last play, it also stamps the hold date that TimeManager.check measures the wait
		// from, then fades to MainScene.
		if (_permitTransition == true) {
			_permitTransition = false;
			_lm.downPlayEnableCount_setSave ();
			_playEnableCount = _lm.get_play_enable_count ();
			_tm.setSave_watched_date_now ();
			if (_lm.get_play_enable_count () == 0) {
				_tm.setSave_hold_date_now ();
			}
			_labelRemain.text = ":" + _playEnableCount.ToString ().PadLeft (2, '0');
			_ff.closeForNextScene ("MainScene");
		}
	}



	private void PreparedSuccess_fromBsar () {
	}

	private void StartPlaying_fromBsar() {
		// Mutes this object's AudioSource while the reward ad plays; the finish, fail and close
		// callbacks set it back to 0.659.
		AudioSource rcAudioSource = this.gameObject.GetComponent<AudioSource>();
		rcAudioSource.volume = 0f;
	}



	private void FinishPlaying_fromBsar () {
		// A finished ad and a failed ad give the same result: power-up mode 1 is set and saved
		// through _dm, and the tako image is tinted magenta.
		_dm.set_mode_powerUp (1);
		_dm.save ();
		_imageTako.setColor (new Color (1f, 0f, 1f));
		AudioSource rcAudioSource = this.gameObject.GetComponent<AudioSource>();
		rcAudioSource.volume = 0.659f;
	}

	private void FailedPlaying_fromBsar () {
		_dm.set_mode_powerUp (1);
		_dm.save ();
		_imageTako.setColor (new Color (1f, 0f, 1f));
		AudioSource rcAudioSource = this.gameObject.GetComponent<AudioSource>();
		rcAudioSource.volume = 0.659f;
	}

	private void ClosedPlaying_fromBsar() {
		AudioSource rcAudioSource = this.gameObject.GetComponent<AudioSource>();
		rcAudioSource.volume = 0.659f;
	}



	void OnDestroy () {
		// Banners 0 and 1 are hidden only if an AdManager was found in Start.
		if (_go_am != null && _am != null) {
			_am.hide_bannerAd (0, 0);
			_am.hide_bannerAd (1, 0);
		}
		Debug.Log ("-------ResultScene end-------");
	}



	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Debug.Log ("-------ResultScene start-------");


		_ff = _go_ff.GetComponent<FrontFader>();
		_bswc_retry = _go_bswc_retry.GetComponent<ButtonSpWildCard> ();
		_bsar = _go_bsar.GetComponent<ButtonSpAdReward> ();
		_imageTako = _go_ImageTako.GetComponent<ImageTako> ();
		// PreparedSuccess_fromBsar is wired like the others but has an empty body.
		delegater_bswc m1 = new delegater_bswc(this.PushedBswcRetry_fromBswcRetry);
		_bswc_retry.DelegateBSWC_Method_pushed = m1; 
		delegater_bsar m2 = new delegater_bsar(this.PreparedSuccess_fromBsar);
		_bsar.DelegateBSAR_Method_prepareSuccess = m2;
		delegater_bsar rr1 = new delegater_bsar(this.StartPlaying_fromBsar);
		_bsar.DelegateBSAR_Method_startPlaying = rr1; 
		delegater_bsar rr2 = new delegater_bsar(this.FinishPlaying_fromBsar);
		_bsar.DelegateBSAR_Method_finishPlaying = rr2; 
		delegater_bsar rr3 = new delegater_bsar(this.FailedPlaying_fromBsar);
		_bsar.DelegateBSAR_Method_failedPlaying = rr3; 
		delegater_bsar rr4 = new delegater_bsar(this.ClosedPlaying_fromBsar);
		_bsar.DelegateBSAR_Method_closedPlaying = rr4; 


		int tmpScore = 0;
		int tmpStage = 0;
		int tmpPearlNum = 0;

		//-------

		_go_sh = GameObject.Find ("ScoreHolder");
		// Without a ScoreHolder, score, stage and pearl number stay 0. The holder is destroyed
		// after reading so that the next run has to create a fresh one.
		if (_go_sh != null) {
			_sh = _go_sh.GetComponent<ScoreHolder> ();

			tmpScore = _sh.getScore ();
			tmpStage = _sh.getStage ();
			tmpPearlNum = _sh.getPearlNum ();

			Destroy (_go_sh);
		} 
		else {
			Debug.Log ("_go_sh : null");
		}


		_scoreLabel.text = tmpScore.ToString ().PadLeft(8, '0');
		_stageLabel.text = "stage: " + tmpStage.ToString ().PadLeft(2, '0');


		//--------
		// 時刻を文字化
		System.DateTime dt = System.DateTime.Now;
		string yearStr   = dt.Year.ToString();
		string monthStr  = dt.Month.ToString();
		string dayStr    = dt.Day.ToString();
		// Zero-pads the fields into a four-digit year, two-digit month and two-digit day joined by
		// dots; this is the date stored next to a ranked score.
		string dateCodeStr = yearStr.PadLeft(4, '0')  + "." + monthStr.PadLeft(2, '0') + "." + dayStr.PadLeft(2, '0');
		Debug.Log (dateCodeStr);

		//--------

		_go_dm = GameObject.Find ("DataManager");
		_dm = _go_dm.GetComponent<DataManager> ();


		int score1stNew = _dm.get_score_1st ();
		int score2ndNew = _dm.get_score_2nd ();
		int score3rdNew = _dm.get_score_3rd ();
		string date1stNew = _dm.get_date_1st ();  
		string date2ndNew = _dm.get_date_2nd (); 
		string date3rdNew = _dm.get_date_3rd (); 

		string pearlsOld = _dm.get_pearls ();

		// Inserts the new score into the top three by shifting lower entries down, with their
		// dates moving alongside. Example: stored 500, 300, 100 and a new 400 gives 500, 400, 300.
		// Comparisons are strict, so a score equal to an entry does not place. A placing score
		// makes its own label and the matching rank label blink.
		if (tmpScore > score1stNew) {
			score3rdNew = score2ndNew;
			score2ndNew = score1stNew;
			score1stNew = tmpScore;

			date3rdNew = date2ndNew;
			date2ndNew = date1stNew;
			date1stNew = dateCodeStr;

			blinkText (_scoreLabel);
			blinkText (_score1Label);

		} else if (tmpScore > score2ndNew) {
			score3rdNew = score2ndNew;
			score2ndNew = tmpScore;

			date3rdNew = date2ndNew;
			date2ndNew = dateCodeStr;

			blinkText (_scoreLabel);
			blinkText (_score2Label);

		} else if (tmpScore > score3rdNew) {
			score3rdNew = tmpScore;

			date3rdNew = dateCodeStr;

			blinkText (_scoreLabel);
			blinkText (_score3Label);
		}


		Debug.Log ("oldbin: " + pearlsOld);
		// The stored pearl string is read at indices 1 to 16, so it needs at least 17 characters.
		// The rebuilt string has '-' at both ends and the slot equal to tmpPearlNum forced to "1".
		// Example: tmpPearlNum 3 sets the third slot; 0 or any value outside 1 to 16 copies the
		// old slots unchanged.
		string pearlsNew = "-";

		for (int i = 1; i <= 16; i++) {
			string num = pearlsOld.Substring (i, 1);
			if (tmpPearlNum == i) {
				num = "1";
			}
			pearlsNew += num;
		}

		pearlsNew += "-";
		Debug.Log ("newbin:" + pearlsNew);


		// When all 16 slots are "1", perfect mode is set through _dm and the tako image is tinted
		// yellow; the flag is saved together with the scores below.
		int tmpFlagCount = 0;
		for (int i = 1; i <= 16; i++) {
			string bin = pearlsNew.Substring (i, 1);
			if (bin == "1") {
				tmpFlagCount++;
			}
		}
		Debug.Log ("count found pearl:" + tmpFlagCount);
		if (tmpFlagCount == 16) {
			Debug.Log ("pearl perfect");
			_dm.set_mode_pefect (1);
			_imageTako.setColor (new Color (1f, 1f, 0f));
		}




		// All ranked values and the pearl string are set before the single _dm.save call.
		_dm.set_score_1st (score1stNew);
		_dm.set_score_2nd (score2ndNew);
		_dm.set_score_3rd (score3rdNew);
		_dm.set_date_1st (date1stNew);  
		_dm.set_date_2nd (date2ndNew);  
		_dm.set_date_3rd (date3rdNew);  
		_dm.set_pearls (pearlsNew);  

		_dm.save ();



		_score1Label.text = score1stNew.ToString().PadLeft(8, '0');
		_score2Label.text = score2ndNew.ToString().PadLeft(8, '0');
		_score3Label.text = score3rdNew.ToString().PadLeft(8, '0');

		_date1Label.text = date1stNew;
		_date2Label.text = date2ndNew;
		_date3Label.text = date3rdNew;


		_pearls = _go_pearls.GetComponent<Pearls> ();
		_pearls.showPearls (pearlsNew);





		//--------
		_go_tm = GameObject.Find ("TimeManager");
		_tm = _go_tm.GetComponent<TimeManager> ();
		_go_lm = GameObject.Find ("LifeManager");
		_lm = _go_lm.GetComponent<LifeManager> ();
		_playEnableCount = _lm.get_play_enable_count ();
		// With no plays left, retry is disabled. For stages past 3, the hold date is moved 20
		// seconds later per stage past 3 (stage 5 gives 40 s), capped at the current time, before
		// check recomputes the remaining wait. With plays left, the timer label is blanked.
		if (_playEnableCount == 0) {
			_bswc_retry.setInteractive (false);
			if (tmpStage > 3) {
				int s = 20 * (tmpStage - 3);
				_tm.addRemainSec (s);
				_tm.check ();
			}
		} else {
			_bswc_retry.setInteractive (true);
			_labelTime.text = " ";
		}
		// Runs after _playEnableCount is read, so a long enough absence since the watched date
		// restores the default count before the label is drawn.
		checkIsManyManyTimes ();
		_labelRemain.text = ":" + _playEnableCount.ToString ().PadLeft (2, '0');


		//--------

		_go_am = GameObject.Find ("AdManager");
		if (_go_am != null) {
			_am = _go_am.GetComponent<AdManager> ();
			_am.hide_bannerAd (0, 0);
			_am.show_bannerAd (1, 0);
		}
			
		//------
		GameObject gameObject_info = GameObject.Find ("ButtonSpInfo");
		ButtonSpWildCard bswc_info = gameObject_info.GetComponent<ButtonSpWildCard> ();
		// Places the info button half a unit in from the top-right corner of the main camera's
		// view.
		Vector2 locVec = Camera.main.ViewportToWorldPoint (new Vector2 (1f, 1f));
		Vector2 adjustVec = locVec + new Vector2 (-0.5f, -0.5f);
		bswc_info.relocate (adjustVec);

	}


	/// <summary>
	/// Acts only while plays remain. If TimeManager reports that the long-absence limit has passed
	/// since the watched date, the play count is reset to its default and read back.
	/// </summary>
	private void checkIsManyManyTimes () {
		if (_playEnableCount != 0) {
			if (_tm.isManyManyTimes () == true) {
				_lm.defaultPlayEnableCount_setSave ();
				_playEnableCount = _lm.get_play_enable_count ();
			}
		}
	}

	/// <summary>
	/// Toggles the label's alpha between 1 and 0 every 60 frames and reschedules itself each time,
	/// so the blink runs until the object is gone. An alpha that is neither exactly 0 nor 1 stops
	/// it.
	/// </summary>
	private void blinkText (Text text_) {
		StartCoroutine (DelayMethodFC (60, () => {
			float alpha = text_.color.a;
			if (alpha == 1f) {
				text_.color =  new Color(text_.color.r, text_.color.g, text_.color.b, 0f);
				blinkText(text_);
			} else if (alpha == 0f){
				text_.color = new Color(text_.color.r, text_.color.g, text_.color.b, 1f);
				blinkText(text_);
			}
		}));
	}


	// Update is called once per frame
	void Update () {

		// Once ButtonSpWildCard._PERMIT_PUSH_WC is false, the reward-ad button is disabled again
		// on every frame.
		if (ButtonSpWildCard._PERMIT_PUSH_WC == false) {
			_bsar.setInteractive (false);
		}




		if (_permitTransition == false) {
			return;
		}


		// The countdown is polled only while no plays remain.
		if (_playEnableCount > 0) {
			return;
		}

		if (_tm.getCountDownStarted () == true) {
			_labelTime.text = _tm.getRemainSec_mm () + ":" + _tm.getRemainSec_ss ();;
		}

		// When the wait ends, the default play count is saved and read back, retry is re-enabled
		// and both labels are refreshed. The count is then positive, so later frames return early.
		if (_tm.getRemainSec () == 0) {
			_lm.defaultPlayEnableCount_setSave ();
			_playEnableCount = _lm.get_play_enable_count ();

			_bswc_retry.setInteractive (true);
			_labelTime.text = " ";


			_labelRemain.text = ":" + _playEnableCount.ToString ().PadLeft (2, '0');
		}

	}

	/// <summary>
	/// Yields once per frame, delayFrameCount times, then invokes action.
	/// </summary>
	private IEnumerator DelayMethodFC(int delayFrameCount, System.Action action) {
		for(var i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action();
	}


	// =============================================


}
