/*
 * Drives the sprite text messages with iTween tweens and coroutine delays. runStartMessage plays a
 * timed chain: the first label grows and fades, the life and ready labels fade in, meteors are
 * requested from MainController, and the break label appears, calling MainController.permitPlaying
 * 0.41 s later. runMessage flashes one bonus label with a sound. runMessage02 keeps a single
 * combo-progress label blinking through _go_LS_agent until stopMessage02, and the game-over pair
 * blinks through alternating completion callbacks. kickStart must run first, since it resolves
 * Lifes, SoundController and MainController.
 */
using UnityEngine;
using System.Collections;

public class MessageLabels : MonoBehaviour {

	//---------- Start Message 01
	public GameObject _go_LS01_you;
	/// <summary>
	/// Start-sequence labels. The first, third and fourth are destroyed at the end of it, while the
	/// life label stays for the runMessage03 calls.
	/// </summary>
	public GameObject _go_LS02_life;
	public GameObject _go_LS03_ready;
  public GameObject _go_LS04_break;

	//---------- Run Message 01
	public GameObject _go_LS05_nice;
	public GameObject _go_LS06_combo1st;
	public GameObject _go_LS07_combo2nd;
	public GameObject _go_LS08_combo3rd;
	public GameObject _go_LS09_comboMax;
	public GameObject _go_LS10_find;
  public GameObject _go_LS15_stage;
	public GameObject _go_LS16_lucky;

	//---------- Run Message 02
	public GameObject _go_LS11;
	/// <summary>
	/// Combo-progress labels chosen by runMessage02 codes 11 to 14; only one is meant to show at a
	/// time, through _go_LS_agent.
	/// </summary>
	public GameObject _go_LS12;
	public GameObject _go_LS13;
	public GameObject _go_LS14;
	/// <summary>
	/// The label currently blinking for runMessage02; it is null until runMessage02 first runs.
	/// </summary>
	private GameObject _go_LS_agent;

	//---------- Run Message 04
	public GameObject _go_LS17_drawn;
	public GameObject _go_LS18_over;

  //-------Lifes
  public GameObject _go_ls;  // (インスペクタから Lifes をアサイン
  private Lifes     _ls;



 	//-------サウンド
 	private GameObject _go_sc;
  private SoundController _sc;

 	//-------メイン
 	private GameObject _go_mainController;
  private MainController _mainController;


 	/*
 	*	kickStart
 	*/
 	public void kickStart () {
    // Lookups by object name: the scene needs objects named SoundController and MainController.
    _ls = _go_ls.GetComponent<Lifes>();


    _go_sc = GameObject.Find("SoundController");
    _sc = _go_sc.GetComponent<SoundController>();

    _go_mainController = GameObject.Find("MainController");
    _mainController = _go_mainController.GetComponent<MainController>();


    // Each label is initialised for iTween before any tween is started on it.
    iTween.Init(_go_LS01_you);
    iTween.Init(_go_LS02_life);
    iTween.Init(_go_LS03_ready);
    iTween.Init(_go_LS04_break);

    iTween.Init(_go_LS05_nice);
    iTween.Init(_go_LS06_combo1st);
    iTween.Init(_go_LS07_combo2nd);
    iTween.Init(_go_LS08_combo3rd);
    iTween.Init(_go_LS09_comboMax);
    iTween.Init(_go_LS10_find);

    iTween.Init(_go_LS11);
    iTween.Init(_go_LS12);
    iTween.Init(_go_LS13);
    iTween.Init(_go_LS14);
    iTween.Init(_go_LS15_stage);
    iTween.Init(_go_LS16_lucky);

    iTween.Init(_go_LS17_drawn);
    iTween.Init(_go_LS18_over);
    // The game-over labels start invisible.
    initMessage04();

 		// The first start label is made fully opaque so ls01_anim01 has something to fade out.
 		setAlpha(_go_LS01_you, 1f);
 	}

