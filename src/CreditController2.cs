using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the credits with two banner ads, then after _drnShowing seconds fades back to the title
/// scene.
/// </summary>
public class CreditController2 : MonoBehaviour
{
    public float _drnShowing;
    public GameObject _frontFader;
    public GameObject _indicators;
    // used by method
    private GameObject _go_am;
    private AdManager _am;
    
    // Use this for initialization
    private void Start()
    {
        Application.targetFrameRate = 60;
        Debug.Log("CreditScene start");
        FrontFader ff = _frontFader.GetComponent<FrontFader>();
        // Starting at full alpha hides the scene until startShowing lets the fader open.
        ff.setAlpha(1.0f);  // bright to visiable at first
        
        // banner ads
        _go_am = GameObject.Find("AdManager");
        // Requires an AdManager object in the scene; its absence throws here.
        _am = _go_am.GetComponent<AdManager>();
        _am.visible_bannerAd(0, true, 0);
        _am.show_bannerAd(0, 1);
        _am.hide_bannerAd(0, 2);
        _am.visible_bannerAd(1, true, 0);
        _am.show_bannerAd(1, 1);
        _am.hide_bannerAd(1, 2);
        
        // movie reward
        _am.initMovieReward();
    }
    
    private void startShowing()
    {
        FrontFader ff = _frontFader.GetComponent<FrontFader>(); 
        ff.awake();
        _indicators.SetActive(false);   // if indicator is not false now, indicators are disappeared from center
        StartCoroutine(DelayMethod(_drnShowing, () =>
        {
            ff.closeForNextScene("TitleScene");
        }));
    }
    
    // Update is called once per frame
    private bool _trigger;
    private void Update()
    {
        // Runs startShowing once, on the first frame after the splash screen has gone.
        if (!Application.isShowingSplashScreen && !_trigger) {   // start after the splash screen
            _trigger = true;
            startShowing();
        }
    }
    
    public IEnumerator DelayMethod(float durationDelay_, Action action)
    {
        yield return new WaitForSeconds(durationDelay_);
        action();
    }
}
