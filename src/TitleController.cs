/*
 * Runs the title screen. Start looks up the TimeManager, LifeManager and optional AdManager by
 * name and caches their components, then either enables the start button or locks it and shows an
 * mm:ss countdown. While the screen is locked, Update refreshes the countdown. When the remaining
 * seconds reach zero, it refills and saves the play count and unlocks the button. Pressing start
 * spends one play, records dates through TimeManager and fades into MainScene.
 */
using UnityEngine;

using UnityEngine.UI;

using System.Collections;  // IEnumeratorを使用するのに必要



public class TitleController : MonoBehaviour {

    public GameObject _go_ff;

    public GameObject _go_sc;

    public GameObject _go_startButton;


    public Text _labelTime;

    private GameObject _go_tm;

    private GameObject _go_lm;

    private GameObject _go_am;



    private FrontFader      _ff;

    private SoundTitleController _sc;

    private Button          _startButton;

    private TimeManager     _tm;

    private LifeManager     _lm;

    private AdManager       _am;

    /// <summary>
    /// Cached copy of the LifeManager play count. Zero means the title is locked and Update runs
    /// the countdown; any positive value makes Update return early. Each refill also refreshes this
    /// copy.
    /// </summary>
    private int _playEnableCount;

    /// <summary>
    /// Cleared on the first start press and never set back, so repeated presses and the countdown
    /// logic in Update stop once a scene change is under way.
    /// </summary>
    private bool _permitTransition = true;



    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus)
        {
            //applicationWillResignActive or onPause
            Debug.Log("TitleScene =====applicationWillResignActive or onPause=====");
        }
        else
        {
            //applicationDidBecomeActive or onResume
            Debug.Log("TitleScene =====applicationDidBecomeActive or onResume=====");
            // On resume, checks again for a long absence so plays can be refilled without
            // restarting the scene.
            checkIsManyManyTimes();
        }

    }


    // Use this for initialization
    void Start () {

        Application.targetFrameRate = 60 ;

        Debug.Log("-------TitleScene start-------");


        _ff  = _go_ff.GetComponent<FrontFader>();

        _sc  = _go_sc.GetComponent<SoundTitleController>();

        _sc.kickStart();

        _startButton = _go_startButton.GetComponent<Button>();


        _go_tm = GameObject.Find("TimeManager");

        _tm    = _go_tm.GetComponent<TimeManager>();


        _go_lm = GameObject.Find("LifeManager");

        _lm    = _go_lm.GetComponent<LifeManager>();

        _playEnableCount = _lm.get_play_enable_count();

        if (_playEnableCount==0)
        {
            _startButton.interactable = false;

            _labelTime.text = _tm.getRemainSec_mm() + ":" + _tm.getRemainSec_ss();
        }
        else
        {
            _startButton.interactable = true;

            _labelTime.text = " ";
        }

        checkIsManyManyTimes();



        _go_am = GameObject.Find("AdManager");
        // AdManager のインスタンスが null の時は、章間広告が無い場合
        if (_go_am != null)
        {
            _am = _go_am.GetComponent<AdManager>();

            // The banner is shown only in the locked state, and OnDestroy hides it again.
            if(_playEnableCount==0){
                _am.show_bannerAd(0, 180);
            }
        }
        
    }



    void OnDestroy() {

        if (_go_am != null && _am != null) {
            _am.hide_bannerAd(0, 0);
        }

        Debug.Log("-------TitleScene end-------");

    }

    /*
    プレイできる回数が 0 でない時、
    ひどく長い時間起動していない場合、
    プレイ回数を補充する。
    */
    private void checkIsManyManyTimes() {

        if(_playEnableCount != 0) {

            if(_tm.isManyManyTimes()) {

                _lm.defaultPlayEnableCount_setSave();

                _playEnableCount = _lm.get_play_enable_count();
            }

        }

    }


    // Update is called once per frame
    void Update () {

        if (!_permitTransition) {
            return;
        }

        if(_playEnableCount>0){
            return;
        }

        _labelTime.text = _tm.getRemainSec_mm() + ":" + _tm.getRemainSec_ss();

        // At zero remaining seconds the count is refilled to the default and saved, so
        // _playEnableCount turns positive and the early return above stops further label updates.
        if (_tm.getRemainSec()==0) {

            _lm.defaultPlayEnableCount_setSave();

            _playEnableCount = _lm.get_play_enable_count();

            _startButton.interactable = true;

            _labelTime.text = " ";
        }
    }



    public void pressedStartButton()  {

        if (_permitTransition) {

            Debug.Log("buttonStart pressed");
            _permitTransition = false;



            // プレイ可能回数を減らす
            _lm.downPlayEnableCount_setSave();

            // 広告を見た日時を書込む
            _tm.setSave_watched_date_now();

            // プレイできない日時を書込む
            if (_lm.get_play_enable_count()==0) {

                _tm.setSave_hold_date_now();

            }


            // Waits 120 frames, about two seconds at the 60 fps target set in Start, before the
            // fader loads MainScene; the selection sound starts right away.
            StartCoroutine( DelayMethodFps(120, () =>
            {
                _ff.closeForNextScene("MainScene");
            }));

            _sc.selected01();
  
        }
        
    }



    private IEnumerator DelayMethodSecond(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);

        action();

    }


    private IEnumerator DelayMethodFps(int delayFrameCount, System.Action action)
    {
        for(int i=0; i<delayFrameCount; i++){
            yield return null;
        }

        action();
    }


}