 	/*
 	*	スタートメッセージ
 	*/
 	public void runStartMessage () {
 		//////////// ls01 実行
    ls01_anim01(); //YOUスタート
 	}
 	void ls01_anim01 () {
    // Grow and fade run together over 0.4 s; the next labels start at 0.3 s, overlapping the end.
    iTween.ScaleTo(_go_LS01_you, iTween.Hash(
      "x", 1.3f, "y", 1.3f,
      "time", 0.4f));
    iTween.FadeTo(_go_LS01_you, iTween.Hash(
      "alpha", 0,
      "time", 0.4f));


    //	もう一階層↓ 少し待機->実行
    StartCoroutine( DelayMethodSecond( 0.3f, () => {
      //YOU->LIFE 実行(並列
      ls02_anim01();
      //YOU->READY 実行(並列
      ls03_anim01();
    }));
  }
  /// <summary>
  /// Fades the life label in over 0.3 s. After 0.1 s it pops the label and starts the Lifes
  /// animation, and two frames in it asks MainController to add the first meteors, so meteors
  /// appear while the intro is still running.
  /// </summary>
  void ls02_anim01 () {
    setAlpha(_go_LS02_life, 1f);
    iTween.FadeFrom(_go_LS02_life, iTween.Hash(
      "alpha", 0f
    ));
    iTween.FadeTo(_go_LS02_life, iTween.Hash(
      "alpha", 1f,
      "time", 0.3f
    ));

    //	もう一階層↓ 少し待機->実行
    StartCoroutine( DelayMethodSecond( 0.1f, () => {
      ls02_anim02();
      _ls.startAnimation();
    }));


    //////////// (隕石 スポーン開始
    StartCoroutine( DelayMethodFps( 2, () => {
      //隕石 スポーンリクエスト
      _mainController.appearMeteorStart();
    }));
  }

  void ls02_anim02 () {
    GameObject go = _go_LS02_life;
    iTween.ScaleFrom(go, iTween.Hash(
      "x", 1.5f,
      "y", 1.5f
    ));
    iTween.ScaleTo(go, iTween.Hash(
      "x", 1f,
      "y", 1f,
      "time", 0.3f
    ));

    //	もう一階層↓
    StartCoroutine( DelayMethodSecond( 1.4f, () => {
      //LIFE・READY 消去(並列
      ls02_anim03();
      // The life and ready labels fade out together and the Lifes display hides, 1.4 s after the
      // life pop; the life label's fade then leads into the break label.
      ls03_anim03();
      _ls.hide();
    }));
  }
  void ls02_anim03 () {
    GameObject go = _go_LS02_life;
    iTween.FadeFrom(go, iTween.Hash(
      "alpha", 1f
    ));
    iTween.FadeTo(go, iTween.Hash(
      "alpha", 0f,
      "time", 0.3f
    ));

    //	もう一階層↓
    StartCoroutine( DelayMethodSecond( 0.3f, () => {
      //LIFE->BREAK 実行
      ls04_anim01();
    }));
  }
  /// <summary>
  /// Runs in parallel with ls02_anim01 on the same timing, without its Lifes or meteor side
  /// effects.
  /// </summary>
  void ls03_anim01 () {
    setAlpha(_go_LS03_ready, 1f);
    iTween.FadeFrom(_go_LS03_ready, iTween.Hash(
      "alpha", 0f
    ));
    iTween.FadeTo(_go_LS03_ready, iTween.Hash(
      "alpha", 1f,
      "time", 0.3f
    ));


    StartCoroutine( DelayMethodSecond( 0.1f, () => {
      ls03_anim02();
    }));
  }
  void ls03_anim02 () {
    GameObject go = _go_LS03_ready;
    iTween.ScaleFrom(go, iTween.Hash(
      "x", 1.5f,
      "y", 1.5f
    ));
    iTween.ScaleTo(go, iTween.Hash(
      "x", 1f,
      "y", 1f,
      "time", 0.3f
    ));
  }
  void ls03_anim03 () {
    GameObject go = _go_LS03_ready;
    iTween.FadeFrom(go, iTween.Hash(
      "alpha", 1f
    ));
    iTween.FadeTo(go, iTween.Hash(
      "alpha", 0f,
      "time", 0.3f
    ));
  }
  /// <summary>
  /// The break label pops in over 0.4 s. At 0.41 s it starts growing out and MainController opens
  /// play, so controls unlock as the label begins to vanish.
  /// </summary>
  void ls04_anim01 () {
    setAlpha(_go_LS04_break, 1f);
    GameObject go = _go_LS04_break;
    iTween.ScaleFrom(go, iTween.Hash(
      "x", 1.5f,
      "y", 1.5f
    ));
    iTween.ScaleTo(go, iTween.Hash(
      "x", 1f,
      "y", 1f,
      "time", 0.4f
    ));
    iTween.FadeFrom(go, iTween.Hash(
      "alpha", 0f
    ));
    iTween.FadeTo(go, iTween.Hash(
      "alpha", 1f,
      "time", 0.4f
    ));

    //	もう一階層↓ 少し待機->実行
    StartCoroutine( DelayMethodSecond( 0.41f, () => {
      ls04_anim02();
      //隕石移動・主人公操作 解禁
      _mainController.permitPlaying();
    }));
  }
  void ls04_anim02 () {
    GameObject go = _go_LS04_break;
    iTween.ScaleTo(go, iTween.Hash(
      "x", 1.5f,
      "y", 1.5f,
      "time", 0.8f
    ));
    iTween.FadeTo(go, iTween.Hash(
      "alpha", 0,
      "time", 0.8f
    ));

    //	もう一階層↓ 少し待機->実行
    StartCoroutine( DelayMethodSecond( 0.9f, () => {
      //GameObject 消す
      destroyStartMessage();
    }));
  }

