/*
 * Keeps two timestamps in PlayerPrefs, each as local time in a year.month.day_hour:minute:second
 * layout. The hold date starts a wait of _waitTimeSec, and the watched date is used to detect an
 * absence longer than _manymanyTimeMin minutes. check runs on Start and on resume; it derives the
 * remaining wait from the hold date and starts a frame-based countdown that callers poll through
 * getRemainSec and its mm/ss forms. Stamps are written zero-padded and read back at fixed
 * character offsets, so writer and readers must keep the same layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TimeManager : MonoBehaviour {

	// --------------------------------------------------

	private const string KEY_hold_date = "KEY_HOLD_DATE";
	private const string KEY_watched_date = "KEY_WATCHED_DATE";

	/// <summary>
	/// check subtracts the seconds elapsed since the hold date from this value; for example, 120 s
	/// after the hold date, 180 s remain.
	/// </summary>
	public int _waitTimeSec = 300;		//300 [sec] 5 [min]
	public int _manymanyTimeMin = 66;	// 66 [min]

	/// <summary>
	/// Number of frames between countdown ticks; each tick lowers _remainTimeSec by one.
	/// </summary>
	public int _realUpdateFrameCount = 65;

	/// <summary>
	/// Inspector flag: while true, every check deletes both stored keys before reading, so no wait
	/// applies.
	/// </summary>
	public bool _DELETE_HOLD_DATE = false;

	private int _remainTimeSec;
	private int _diffSec;
	/// <summary>
	/// Set by the first check that finds time remaining and never cleared in this class, so at most
	/// one tick chain is started per instance.
	/// </summary>
	private bool _countDownTriggerd = false;
	/// <summary>
	/// Becomes true after the first tick; ResultController waits for it before showing the
	/// countdown.
	/// </summary>
	private bool _countDownStarted = false;



	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus == true) {
			Debug.Log ("##### time manager =====applicationWillResignActive or onPause=====") ;
		}
		else {
			Debug.Log ("##### time manager =====applicationDidBecomeActive or onResume=====") ;
			check ();
		}	
	}



	public void setSave_hold_date_now () {
		Debug.Log ("##### time manager: set save hold_date");

		string nowStamp = codeDateStringNow ();
		PlayerPrefs.SetString (KEY_hold_date, nowStamp);
		save ();
	}

	public void setSave_watched_date_now () {
		Debug.Log ("##### time manager: set save watched_date");

		string nowStamp = codeDateStringNow ();
		PlayerPrefs.SetString (KEY_watched_date, nowStamp);
		save ();
	}

	private void setSave_hold_date (string code_) {
		Debug.Log ("##### time manager: set save " + code_);
		PlayerPrefs.SetString (KEY_hold_date, code_);
		save ();
	}



	public bool getCountDownStarted () {
		return _countDownStarted;
	}
	/// <summary>
	/// Reads the stored hold date, moves it later by s_ seconds capped at the current time, and
	/// saves it. _remainTimeSec changes only on the next check.
	/// </summary>
	public void addRemainSec (int s_) {
		Debug.Log ("##### time manager: add remainSec:" + s_);
		string holdCode = get_hold_date ();
		string addedCode = calculateAddSec (holdCode, s_);
		setSave_hold_date (addedCode);
	}
	public int getRemainSec() {
		return _remainTimeSec;
	}
	public string getRemainSec_mm () {
		// Example: 125 remaining seconds gives "02" here and "05" from getRemainSec_ss.
		string mm = (_remainTimeSec / 60).ToString ().PadLeft (2, '0');
		return mm;
	}
	public string getRemainSec_ss () {
		string ss = (_remainTimeSec % 60).ToString ().PadLeft (2, '0');
		return ss;
	}



	public bool isManyManyTimes () {
		// True only when the stored watched date has a year after 2000 and more than
		// _manymanyTimeMin*60 seconds have passed since it; with 66 minutes that limit is 3960 s.
		// The default stamp decodes to year 0 and gives false.
		bool flag = false;
		string watchedDateCode = get_watched_date ();
		int checkYear = decodeDateStringSafety_year (watchedDateCode);
		if (checkYear > 2000) {
			int limitSec = _manymanyTimeMin * 60;
			int diffSec = calculateDiffSec (get_watched_date ());
			if (diffSec > limitSec) {
				Debug.Log ("##### time manager: many many time has passed");
				flag = true;
			} else {
				Debug.Log ("##### time manager: many many time has not passed");
			}
		}
		if (checkYear == 0) {
			flag = false;
			Debug.Log ("##### time manager: save has not done watched_date, isManyManyTime: false");
		}
		return flag;
	} 


	private string get_hold_date () {
		// Default used when no hold date is stored; its year decodes to 0, which check treats as
		// no wait.
		string code = PlayerPrefs.GetString (KEY_hold_date, "0000.00.00_00:00:00");
		return code;
	}

	private string get_watched_date() {
		string code = PlayerPrefs.GetString(KEY_watched_date,  "0000.00.00_00:00:00");
		return code;
	}


	public void check () {
		if (_DELETE_HOLD_DATE == true) {
			d_e_l_e_t_e_hold_date ();
		}

		// Only a year above 2000 is used. Then remaining equals _waitTimeSec minus the elapsed
		// seconds, floored at 0. Year 0 forces 0, and any other year leaves the previous value.
		string code = get_hold_date ();
		int checkYear = decodeDateString_year (code);
		if (checkYear > 2000) {
			_diffSec = calculateDiffSec (code);
			_remainTimeSec = calculateRemainSec (_diffSec);
			if (_remainTimeSec > 0) {
				if (_countDownTriggerd == false) {
					_countDownTriggerd = true;
					Debug.Log ("##### time manager: count down ON");
					updateRemainTime ();
				}
			} else {
				_remainTimeSec = 0;
			}
		}
		if (checkYear == 0) {
			_remainTimeSec = 0;
			Debug.Log ("##### time manager: save has not done hold_date, remainSec:" + _remainTimeSec);
		}

	}


	// --------------------------------------------------

	// Use this for initialization
	void Start () {
		check ();
	}

	// --------------------------------------------------

	private int calculateRemainSec (int diffSec_) {
		// Example: a wait of 300 and 420 elapsed seconds gives -120, which is clamped to 0.
		int s = _waitTimeSec - diffSec_;
		if (s < 0) {
			s = 0;
		}
		Debug.Log ("##### time manager remainSec:" + s);
		return s;
	}
	
	private void updateRemainTime () {
		// Each tick waits _realUpdateFrameCount frames, decrements and schedules the next tick,
		// stopping once the value is 0 or below. check may overwrite _remainTimeSec in between,
		// and the chain continues from whatever value is current.
		if (_remainTimeSec <= 0){
			return;
		}
		StartCoroutine (DelayMethodFrameCount (_realUpdateFrameCount, () => {
			_remainTimeSec--;
			updateRemainTime();
			Debug.Log ("##### time manager update remainSec:" + _remainTimeSec);
			_countDownStarted = true;
		}));
	}
	

	private int calculateDiffSec (string code_) {
		System.DateTime prevTime = decodeDateString (code_);
		System.DateTime nowTime = System.DateTime.Now;
		System.TimeSpan dt = nowTime.Subtract (prevTime);	//差分をTimeSpan型に格納する
		// A stamp later than now gives a negative difference, and the cast drops any fraction of a
		// second.
		double diffSec = (double) dt.TotalSeconds;

		Debug.Log ("##### time manager diffSec:" + diffSec);
		return (int) diffSec;
	}

	private string calculateAddSec (string code_, int addSec_) {
		System.DateTime oldTime = decodeDateString (code_);
		System.TimeSpan dt = new System.TimeSpan(0, 0, addSec_);
		System.DateTime newTime = oldTime + dt;
		System.DateTime nowTime = System.DateTime.Now;
		// Capping at now keeps the elapsed time from the hold date at zero or more, so the
		// remaining wait computed from it never exceeds _waitTimeSec.
		if (newTime > nowTime) {
			Debug.Log ("##### time manager: add sec is max, fixed");
			newTime = nowTime;
		}
		string newStamp = codeDateString (newTime);
		return newStamp;
	}
		

	private void save () {
		PlayerPrefs.Save ();
		Debug.Log ("##### time manager: prefs data saved");
	}

	private void d_e_l_e_t_e_hold_date () {
		PlayerPrefs.DeleteKey (KEY_hold_date);
		PlayerPrefs.DeleteKey (KEY_watched_date);
		Debug.Log ("##### time manager: prefs hold_date/watched_date delete");
	}

	private string codeDateStringNow () {
		System.DateTime dt = System.DateTime.Now;
		string yearStr = dt.Year.ToString();
		string monthStr = dt.Month.ToString();
		string dayStr = dt.Day.ToString();
		string hourStr = dt.Hour.ToString();
		string minStr = dt.Minute.ToString();
		string secStr = dt.Second.ToString();
		// Zero padding fixes the offsets the decoders read: year 0–3, month 5–6, day 8–9, hour
		// 11–12, minute 14–15 and second 17–18.
		string codeDateStr = yearStr.PadLeft (4, '0') + "." + monthStr.PadLeft (2, '0') + "." + dayStr.PadLeft (2, '0') + "_" +
			hourStr.PadLeft (2, '0') + ":" + minStr.PadLeft (2, '0') + ":" + secStr.PadLeft (2, '0');
		Debug.Log ("##### time manager stamp:[" + codeDateStr + "]");
		return codeDateStr;
	}

	private string codeDateString (System.DateTime dt_) {
		// Same layout as codeDateStringNow, but built for the given time.
		string yearStr2 = dt_.Year.ToString();
		string monthStr2 = dt_.Month.ToString();
		string dayStr2 = dt_.Day.ToString();
		string hourStr2 = dt_.Hour.ToString();
		string minStr2 = dt_.Minute.ToString();
		string secStr2 = dt_.Second.ToString();
		string codeDateStr2 = yearStr2.PadLeft(4, '0') + "." + monthStr2.PadLeft(2, '0') + "." + dayStr2.PadLeft(2, '0') + "_" +
			hourStr2.PadLeft(2, '0') + ":" + minStr2.PadLeft(2, '0') + ":" + secStr2.PadLeft(2, '0');
		Debug.Log ("##### time manager stamp:[" + codeDateStr2 + "]");
		return codeDateStr2;
	}

	private System.DateTime decodeDateString (string code_) {
		// Uses the digit-wise decoders, so any non-digit character counts as 0 in its position.
		int intYear = decodeDateStringSafety_year (code_);
		int intMonth = decodeDateStringSafety_month (code_);
		int intDay = decodeDateStringSafety_day (code_);
		int intHour = decodeDateStringSafety_hour (code_);
		int intMin = decodeDateStringSafety_minute (code_);
		int intSec = decodeDateStringSafety_second (code_);
		Debug.Log ("##### time manager decode:[" + intYear + "." + intMonth + "." + intDay + "_" + intHour + ":" + intMin + ":" + intSec + "]");
		System.DateTime dt = new System.DateTime (intYear, intMonth, intDay, intHour, intMin, intSec);
		return dt;
	}



	// ----------------


	private int decodeDateString_year (string code_) {
		int intYear;
		// Parses the four year characters in one go; one non-digit makes TryParse fail and leaves
		// the whole year 0.
		string yearStr = code_.Substring (0, 4);
		int.TryParse (yearStr, out intYear);
		return intYear;
	}

	private int decodeDateString_month (string code_) {
		int intMonth;
		string monthStr = code_.Substring (5, 2);
		int.TryParse (monthStr, out intMonth);
		return intMonth;
	}

	private int decodeDateString_day (string code_) {
		int intDay;
		string dayStr = code_.Substring (8, 2);
		int.TryParse (dayStr, out intDay);
		return intDay;
	}

	private int decodeDateString_hour (string code_) {
		int intHour;
		string hourStr = code_.Substring (11, 2);
		int.TryParse (hourStr, out intHour);
		return intHour;
	}

	private int decodeDateString_minute (string code_) {
		int intMin;
		string minStr = code_.Substring (14, 2);
		int.TryParse (minStr, out intMin);
		return intMin;
	}

	private int decodeDateString_second (string code_) {
		int intSec;
		string secStr = code_.Substring (17, 2);
		int.TryParse(secStr, out intSec);
		return intSec;
	}

	// ===========


	private int decodeDateStringSafety_year (string code_) {
		int intYear1;
		// Parses each digit on its own, counts a failed digit as 0 and recombines them; for
		// example, the characters 2, 0, x, 4 give 2004.
		string yearStr1 = code_.Substring (0, 1);
		int.TryParse (yearStr1, out intYear1);

		int intYear2;
		string yearStr2 = code_.Substring (1, 1);
		int.TryParse (yearStr2, out intYear2);
		int intYear3;
		string yearStr3 = code_.Substring (2, 1);
		int.TryParse (yearStr3, out intYear3);
		int intYear4;
		string yearStr4 = code_.Substring (3, 1);
		int.TryParse (yearStr4, out intYear4);

		int intYear = 1000 * intYear1 + 100 * intYear2 + 10 * intYear3 + 1 * intYear4;
		return intYear;
	}

	private int decodeDateStringSafety_month (string code_) {
		int intMonth1;
		string monthStr1 = code_.Substring (5, 1);
		int.TryParse (monthStr1, out intMonth1);
		int intMonth2;
		string monthStr2 = code_.Substring (6, 1);
		int.TryParse (monthStr2, out intMonth2);
		int intMonth = 10 * intMonth1 + 1 * intMonth2;
		return intMonth;
	}

	private int decodeDateStringSafety_day (string code_) {
		int intDay1;
		string dayStr1 = code_.Substring (8, 1);
		int.TryParse (dayStr1, out intDay1);
		int intDay2;
		string dayStr2 = code_.Substring (9, 1);
		int.TryParse (dayStr2, out intDay2);
		int intDay = 10 * intDay1 + 1 * intDay2;
		return intDay;
	}


	private int decodeDateStringSafety_hour (string code_) {
		int intHour1;
		string hourStr1 = code_.Substring (11, 1);
		int.TryParse (hourStr1, out intHour1);
		int intHour2;
		string hourStr2 = code_.Substring (12, 1);
		int.TryParse (hourStr2, out intHour2);
		int intHour = 10 * intHour1 + 1 * intHour2;
		return intHour;
	}

	private int decodeDateStringSafety_minute (string code_) {
		int intMin1;
		string minStr1 = code_.Substring (14, 1);
		int.TryParse (minStr1, out intMin1);
		int intMin2;
		string minStr2 = code_.Substring (15, 1);
		int.TryParse (minStr2, out intMin2);
		int intMin = 10 * intMin1 + 1 * intMin2;
		return intMin;
	}

	private int decodeDateStringSafety_second (string code_) {
		int intSec1;
		string secStr1 = code_.Substring (17, 1);
		int.TryParse (secStr1, out intSec1);
		int intSec2;
		string secStr2 = code_.Substring (18, 1);
		int.TryParse (secStr2, out intSec2);
		int intSec = 10 * intSec1 + 1 * intSec2;
		return intSec;
	}



	private IEnumerator DelayMethodFrameCount(int delayFrameCount, System.Action action) {
		// Yields once per frame, delayFrameCount times, then invokes action.
		for(var i = 0; i < delayFrameCount; i++) {
			yield return null;
		}
		action ();
	}




}
