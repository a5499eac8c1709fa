/*
 * Runs one play session. Start wires up the scene's manager components, applies the power-up or
 * perfect bullet mode read from DataManager, starts the music and, two seconds later, the start
 * message. MessageLabels then calls back appearMeteorStart and permitPlaying, which opens play and
 * starts a self-rescheduling enemy spawner. The hit, break, combo and pearl methods are called
 * from outside this class; they add inspector-set amounts to _score and redraw the zero-padded
 * score label, and _gameover blocks most of them. Update advances the stage when no meteors
 * remain, and after gameover it waits for a touch before loading ResultScene.
 */
using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour {

  /// <summary>
  /// Passed to Player.setDebugMode at the end of Start.
  /// </summary>
  public bool _debugMode_player;

  /// <summary>
  /// Scene objects assigned in the inspector; Start reads the manager component from each of these.
  /// </summary>
  public GameObject _go_ms;
  public GameObject _go_ens;
  public GameObject _go_sc;
  public GameObject _go_bps;
  public GameObject _go_bes;
  public GameObject _go_mls;
  public GameObject _go_pl;
  public GameObject _go_ls;
  public GameObject _go_ff;
  public GameObject _go_sh;
  public GameObject _go_ld;
  /// <summary>
  /// _go_dm and _go_am are found by name in Start instead; AdManager may be absent, and it is then
  /// skipped everywhere.
  /// </summary>
  private GameObject _go_dm;
  public GameObject _go_bss;
  private GameObject _go_am;
  private GameObject _go_mainNode;

  /// <summary>
  /// Current stage, starting at 1. Update increments it after each cleared stage, and it feeds the
  /// LvDesigner lookups and the stage label.
  /// </summary>
  private int _stageLv = 1;

  /// <summary>
  /// Combo thresholds are checked from Max down in comboEnd, so they are expected to ascend: 1st
  /// &lt;= 2nd &lt;= 3rd &lt;= Max.
  /// </summary>
  public int _comboLv_1st;
  public int _comboLv_2nd;
  public int _comboLv_3rd;
  public int _comboLv_Max;

  /// <summary>
  /// Points per event, set in the inspector; Break1 to Break4 are chosen by the meteor size passed
  /// to breakMeteor.
  /// </summary>
  public int _scoreMeteorHit;   // scoreMeteorHit
  public int _scoreMeteorBreak1;   // scoreMeteorBreak1
  public int _scoreMeteorBreak2;   // scoreMeteorBreak2
  public int _scoreMeteorBreak3;   // scoreMeteorBreak3
  public int _scoreMeteorBreak4;   // scoreMeteorBreak4
  public int _scoreCombo1st;
  public int _scoreCombo2nd;
  public int _scoreCombo3rd;
  public int _scoreComboMax;    // scoreComboMax
  public int _scoreEnemyHit;
  public int _scoreLucky;
  public int _scoreStageBonus;  // stageBonus
  public int _scoreFindBonus;    // findBonus

  /// <summary>
  /// Running total. Each change is followed by rewriting _scoreLabel as "score:" plus the value
  /// left-padded with zeros to eight digits, e.g. 1234 shows as score:00001234.
  /// </summary>
  private int _score  = 0;
  public UnityEngine.UI.Text _scoreLabel;
  public UnityEngine.UI.Text _stageNumLabel;

  private Meteors       _ms;
  private Enemies       _ens;
  private SoundController   _sc;
  private BulletPs      _bps;
  private BulletEs      _bes;
  private MessageLabels   _mls;
  private Player        _pl;
  private Lifes         _ls;
  private FrontFader      _ff;
  private ScoreHolder     _sh;
  private LvDesigner      _ld;
  private DataManager     _dm;
  private BackStars     _bss;
  private AdManager       _am;
  /// <summary>
  /// True only while play is live. permitPlaying sets it, a stage clear drops it, and the 2.2 s
  /// pause after a clear sets it again; it gates Update's stage check and enemy spawning.
  /// </summary>
  private bool          _permitPlay     = false;

  //-------コンボetc
  private int           _counterCombo     = 0;


  /// <summary>
  /// _gameover is set once by gameover and is not cleared in this class. _permitTransition becomes
  /// true 180 frames later, and Update needs both before a touch can leave the scene.
  /// </summary>
  private bool  _gameover     = false;
  private bool  _permitTransition   = false;


  /// <summary>
  /// Enemy cap from the latest LvDesigner lookup, shared with spawnEnemyThroughSensor; it stays
  /// zero until enemySpawner first runs, so sensor spawns do nothing before that.
  /// </summary>
  private int   _capacityEnemyStay  = 0;

  //----- Use this for initialization
  void Start () {
    // Targeting 60 fps gives the frame-count delays a rough time meaning: DelayMethodFps(180) is
    // about three seconds.
    Application.targetFrameRate = 60;
    Debug.Log("-------MainScene start-------");

    //-------小道具
    iTween.Init(GameObject.Find("MainNode"));

    //-------Meteors(隕石管理者)
    _ms = _go_ms.GetComponent<Meteors>();
    // Managers that have a kickStart get it right after lookup; MessageLabels' kickStart in turn
    // finds this MainController by name.
    _ms.kickStart();
    //-------Enemies(敵管理者)
    _ens = _go_ens.GetComponent<Enemies>();
    _ens.kickStart();
    //-------SoundController
    _sc = _go_sc.GetComponent<SoundController>();
    _sc.kickStart();
    //-------BulletPs(玉管理者)
    _bps = _go_bps.GetComponent<BulletPs>();
    _bps.kickStart();
    //-------BulletEs(敵玉管理者)
    _bes = _go_bes.GetComponent<BulletEs>();
    _bes.kickStart();
    //-------MessageLabels(メッセージ管理者)
    _mls = _go_mls.GetComponent<MessageLabels>();
    _mls.kickStart();
    //-------Lifes(ライフ管理者)
    _ls = _go_ls.GetComponent<Lifes>();
    _ls.kickStart();
    //-------Player(主人公)
    _pl = _go_pl.GetComponent<Player>();
    //-------FrontFaderIO(画面暗転)
    _ff = _go_ff.GetComponent<FrontFader>();
    //-------ScoreHolder
    _sh = _go_sh.GetComponent<ScoreHolder>();
    //-------LvDesigner(難易度管理者)
    _ld = _go_ld.GetComponent<LvDesigner>();
    //-------DataManager
    _go_dm = GameObject.Find("DataManager");
    _dm = _go_dm.GetComponent<DataManager>();
    //-------BackStars(背景の星管理)
    _bss = _go_bss.GetComponent<BackStars>();
    _bss.kickStart();

    _go_mainNode = GameObject.Find("MainNode");


    //----- SCORE
    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

    string stageStr = _stageLv.ToString();
    // Stage label uses two-digit padding, e.g. stage 3 shows as stage:03.
    _stageNumLabel.text = "stage:" + stageStr.PadLeft(2, '0');


    //-----ライフ管理開始
    int pLifeC = _pl.getLifeCount();
    // The Lifes display is seeded from the player's current life count.
    _ls.setPlayerLifeCount(pLifeC);


    /////////パワーアップ
    int powerUpFlag = _dm.get_mode_powerUp();
    int perfectFlag = _dm.get_mode_perfect();
    // Power-up wins if both flags are 1, and perfect mode adds bouncing bullets. Only the power-up
    // flag is reset and saved afterwards, so power-up applies to one play while the perfect flag
    // is left as stored.
    if (powerUpFlag == 1) {
      Debug.Log("--mode power up--");
      _bps.setSpeed(0.4f);
      _bps.setLifeTime(40);
      _pl.setColor(new Color(1.0f, 0.0f, 1.0f), new Color(1.0f, 0.0f, 1.0f));
    }
    else if (perfectFlag == 1) {
      Debug.Log("--mode perfect--");
      _bps.setSpeed(0.2f);
      _bps.setLifeTime(90);
      _bps.setBoundFlag(true);
      _pl.setColor(new Color(1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 0.0f));
    }
    _dm.set_mode_powerUp(0);
    _dm.save(); //最後に使用したら戻す



    //-----BGMスタート
    _sc.bgmMain();

    //-------スタートメッセージ
    StartCoroutine( DelayMethodSecond( 2.0f, () => {
      // Two seconds after Start the intro animation begins; MessageLabels drives the rest of the
      // start sequence and calls appearMeteorStart and permitPlaying from it.
      showStartMessage();
    }));


    _go_am = GameObject.Find("AdManager");
    // When found, the banner is hidden here, shown on gameover and hidden again in OnDestroy.
    if (_go_am != null) {
      _am = _go_am.GetComponent<AdManager>();
      _am.hide_bannerAd(0, 180);
    }


    _pl.setDebugMode(_debugMode_player);
  }
  void OnDestroy () {
    if(_go_am != null && _am != null) {
      _am.hide_bannerAd(0,0);
    }

    Debug.Log("-------MainScene end-------");
  }

  //-------スタートメッセージ
  void showStartMessage () {
    _mls.runStartMessage();
  }
  //-------隕石出発
  public void appearMeteorStart() {
    // LvDesigner returns the meteor count in x and the size in y for this stage and life count;
    // the floats are truncated to ints.
    Vector2 getCountSize = _ld.get_count_size(_stageLv, _pl.getLifeCount());
    int count = (int)getCountSize.x;
    int size = (int)getCountSize.y;
    _ms.addMeteor(count, size, _stageLv);
  }
  //-------隕石移動・主人公操作
  public void permitPlaying () {
    // Called when the start message finishes; it starts the spawner loop, which then keeps itself
    // running for the rest of the scene.
    permitMoveMeteors(true);
    setPlayerInputPermit(true);
    _permitPlay = true;

    //+++++ゲームスピード
    enemySpawner();
  }

  //-------敵出現
  private void enemySpawner () {
    // x is the enemy cap, y to z the range of enemy types, and w the delay in frames before the
    // next attempt. Random.Range with int arguments excludes the upper bound, hence type1+1: y=1
    // and z=3 pick 1, 2 or 3.
    Vector4 c_type_toType = _ld.get_capa_typeTotype(_stageLv);
    int makeEnemyCapacity   = (int)c_type_toType.x;
    _capacityEnemyStay      = (int)c_type_toType.x;
    int type                = (int)c_type_toType.y;
    int type1               = (int)c_type_toType.z;
    int randomValue = Random.Range(type, type1+1);

    ////
    int spawnInterval  = (int)c_type_toType.w;
    // At most one enemy is added per call, only under the cap and while play is live; values
    // outside 1 to 4 spawn nothing.
    if(_ens.getEnemyCount() < makeEnemyCapacity && _permitPlay) {
      if(randomValue == 1) {
        _ens.addEnemyA();
      }
      if(randomValue == 2) {
        _ens.addEnemyB();
      }
      if(randomValue == 3) {
        _ens.addEnemyC();
      }
      if(randomValue == 4) {
        _ens.addEnemyD();
      }
    }
    // While play is paused the loop keeps polling every 30 frames instead of stopping, so spawning
    // resumes by itself when _permitPlay returns.
    if(_permitPlay == false) {
      spawnInterval = 30;
    }

    StartCoroutine( DelayMethodFps( spawnInterval, () => {
      enemySpawner();
    }));
  }

  //-------敵出現-センサーコントロール
  public void spawnEnemyThroughSensor () {
    // Spawns a type-A enemy at the player's position, limited by the cap stored by the last
    // enemySpawner run.
    if(_ens.getEnemyCount() < _capacityEnemyStay) {
      _ens.addEnemyA(_pl.getLocation()); //プレイヤー設定
    }
  }

  //-------隕石移動
  private void permitMoveMeteors(bool flag_) {
    _ms.setMeteorPermitMoveFlag(true);
  }
  //-------主人公操作
  private void setPlayerInputPermit (bool flag_) {
    _pl.setInputPermit(flag_);
  }
  //-------主人公 ダメージ
  public void damagePlayer () {
    // Only animates the Lifes display; the player's own count is not changed here, and nothing
    // happens once it is zero.
    if (_pl.getLifeCount() > 0) {
      _ls.countDown(_pl.getLifeCount());
    }
  }
  public void lifeBonus () {
    // Caps lives at 4. The display animation starts from the current count before Player
    // increments it.
    if (_pl.getLifeCount() < 4) {
      _ls.countUp(_pl.getLifeCount());  //アニメ開始
      _pl.lifeCountUp();
    }
  }

  //-------真珠ゲット
  public void getPearl (string namePearl_) {
    // The pearl number is the text after the first five characters of the name. TryParse leaves
    // num at 0 if that text is not an integer, and Substring throws if the name is shorter than
    // five characters.
    string numStr = namePearl_.Substring(5);
    int num;
    int.TryParse(numStr, out num);
    UnityEngine.Debug.Log("got pearl num:" + num);
    _sh.setPearlNum(num);

    // Unlike the hit, break and combo methods, the pearl and lucky bonuses are not blocked by
    // _gameover.
    _score += _scoreFindBonus;
    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

    _mls.runMessage(10);  //「発見」
  }

  //-------敵被弾(Enemy.csより通知)
  public void hitEnemy () {
    if(_gameover) {
      return;
    }

    _score += _scoreEnemyHit;
    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

    _mls.runMessage(5); //「NICE」
  }

  public int getStageLv () {
    return _stageLv;
  }

  public void hitEnemyLucky () {
    _score += _scoreLucky;
    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

    _mls.runMessage(16); //「LUCKY」
  }

  //-------隕石被弾(Meteor.csより通知)
  public void hitMeteor () {
    if(_gameover) {
      return;
    }

    _score += _scoreMeteorHit;
    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');
  }
  //-------隕石砕き(Meteor.csより通知)
  public void breakMeteor (int size_) {
    if(_gameover) {
      return;
    }

    // Sizes other than 1 to 4 add nothing but still redraw the label.
    if (size_ == 1) {
      _score += _scoreMeteorBreak1;
    }
    if (size_ == 2) {
      _score += _scoreMeteorBreak2;
    }
    if (size_ == 3) {
      _score += _scoreMeteorBreak3;
    }
    if (size_ == 4) {
      _score += _scoreMeteorBreak4;
    }

    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');
  }


  //-------合体数終了
  public void comboEnd () {
    if(_gameover) {
      return;
    }

    // Any combo that reached the first level stops the running runMessage02 progress display
    // before the final message plays.
    if (_counterCombo >= _comboLv_1st) {
      _mls.stopMessage02(); //message02 重複停止
    }

    // Only the highest level reached pays. With levels 3, 5, 8 and 12, a count of 9 gives
    // _scoreCombo3rd and message 8, and a count of 2 gives nothing; the counter is reset either
    // way.
    if (_counterCombo >= _comboLv_Max) {
      _mls.runMessage(9); //「コンボ-Max」
      _score += _scoreComboMax;
    }
    else if (_counterCombo >= _comboLv_3rd) {
      _mls.runMessage(8); //「コンボ-Ⅲ」
      _score += _scoreCombo3rd;
    }
    else if (_counterCombo >= _comboLv_2nd) {
      _mls.runMessage(7); //「コンボ-Ⅱ」
      _score += _scoreCombo2nd;
    }
    else if (_counterCombo >= _comboLv_1st) {
      _mls.runMessage(6); //「コンボ-Ⅰ」
      _score += _scoreCombo1st;
    }

    string scoreStr = _score.ToString();
    _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

    _counterCombo = 0;  // コンボカウンタ リセット
  }
  //-------合体数加算
  public void comboCountUp () {
    if(_gameover) {
      return;
    }

    // The checks use ==, so each message fires once as the count passes a level. With a first
    // level of 3, only the third increment shows message 11, and counts between levels show
    // nothing new.
    _counterCombo++;

    if (_counterCombo == _comboLv_Max) {
      _mls.runMessage02(14); //「コンボ-Max」
    }
    else if (_counterCombo == _comboLv_3rd) {
      _mls.runMessage02(13); //「コンボ-Ⅲ」
    }
    else if (_counterCombo == _comboLv_2nd) {
      _mls.runMessage02(12); //「コンボ-Ⅱ」
    }
    else if (_counterCombo == _comboLv_1st) {
      _mls.runMessage02(11); //「コンボ-Ⅰ」
    }
  }

  //-------game over
  public void gameover () {
    // Stores the final score and stage in ScoreHolder before the fader closes; touch-to-continue
    // is unlocked 180 frames later.
    _gameover = true;
    _sh.setScore(_score);  // DataManagerにscore登録
    _sh.setStage(_stageLv);  // DataManagerにstage登録

    _ff.close(0.66f);

    _mls.runMessage04_gameover();
    _sc.setBgmMainVolume(0.6f);

    StartCoroutine( DelayMethodFps( 180, () => {
      _permitTransition = true;
    }));

    if(_go_am != null && _am != null) {
      _am.show_bannerAd(0, 60);
    }
  }

  void Update () {
    ////////「タッチ押下」でシーン移動
    if (_gameover && _permitTransition) {
      // A touch must begin above world y -10 to count.
      TouchState touchState = TouchManager.GetTouchState();
      Vector2 worldLocation = TouchManager.GetTouchWorldLocation(Camera.main);
      if (touchState == TouchState.Began && worldLocation.y > -10f) {
        _mls.runMessage04_hide();
        _ff.closeForNextScene("ResultScene");
      }
    }

    if(_permitPlay == false) {
      return;
    }

    //-------隕石をすべて砕いたか
    if (_ms.getMeteorsCount() == 0) {
      _permitPlay = false;

      //-------隕石・主人公操作 禁止
      setPlayerInputPermit(false);
      //-------主人公を下に戻す
      _pl.setStateMoveCenter();
      //-------主人公 無敵ON
      _pl.setInvincible(true);
      // With no lives left the stage is not advanced and play stays stopped, with the player
      // centered and invincible.
      if (_pl.getLifeCount() < 1) {
        return;
      }
      //-------命ボーナス
      lifeBonus();
      //-------ステージボーナス
      _mls.runMessage(15); //「ステージボーナス」
      _stageLv++;
      _score += _scoreStageBonus;
      string scoreStr = _score.ToString();
      _scoreLabel.text = "score:" + scoreStr.PadLeft(8, '0');

      //-------ステージ数表記
      string stageStr = _stageLv.ToString();
      _stageNumLabel.text = "stage:" + stageStr.PadLeft(2, '0');

      // The next stage's meteors are added now, using the new stage number and the life count
      // after the bonus, before the wait below.
      Vector2 getCountSize = _ld.get_count_size(_stageLv, _pl.getLifeCount());
      int count = (int)getCountSize.x;
      int size  = (int)getCountSize.y;

      //-------次ステージの隕石をあらかじめ複製
      _ms.addMeteor(count, size, _stageLv);

      //-------背景の星 切り替え
      _bss.setColor(_stageLv);

      //-------背景カメラ移動
      _go_mainNode.transform.position = new Vector3(0f,0f,0f);
      iTween.MoveTo(_go_mainNode, iTween.Hash( "x",0,"y",0,"time",1));

      //-------少し待機
      StartCoroutine( DelayMethodSecond( 2.2f, () => {
        //-------隕石 移動を自動に
        permitMoveMeteors(true);
        //-------主人公 無敵OFF
        _pl.setInvincible(false);
        // setInvincible(false) ends the pause invincibility; Player's invincible(150) call then
        // applies once controls return.
        _pl.setStateDefault();
        setPlayerInputPermit(true);
        //-------主人公 無敵ON
        _pl.invincible(150);
        _permitPlay = true;
      }));
    }

  }

  /// <summary>
  /// Runs action after waitTime seconds of scaled game time.
  /// </summary>
  private IEnumerator DelayMethodSecond (float waitTime, System.Action action) {
    yield return new WaitForSeconds (waitTime);
    action();
  }
  /// <summary>
  /// Runs action after delayFrameCount frames; with zero or less it runs at once inside
  /// StartCoroutine.
  /// </summary>
  private IEnumerator DelayMethodFps(int delayFrameCount, System.Action action)  {
    for(int i = 0; i < delayFrameCount; ++i) {
      yield return null; //待ち
    }
    action();
  }
}