  /// <summary>
  /// The life label is kept because runMessage03_lifeShow and runMessage03_lifeHide reuse it.
  /// </summary>
  void destroyStartMessage () {
    Destroy(_go_LS01_you);
    Destroy(_go_LS03_ready);
    Destroy(_go_LS04_break);
  }




	/*
	*	ランメッセージ
	*/
	public void runMessage (int n_) {

		//-------LS05_NICE
		if (n_ == 5) {
			// Codes 5 to 10 also play a sound, with 8 to 10 using a different one than 5 to 7.
			// Codes 15 and 16 are silent, and any other code does nothing.
			lsAgent_anim01(_go_LS05_nice);
			_sc.effectBonus01(); //効果音
		}
		//-------LS06_combo1st
		if (n_ == 6) {
			lsAgent_anim01(_go_LS06_combo1st);
      _sc.effectBonus01(); //効果音
		}
		//-------LS07_combo2nd
		if (n_ == 7) {
			lsAgent_anim01(_go_LS07_combo2nd);
      _sc.effectBonus01(); //効果音
		}
		//-------LS08_combo3rd
		if (n_ == 8) {
			lsAgent_anim01(_go_LS08_combo3rd);
			_sc.effectBonus02(); //効果音
		}
		//-------LS09_comboMax
		if (n_ == 9) {
			lsAgent_anim01(_go_LS09_comboMax);
			_sc.effectBonus02(); //効果音
		}
		//-------LS10_find
		if (n_ == 10) {
			lsAgent_anim01(_go_LS10_find);
			_sc.effectBonus02(); //効果音
		}

    //-------LS15_stage
    if (n_ == 15) {
      lsAgent_anim01(_go_LS15_stage);
    }
    //-------LS16_lucky
    if (n_ == 16) {
      lsAgent_anim01(_go_LS16_lucky);
    }
	}



	/// <summary>
	/// Shared flash for runMessage labels: it makes the label visible, shrinks it from 1.8 to 1.3
	/// in 0.15 s, then blinks it for 1.4 s and grows it out while fading.
	/// </summary>
	private void lsAgent_anim01 (GameObject go_) {
    setAlpha(go_, 1f);

    iTween.ColorFrom(go_, iTween.Hash(
  		"alpha", 1f
    ));
    iTween.ScaleFrom(go_, iTween.Hash(
  		"x", 1.8f,
  		"y", 1.8f
  		));
    iTween.ScaleTo(go_, iTween.Hash(
  		"x", 1.3f,
  		"y", 1.3f,
  		"time", 0.15f, "delay", 0.001f
  		));

    // 0.151 s starts the blink just after the 0.15 s shrink ends.
    StartCoroutine( DelayMethodSecond( 0.151f, () => {
      lsAgent_anim02(go_);
    }));
	}
	private void lsAgent_anim02 (GameObject go_) {

    // A very short pingpong alpha tween makes the label blink rapidly; it loops until
    // lsAgent_anim03 stops all tweens on the object.
    iTween.ColorTo(go_, iTween.Hash(
      "alpha", 0,
      "time", 0.01f, "looptype", "pingpong"
      ));

    StartCoroutine( DelayMethodSecond( 1.4f, () => {
      lsAgent_anim03(go_);
    }));
	}
	void valueChange (float value_) {

	}

	private void lsAgent_anim03 (GameObject go_) {
    // Stopping first removes the looping blink, so it does not keep changing alpha during the
    // fade-out.
    iTween.Stop(go_);

    iTween.ScaleFrom(go_, iTween.Hash(
  		"x", 1.3f,
  		"y", 1.3f
  		));
    iTween.ScaleTo(go_, iTween.Hash(
      "x", 1.8f,
      "y", 1.8f,
      "time", 0.3f, "delay", 0.01f
    ));

    iTween.FadeFrom(go_, iTween.Hash(
      "alpha", 1f
    ));
    iTween.FadeTo(go_, iTween.Hash(
      "alpha", 0f,
      "time", 0.3f, "delay", 0.01f
      ));
	}


