/*
 * Drives a tappable reward-ad button made of three scene objects found by name: a body, a message
 * and a status indicator. Start gives each one a SpriteRenderer, places it relative to this
 * object, and hooks five AdManager callbacks; each callback recolors the indicator and then
 * forwards to a delegate assigned through the public properties. Each frame, Update polls
 * TouchManager. A tap inside the body's bounds locks the button, runs the chosen body animation
 * and, after _delayFC frames, asks AdManager to play the reward movie. While the button stays
 * interactive the message loops its own animation; once it is locked and idle, the body is drawn
 * at half alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSpAdReward : MonoBehaviour
{
    // color design
    public Sprite _buttonBodyImage;
    public Sprite _messageImage;
    public Sprite _indicatorImage;
    /// <summary>
    /// Filled by GameObject.Find in Start, which returns null when no active object has the name;
    /// Start then throws on the first position assignment.
    /// </summary>
    private GameObject _go_bsr_body;
    private GameObject _go_bsr_message;
    private GameObject _go_bsr_indicator;
    private SpriteRenderer _sr_bsr_body;
    private SpriteRenderer _sr_bsr_message;
    private SpriteRenderer _sr_bsr_indicator;
    /// <summary>
    /// World position of this object when Start runs; the three child objects are placed at offsets
    /// from it and do not follow it afterwards.
    /// </summary>
    private Vector2 _locationParent;
    // message location
    public Vector2 _messageDeltaLoc = new Vector2 (0.0f, -0.7f);
    /// <summary>
    /// Offset from the parent position. With the parent at (1, 2), the indicator goes to (1.5, 2.5)
    /// and, with the default message offset (0, -0.7), the message goes to (1, 1.3).
    /// </summary>
    public Vector2 _indicatorDeltaLoc = new Vector2 (0.5f, 0.5f);
    // drawing method
    public string _sortingLayerName = "Default";
    /// <summary>
    /// Base sorting order. The body draws at +1, the message at +2 and the indicator at +3, so the
    /// default 50 gives 51, 52 and 53 and the indicator is drawn on top.
    /// </summary>
    public int _orderInLayer = 50;
    public bool _interactive = true;    // true: tap-interactive, false: non-interactive
    /// <summary>
    /// When false, Start deactivates the indicator object, so the ad-state colors are not seen.
    /// </summary>
    public bool _debug = true;
    // delayed method
    public int _delayFC;
    // sound method
    public bool _sound;
    public AudioClip _soundEffect;
    /// <summary>
    /// Applied only if _sound is true, because only then does Start create the AudioSource.
    /// </summary>
    public float _soundVolume = 0.4f;
    private AudioSource _audioSource;
    // Animation for body sprites
    public int _styleAnim_bsr_body;  // 0:rotation, 1:scale, 2:vertical move
    /// <summary>
    /// Same codes as the body style: 0 pulses alpha, 1 pulses scale, 2 bobs vertically; any other
    /// value leaves the message unchanged.
    /// </summary>
    public int _styleAnim_bsr_message;
    
    /// <summary>
    /// Set by a tap and cleared by animationButton when its one-shot cycle ends.
    /// </summary>
    private bool _animation_bsr_body;
    private float _rotation_bsr_body;
    /// <summary>
    /// Degrees per frame, so a full turn takes 36 frames.
    /// </summary>
    private float _rotVelocity_bsr_body = 10.0f;
    private int _scalePhase_bsr_body;
    private float _scaleSpeed_bsr_body = 0.05f;
    private int _locPhase_bsr_body;
    private Vector2 _initLoc_bsr_body;
    private Vector2 _location_bsr_body;
    private float _velocityY_bsr_body = 0.1f;
    private Vector2 _velocity_bsr_body;
    // Animation for message sprites
    private bool _animation_bsr_message = true;
    /// <summary>
    /// Starts at 0, so in alpha style the first frame clamps it up to 0.5.
    /// </summary>
    private float _alpha_bsr_message;
    private int _alphaPhase_bsr_message;
    private float _alphaSpeed_bsr_message = 0.07f;
    private int _scalePhase_bsr_message;
    private float _scaleSpeed_bsr_message = 0.01f;
    private Vector2 _initLoc_bsr_message;
    private Vector2 _location_bsr_message;
    private float _velocityY_bsr_message = 0.01f;
    private int _locPhase_bsr_message;
    private Vector2 _velocity_bsr_message;
    // used my method
    private GameObject _go_am;
    /// <summary>
    /// Null when the scene has no AdManager object; a press then only logs.
    /// </summary>
    private AdManager _am;
    // delegate
    private delegater_bsar delegateBSAR_Method_prepareSuccess;
    private delegater_bsar delegateBSAR_Method_startPlaying;
    private delegater_bsar delegateBSAR_Method_finishPlaying;
    private delegater_bsar delegateBSAR_Method_failedPlaying;
    private delegater_bsar delegateBSAR_Method_closedPlaying;
    public delegater_bsar DelegateBSAR_Method_prepareSuccess {get{return delegateBSAR_Method_prepareSuccess;}set{delegateBSAR_Method_prepareSuccess = value;}}
    public delegater_bsar DelegateBSAR_Method_startPlaying {get{return delegateBSAR_Method_startPlaying;}set{delegateBSAR_Method_startPlaying = value;}}
    public delegater_bsar DelegateBSAR_Method_finishPlaying {get{return delegateBSAR_Method_finishPlaying;}set{delegateBSAR_Method_finishPlaying = value;}}
    public delegater_bsar DelegateBSAR_Method_failedPlaying {get{return delegateBSAR_Method_failedPlaying;}set{delegateBSAR_Method_failedPlaying = value;}}
    public delegater_bsar DelegateBSAR_Method_closedPlaying {get{return delegateBSAR_Method_closedPlaying;}set{delegateBSAR_Method_closedPlaying = value;}}
    /// <summary>
    /// All five callbacks follow one pattern: set the indicator color (green prepared, blue
    /// started, cyan finished, red failed, yellow closed), then invoke the delegate. None of them
    /// touches _interactive, so a button locked in Start because no movie was ready stays locked
    /// until setInteractive is called.
    /// </summary>
    private void PreparedSuccess_fromAdManager(){
        indicatorColorChange(Color.green);
        delegateBSAR_Method_prepareSuccess();
    }
    
    private void StartPlaying_fromAdManager(){
        indicatorColorChange(Color.blue);
        delegateBSAR_Method_startPlaying();
    }
    
    private void FinishPlaying_fromAdManager(){
        indicatorColorChange(Color.cyan);
        delegateBSAR_Method_finishPlaying();
    }
    
    private void FailedPlaying_fromAdManager(){
        indicatorColorChange(Color.red);
        delegateBSAR_Method_failedPlaying();
    }
    
    private void ClosedPlaying_fromAdManager(){
        indicatorColorChange(Color.yellow);
        delegateBSAR_Method_closedPlaying();
    }
    
    /// <summary>
    /// The renderers must exist before indicatorColorChange runs and before the AdManager branch,
    /// because both recolor the indicator.
    /// </summary>
    private void Start()
    {
        _locationParent = gameObject.transform.position;
        _go_bsr_body = GameObject.Find("ButtonSpReward_body");
        _go_bsr_message = GameObject.Find("ButtonSpReward_message");
        _go_bsr_indicator = GameObject.Find("ButtonSpReward_indicator");
        // All three pieces are given z = 20, whatever z this object has.
        _go_bsr_body.transform.position = new Vector3(_locationParent.x, _locationParent.y, 20.0f);
        _go_bsr_message.transform.position = new Vector3(_locationParent.x + _messageDeltaLoc.x, _locationParent.y + _messageDeltaLoc.y, 20.0f);
        _go_bsr_indicator.transform.position = new Vector3(_locationParent.x + _indicatorDeltaLoc.x, _locationParent.y + _indicatorDeltaLoc.y, 20.0f);
        _sr_bsr_body = _go_bsr_body.AddComponent<SpriteRenderer>();
        _sr_bsr_message = _go_bsr_message.AddComponent<SpriteRenderer>();
        _sr_bsr_indicator = _go_bsr_indicator.AddComponent<SpriteRenderer>();
        _sr_bsr_body.sprite = _buttonBodyImage;
        _sr_bsr_message.sprite = _messageImage;
        _sr_bsr_indicator.sprite = _indicatorImage;
        _sr_bsr_body.sortingLayerName = _sortingLayerName;
        _sr_bsr_message.sortingLayerName = _sortingLayerName;
        _sr_bsr_indicator.sortingLayerName = _sortingLayerName;
        _sr_bsr_body.sortingOrder = _orderInLayer + 1;
        _sr_bsr_message.sortingOrder = _orderInLayer + 2;
        _sr_bsr_indicator.sortingOrder = _orderInLayer + 3;
        // Update only plays the clip under the same flag, so _audioSource is never used while it
        // is null.
        if (_sound) { // audio source
            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.volume = _soundVolume;
        }
        // init _location_bsr_body <- _go_bsr_body.transform.position.x and .y
        _location_bsr_body = _go_bsr_body.transform.position;
        // Euler z lies in [0, 360), so the rotation animation starts from that angle.
        _rotation_bsr_body = _go_bsr_body.transform.rotation.eulerAngles.z;
        // Anchor for the vertical body animation: the body dips below this point and is snapped
        // back onto it.
        _initLoc_bsr_body = _location_bsr_body;
        // init _location_bsr_message <- _go_bsr_message.transform.position.x and .y
        _location_bsr_message = _go_bsr_message.transform.position;
        _initLoc_bsr_message = _location_bsr_message;
        if (!_debug) { // indicator visibility
            _go_bsr_indicator.SetActive(false);
        }
        // The indicator stays half-transparent white until AdManager reports a state or a movie is
        // found to be already prepared.
        indicatorColorChange(new Color(1.0f, 1.0f, 1.0f, 0.5f));
        if (_debug) { // message visibility
            _animation_bsr_message = true;
        }
        // ad manager
        _go_am = GameObject.Find("AdManager");
        if (_go_am != null) {
            _am = _go_am.GetComponent<AdManager>();
            delegater_adManager aPS = PreparedSuccess_fromAdManager;
            _am.DelegateAM_Method_prepareSuccess = aPS;
            delegater_adManager aSP = StartPlaying_fromAdManager;
            _am.DelegateAM_Method_startPlaying = aSP;
            delegater_adManager aFP = FinishPlaying_fromAdManager;
            _am.DelegateAM_Method_finishPlaying = aFP;
            delegater_adManager aFP2 = FailedPlaying_fromAdManager;
            _am.DelegateAM_Method_failedPlaying = aFP2;
            delegater_adManager aCP = ClosedPlaying_fromAdManager;
            _am.DelegateAM_Method_closedPlaying = aCP;
            // If a movie is already prepared, the indicator turns opaque white. If not, the button
            // is locked and the message is stopped, so Update draws the body at alpha 0.5.
            if (_am.isPreparedMovieReward()) {
                indicatorColorChange(new Color(1.0f, 1.0f, 1.0f, 1.0f));
            }
            if (!_am.isPreparedMovieReward()) {
                _interactive = false;
                _animation_bsr_message = false;
            }
        }
    }
    
    /// <summary>
    /// The only member in this class that can turn interactivity back on after a press or after
    /// Start has locked the button.
    /// </summary>
    public void setInteractive(bool flag_) {
        _interactive = flag_;
    }
    
    /// <summary>
    /// Runs from the coroutine after the press delay; without an AdManager it only logs.
    /// </summary>
    private void dispose(){
        Debug.Log("buttonSpAdReward pushed");
        if (_am != null) {  // requesting ad-playing
            _am.playMovieReward();
        }
    }
    
    private void Update()
    {
        // Input is read only while interactive. The press clears _interactive at once, so touches
        // during the delay frames cannot fire a second request.
        if (_interactive == true) {
            TouchState touchState = TouchManager.GetTouchState();
            Vector2 touchLoc = TouchManager.GetTouchWorldLocation(Camera.main);
            if (touchState == TouchState.Began) {
                if (containsPoint(_sr_bsr_body, touchLoc)) {
                    _interactive = false;
                    _animation_bsr_body = true;
                    _animation_bsr_message = false;
                    if (_sound){
                        _audioSource.PlayOneShot(_soundEffect);
                    }
                    // With _delayFC at 0 or below, the coroutine has no yield and dispose runs at
                    // once, inside this Update.
                    StartCoroutine(DelayMethodFC(_delayFC, () =>
                    {
                        dispose();
                    }));
                }
            }
        }
        if (_animation_bsr_body == true){
            animationButton(_styleAnim_bsr_body);
        }
        // The body is dimmed only when it is both locked and not animating. After a press it stays
        // opaque through the animation and drops to 0.5 from the frame the cycle ends.
        if(_animation_bsr_body == false && _interactive == false){
            _sr_bsr_body.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }else{
            _sr_bsr_body.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        if (_animation_bsr_message == true){
            animationMessage(_styleAnim_bsr_message);
        }
        // Stops the message whenever the button is locked, including a lock set through
        // setInteractive(false).
        if (_interactive == false){
            _animation_bsr_message = false;
        }
    }
    
    private void indicatorColorChange(Color color_) {
        _sr_bsr_indicator.color = color_;
    }
    
    /// <summary>
    /// Advances one step per frame. At the end of a cycle it clears _animation_bsr_body and resets
    /// its phase, so a later press replays the cycle from the start.
    /// </summary>
    private void animationButton(int type_)
    {
        // From z = 0 the body turns -10 degrees per frame and reaches -360 after 36 frames. Adding
        // 360 then brings the stored angle back to 0 for the next press.
        if (type_ == 0) {   // rotation
            if (_rotation_bsr_body > -360.0f) {
                _rotation_bsr_body -= _rotVelocity_bsr_body;
                _go_bsr_body.transform.rotation = Quaternion.Euler(0, 0, _rotation_bsr_body);
            }
            if (_rotation_bsr_body <= -360.0f) {
                _animation_bsr_body = false;
                _rotation_bsr_body += 360.0f;
            }
        }
        // From scale 1, shrinking by 0.05 per frame falls below 0.7 after about seven frames and
        // switches to growing. Passing 1.0 snaps the scale to 1 and sets phase 2, which ends the
        // cycle on the following frame.
        if (type_ == 1) {  // scale
            if (_scalePhase_bsr_body == 0) {
                _go_bsr_body.transform.localScale -= new Vector3(_scaleSpeed_bsr_body, _scaleSpeed_bsr_body, 0.0f);
            }
            if (_scalePhase_bsr_body == 1) {
                _go_bsr_body.transform.localScale += new Vector3(_scaleSpeed_bsr_body, _scaleSpeed_bsr_body, 0.0f);
            }
            if (_scalePhase_bsr_body == 2) {
                _animation_bsr_body = false;
                _scalePhase_bsr_body = 0;
            }
            if (_go_bsr_body.transform.localScale.x < 0.7f) {
                _scalePhase_bsr_body = 1;
            }
            if (_go_bsr_body.transform.localScale.x > 1.0f) {
                _go_bsr_body.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _scalePhase_bsr_body = 2;
            }
        }
        // Position is reread each frame. The body moves 0.1 down per frame until it is more than
        // 0.2 below the anchor (about three frames), then moves up until it passes the anchor and
        // is snapped onto it.
        if (type_ == 2) {   // vertical location move
            _location_bsr_body = _go_bsr_body.transform.position;
            if (_locPhase_bsr_body == 0) {
                _velocity_bsr_body = new Vector2(0.0f, -_velocityY_bsr_body);
            }
            if (_locPhase_bsr_body == 1) {
                _velocity_bsr_body = new Vector2(0.0f, _velocityY_bsr_body);
            }
            if (_locPhase_bsr_body == 2) {
                _animation_bsr_body = false;
                _locPhase_bsr_body = 0;
            }
            _location_bsr_body += _velocity_bsr_body;
            // The velocity is used once and rebuilt from the phase on the next frame, so on the
            // phase-2 frame the body does not move.
            _velocity_bsr_body *= 0.0f;
            if (_location_bsr_body.y < _initLoc_bsr_body.y - 2.0f/10.0f) {
                _locPhase_bsr_body = 1;
            }
            if (_location_bsr_body.y > _initLoc_bsr_body.y) {
                _location_bsr_body = _initLoc_bsr_body;
                _locPhase_bsr_body = 2;
            }
            _go_bsr_body.transform.position = _location_bsr_body;
        }
    }
    
    /// <summary>
    /// Unlike animationButton, each style here loops with no end phase; it stops only when Update
    /// clears _animation_bsr_message.
    /// </summary>
    private void animationMessage(int type_)
    {
        // Alpha swings between 0.5 and 1 at 0.07 per frame. Rising from 0.5 it passes 1 after 8
        // frames (1.06), is clamped to 1 and starts falling.
        if (type_ == 0) {   // alpha
            if (_alphaPhase_bsr_message == 0) {
                _alpha_bsr_message -= _alphaSpeed_bsr_message;
            }
            if (_alphaPhase_bsr_message == 1) {
                _alpha_bsr_message += _alphaSpeed_bsr_message;
            }
            if (_alpha_bsr_message > 1.0f) {
                _alpha_bsr_message = 1.0f;
                _alphaPhase_bsr_message = 0;
            }
            if (_alpha_bsr_message < 0.5f) {
                _alpha_bsr_message = 0.5f;
                _alphaPhase_bsr_message = 1;
            }
            _sr_bsr_message.color = new Color(1.0f, 1.0f, 1.0f, _alpha_bsr_message);
        }
        // Scale swings between 0.8 and 1.1 at 0.01 per frame, about 30 frames each way, and is
        // clamped at each end.
        if (type_ == 1) {  // scale
            if (_scalePhase_bsr_message == 0) {
                _go_bsr_message.transform.localScale -= new Vector3(_scaleSpeed_bsr_message, _scaleSpeed_bsr_message, 0.0f);
            }
            if (_scalePhase_bsr_message == 1) {
                _go_bsr_message.transform.localScale += new Vector3(_scaleSpeed_bsr_message, _scaleSpeed_bsr_message, 0.0f);
            }
            if (_go_bsr_message.transform.localScale.x < 0.8f) {
                _go_bsr_message.transform.localScale = new Vector3(0.8f, 0.8f, 0.0f);
                _scalePhase_bsr_message = 1;
            }
            if (_go_bsr_message.transform.localScale.x > 1.1f) {
                _go_bsr_message.transform.localScale = new Vector3(1.1f, 1.1f, 0.0f);
                _scalePhase_bsr_message = 0;
            }
        }
        // Position is kept in the field rather than reread from the transform. The message drifts
        // 0.01 per frame over a 0.2 range, about 20 frames each way, and at the top it only
        // reverses direction without snapping.
        if (type_ == 2) {   // vertical location move
            if (_locPhase_bsr_message == 0) {
                _velocity_bsr_message = new Vector2(0.0f, -_velocityY_bsr_message);
            }
            if (_locPhase_bsr_message == 1) {
                _velocity_bsr_message = new Vector2(0.0f, _velocityY_bsr_message);
            }
            _location_bsr_message += _velocity_bsr_message;
            _velocity_bsr_message *= 0.0f;
            if (_location_bsr_message.y < _initLoc_bsr_message.y - 2.0f/10.0f) {
                _locPhase_bsr_message = 1;
            }
            if (_location_bsr_message.y > _initLoc_bsr_message.y) {
                _locPhase_bsr_message = 0;
            }
            _go_bsr_message.transform.position = _location_bsr_message;
        }
    }
    
    /// <summary>
    /// Axis-aligned test against the renderer's world bounds with strict inequalities. For center
    /// (0, 0) and size (2, 1), a touch must have x in (-1, 1) and y in (-0.5, 0.5); a point on an
    /// edge misses.
    /// </summary>
    private bool containsPoint(SpriteRenderer sr_, Vector2 touchLoc_)
    { // check if screen is tapped
        Vector2 tRU = new Vector2(sr_.bounds.center.x + sr_.bounds.size.x/2, sr_.bounds.center.y + sr_.bounds.size.y/2);  // top/right
        Vector2 bLL = new Vector2(sr_.bounds.center.x - sr_.bounds.size.x/2, sr_.bounds.center.y - sr_.bounds.size.y/2);  // bottom/left
        if (touchLoc_.x > bLL.x && touchLoc_.x < tRU.x && touchLoc_.y > bLL.y && touchLoc_.y < tRU.y) {
            return true;
        }else{
            return false;
        }
    }
    
    /// <summary>
    /// Waits a number of rendered frames rather than seconds, so the real delay depends on the
    /// frame rate.
    /// </summary>
    private IEnumerator DelayMethodFC(int delayFrameCount, Action action)
    {
        for(int i=0; i<delayFrameCount; i++) {
            yield return null;
        }
        action();
    }
}
