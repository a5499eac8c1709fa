/*
 * A general tappable sprite button. A press either goes to the owner through
 * DelegateBSWC_Method_pushed or, when _transition is set, closes the FrontFader toward
 * _nextSceneName. It needs both the static _PERMIT_PUSH_WC, shared by all instances and set true
 * by each Start, and this instance's _interactive. An accepted press clears both, runs one press
 * animation and acts after _delayFC frames. A locked, idle button is drawn at half alpha.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonSpWildCard : MonoBehaviour
{
    /// <summary>
    /// Public and static, so it gates every instance at once and can be reopened from other code.
    /// </summary>
    public static bool _PERMIT_PUSH_WC;
    // used by my methods
    private SpriteRenderer _sr;
    // used by delegation
    private delegater_bswc delegateBSWC_Method_pushed;
    public delegater_bswc DelegateBSWC_Method_pushed {get{return delegateBSWC_Method_pushed;}set{delegateBSWC_Method_pushed = value;}}
    // delayed method
    public int _delayFC;
    // sound method
    public bool _sound;
    public AudioClip _soundEffect;
    public float _soundVolume = 0.4f;
    private AudioSource _audioSource;
    // animate
    public int _styleAnim = 0;  // 0:rotation, 1:scale, 2:vertical move
    private bool _animation;
    private float _rotation;
    private float _rotVelocity = 10.0f;
    private int _scalePhase;
    private float _scaleSpeed = 0.05f;
    private int _locPhase;
    private Vector2 _initLoc;
    private Vector2 _location;
    private float _velocityY = 0.1f;
    private Vector2 _velocity;
    /// <summary>
    /// Per-instance gate; a press clears it, and only setInteractive turns it back on.
    /// </summary>
    public bool _interactive = true;
    // transition
    public bool _transition = false;
    public string _nextSceneName;
    public GameObject _go_ff;
    private FrontFader _ff;
    
    // Use this for initialization
    private void Start()
    {
        _sr = gameObject.GetComponent<SpriteRenderer>();
        // Read unconditionally, so _go_ff must be assigned even when _transition is false.
        _ff = _go_ff.GetComponent<FrontFader>();
        if (_sound) { // audio source
            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.volume = _soundVolume;
        }
        _location = gameObject.transform.position;
        _rotation = gameObject.transform.rotation.eulerAngles.z;
        _initLoc = _location;
        _PERMIT_PUSH_WC = true;
    }
    
    public void setInteractive(bool flag_) {
        _interactive = flag_;
    }
    
    /// <summary>
    /// Moves the button and makes the new spot the anchor for the vertical animation. Because the
    /// anchor changes too, a bob in progress continues around the new place.
    /// </summary>
    public void relocate(Vector2 loc_) {
        gameObject.transform.position = loc_;
        _location = gameObject.transform.position;
        _initLoc = _location;
    }
    
    private void Update()
    {
        // Both gates must be open. A press closes both, so after the static flag is reopened this
        // instance still waits for setInteractive(true).
        if (_PERMIT_PUSH_WC && _interactive) {
            TouchState touchState = TouchManager.GetTouchState();
            Vector2 touchLoc = TouchManager.GetTouchWorldLocation(Camera.main);
            if (touchState == TouchState.Began) {
                if (containsPoint(_sr, touchLoc)) {
                    _PERMIT_PUSH_WC = false;
                    _interactive = false;
                    _animation = true;
                    if (_sound){
                        _audioSource.PlayOneShot(_soundEffect);
                    }
                    // With _delayFC at 0 or below, the action runs inside this Update. Otherwise
                    // it runs that many frames later, even if the object has been relocated
                    // meanwhile.
                    StartCoroutine(DelayMethodFC(_delayFC, () =>
                    {
                        if (_transition == true) {
                            if (_nextSceneName != "") {
                                _ff.closeForNextScene(_nextSceneName);
                            }else{
                                Debug.Log("buttonSpTra: error transition");
                            }
                        }else{
                            Debug.Log("buttonSpWC pushed");
                            delegateBSWC_Method_pushed();    // delegate to upper object
                        }
                    }));
                }
            }
        }
        if (_animation == true) {
            animationButton(_styleAnim);
        }
        // The sprite is dimmed to alpha 0.5 only when it is locked and its animation has finished.
        if (_animation == false && _interactive == false) {
            _sr.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }else{
            _sr.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }
    
    /// <summary>
    /// Each style ends its cycle by clearing _animation and resetting its phase. Rotation: -10
    /// degrees per frame, reaching -360 after 36 frames from 0, then the stored angle is reset to
    /// 0. Scale: shrinks by 0.05 per frame below 0.7, then grows until it is snapped to 1.
    /// </summary>
    private void animationButton(int type_)
    {
        if (type_ == 0) {   // rotation
            if (_rotation > -360.0f) {
                _rotation -= _rotVelocity;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, _rotation);
            }
            if (_rotation <= -360.0f) {
                _animation = false;
                _rotation += 360.0f;
            }
        }
        if (type_ == 1) {  // scale
            if (_scalePhase == 0) {
                gameObject.transform.localScale -= new Vector3(_scaleSpeed, _scaleSpeed, 0.0f);
            }
            if (_scalePhase == 1) {
                gameObject.transform.localScale += new Vector3(_scaleSpeed, _scaleSpeed, 0.0f);
            }
            if (_scalePhase == 2) {
                _animation = false;
                _scalePhase = 0;
            }
            if (gameObject.transform.localScale.x < 0.7f) {
                _scalePhase = 1;
            }
            if (gameObject.transform.localScale.x > 1.0f) {
                gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _scalePhase = 2;
            }
        }
        // Moves 0.1 per frame. The button goes down until it is more than 0.2 below the anchor
        // (about three frames), then up until it passes the anchor and is snapped onto it; phase 2
        // ends the cycle on the next frame.
        if (type_ == 2) {   // vertical location move
            _location = gameObject.transform.position;
            if (_locPhase == 0) {
                _velocity = new Vector2(0.0f, -_velocityY);
            }
            if (_locPhase == 1) {
                _velocity = new Vector2(0.0f, _velocityY);
            }
            if (_locPhase == 2) {
                _animation = false;
                _locPhase = 0;
            }
            _location += _velocity;
            // The velocity is rebuilt from the phase each frame, so on the phase-2 frame no step
            // is applied.
            _velocity *= 0.0f;
            if (_location.y < _initLoc.y - 2.0f/10.0f) {
                _locPhase = 1;
            }
            if (_location.y > _initLoc.y) {
                _location = _initLoc;
                _locPhase = 2;
            }
            gameObject.transform.position = _location;
        }
    }
    
    /// <summary>
    /// Strict inequalities against the world bounds, so a point exactly on an edge does not count
    /// as a hit.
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
    /// Counts frames, so the delay length depends on the frame rate.
    /// </summary>
    private IEnumerator DelayMethodFC(int delayFrameCount, Action action)
    {
        for(int i=0; i<delayFrameCount; i++) {
            yield return null;
        }
        action();
    }
}