	/*
	*	ランメッセージ02
	*/
	public void runMessage02 (int n_) {
		//-------LS11
		if (n_ == 11) {
			// Code 11 switches to the first label without stopping the previous one, while 12 to
			// 14 clear all four first. Any other code keeps the previous label and restarts its
			// blink.
			_go_LS_agent = _go_LS11;
		}
		//-------LS12
		if (n_ == 12) {
			stopMessage02();
			_go_LS_agent = _go_LS12;
		}
	    //-------LS13
		if (n_ == 13) {
			stopMessage02();
			_go_LS_agent = _go_LS13;
		}
		//-------LS14
		if (n_ == 14) {
			stopMessage02();
			_go_LS_agent = _go_LS14;
		}
		lsAgent02_anim01();
	}
	public void stopMessage02 () {
		// Stops only the current label's tweens, but hides all four.
		iTween.Stop(_go_LS_agent);

    setAlpha(_go_LS11, 0f);
    setAlpha(_go_LS12, 0f);
    setAlpha(_go_LS13, 0f);
    setAlpha(_go_LS14, 0f);
	}

	private void lsAgent02_anim01 () {
  	GameObject go_ = _go_LS_agent;

    setAlpha(go_, 1f);

    // A near-zero tween serves as a short timer; on completion it calls lsAgent02_anim02 by name
    // on this object, which starts the endless blink.
    iTween.ColorTo(go_, iTween.Hash(
  		"delay", 0.001f,
  		"alpha", 1f,
  		"time", 0.001f,
  		"oncompletetarget", this.gameObject, "oncomplete", "lsAgent02_anim02"
    ));
	}
	private void lsAgent02_anim02 () {
  	GameObject go_ = _go_LS_agent;
    iTween.ColorTo(go_, iTween.Hash(
      "alpha", 0,
      "time", 0.01f, "looptype", "pingpong"
      ));
	}


  //-------LS02_life
  public void runMessage03_lifeShow (bool playSound_) {
  	  GameObject go = _go_LS02_life;
      iTween.FadeTo(go, iTween.Hash(
        "alpha", 1f,
        "time", 0.1f
      ));

    if(playSound_) {
      _sc.effectBonus02(); //効果音
    }
  }
  public void runMessage03_lifeHide (float delay_) {
  	  GameObject go = _go_LS02_life;
      // delay_ lets the caller schedule the hide, in seconds.
      iTween.FadeTo(go, iTween.Hash(
        "delay", delay_,
        "alpha", 0f,
        "time", 0.3f
      ));
  }

  //-------LS17_drawn LS18_over
  void initMessage04 () {
    setAlpha(_go_LS17_drawn, 0f);
    setAlpha(_go_LS18_over, 0f);

    iTween.ColorTo(_go_LS17_drawn, iTween.Hash(
      "alpha", 0,
      "time", 0.001f
      ));
    iTween.ColorTo(_go_LS18_over, iTween.Hash(
      "alpha", 0,
      "time", 0.001f
      ));
  }

  public void runMessage04_gameover () {
    setAlpha(_go_LS17_drawn, 1f);

    // The first line fades in after a 1 s delay; the second starts blinking 120 frames later.
    iTween.ColorTo(_go_LS17_drawn, iTween.Hash(
      "delay", 1f,
      "alpha", 1f,
      "time", 0.4f
    ));

    StartCoroutine( DelayMethodFps( 120, () => {
      ls18_anim01();
    }));
  }
  public void runMessage04_hide () {
    setAlpha(_go_LS17_drawn, 0f);
    setAlpha(_go_LS18_over, 0f);
  }
	private void ls18_anim01 () {
    setAlpha(_go_LS18_over, 1f);

    // ls18_anim01 and ls18_anim02 call each other on completion, toggling the label about once a
    // second with no end; runMessage04_hide only resets alpha.
    iTween.ColorTo(_go_LS18_over, iTween.Hash(
      "delay", 1f,
      "alpha", 1f,
      "time", 0.001f,
      "oncompletetarget", this.gameObject, "oncomplete", "ls18_anim02"
    ));
	}
	private void ls18_anim02 () {
    iTween.ColorTo(_go_LS18_over, iTween.Hash(
      "delay", 1f,
      "alpha", 0f,
      "time", 0.001f,
      "oncompletetarget", this.gameObject, "oncomplete", "ls18_anim01"
    ));
	}

	/// <summary>
	/// Sets the whole color, so any tint is replaced by white; the object needs a SpriteRenderer.
	/// </summary>
	private void setAlpha (GameObject go_, float a_) {
    SpriteRenderer spriteRenderer = go_.GetComponent<SpriteRenderer>();
    spriteRenderer.color = new Color(1f, 1f, 1f, a_);
	}


  //ある時間待機する(秒
  private IEnumerator DelayMethodSecond (float waitTime, System.Action action) {
    // Waits in scaled seconds.
    yield return new WaitForSeconds (waitTime);
    action();
  }
  //FPSベース待機
  private IEnumerator DelayMethodFps(int delayFrameCount, System.Action action)  {
    // One frame per iteration; the action runs after the last one.
    for(int i = 0; i < delayFrameCount; ++i) {
      yield return null; //待ち
    }
    //一定フレーム経過したあと・・・
    action();
  }
}
