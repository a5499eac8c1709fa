/*
 * Turns this sprite into a scene-change button. A tap inside its renderer's bounds plays an
 * optional sound, starts one of three press animations and, after _delayFC frames, asks the
 * FrontFader on _go_ff to close toward _nextSceneName. The push permission is a static flag shared
 * by every instance: one press blocks all such buttons until some instance runs Start again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonSpTransition : MonoBehaviour
{
    private static bool _PERMIT_PUSH;
    private SpriteRenderer _sr;
    public GameObject _go_ff;
    private FrontFader _ff;
    public int _delayFC;
    /// <summary>
    /// When this is empty, a press only logs an error and no transition starts.
    /// </summary>
    public string _nextSceneName;
    // sound method
    public bool _sound;
    public AudioClip _soundEffect;
    public float _soundVolume = 0.4f;
    private AudioSource _audioSource;
    // animate
    public int _styleAnim;  // 0:rotation, 1:scale, 2:vertical move
    private bool _animation;
    private float _rotation;
    /// <summary>
    /// Added rather than subtracted, so the angle falls by 10 degrees per frame.
    /// </summary>
    private float _rotVelocity = -10.0f;
    private int _scalePhase;
    private float _scaleSpeed = 0.05f;
    private int _locPhase;
    private Vector2 _initLoc;
    private Vector2 _location;
    private float _velocityY = 0.1f;
    private Vector2 _velocity;
    
    // Use this for initialization
    private void Start()
    {
        _sr = gameObject.GetComponent<SpriteRenderer>();
        _ff = _go_ff.GetComponent<FrontFader>();
        if (_sound) { // audio source
            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.volume = _soundVolume;
        }
        _location = gameObject.transform.position;
        _rotation = gameObject.transform.rotation.eulerAngles.z;
        _initLoc = _location;
        _PERMIT_PUSH = true;
    }
    
    private void Update()
    {
        // Clearing the static flag on the first accepted tap also stops any other instance from
        // reacting.
        if (_PERMIT_PUSH) {
            TouchState touchState = TouchManager.GetTouchState();
            Vector2 touchLoc = TouchManager.GetTouchWorldLocation(Camera.main);
            if (touchState == TouchState.Began) {
                if (containsPoint(_sr, touchLoc)) {
                    _PERMIT_PUSH = false;
                    _animation = true;
                    if (_sound){
                        _audioSource.PlayOneShot(_soundEffect);
                    }
                    // With _delayFC at 0 or below, the action runs immediately inside this Update.
                    StartCoroutine(DelayMethodFC(_delayFC, () =>
                    {
                        Debug.Log("buttonSpTra pushed");
                        if (_nextSceneName != "") {
                            _ff.closeForNextScene(_nextSceneName);
                        }else{
                            Debug.Log("buttonSpTra: error transition");
                        }
                    }));
                }
            }
        }
        if (_animation == true){
            animationButton(_styleAnim);
        }
    }
    
    /// <summary>
    /// _animation is never cleared here, so each style holds its final state rather than ending.
    /// Rotation stops changing once it reaches -360, which takes 36 frames from 0. Scale shrinks
    /// below 0.7, grows back and is held at 1 because phase 2 has no step.
    /// </summary>
    private void animationButton(int type_)
    {
        if (type_ == 0) {   // rotation
            if (_rotation > -360.0f) {
                _rotation += _rotVelocity;
                gameObject.transform.rotation = Quaternion.Euler(0, 0, _rotation);
            }
        }
        if (type_ == 1) {  // scale
            if (_scalePhase == 0) {
                gameObject.transform.localScale -= new Vector3(_scaleSpeed, _scaleSpeed, 0.0f);
            }
            if (_scalePhase == 1) {
                gameObject.transform.localScale += new Vector3(_scaleSpeed, _scaleSpeed, 0.0f);
            }
            if (gameObject.transform.localScale.x < 0.7f) {
                _scalePhase = 1;
            }
            if (gameObject.transform.localScale.x > 1.0f) {
                gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _scalePhase = 2;
            }
        }
        if (type_ == 2) {   // vertical location move
            _location = gameObject.transform.position;
            if (_locPhase == 0) {
                _velocity = new Vector2(0.0f, -_velocityY);
            }
            if (_locPhase == 1) {
                _velocity = new Vector2(0.0f, _velocityY);
            }
            // The bounds are checked before the step is applied; back past the start, the button is
            // put there and stops.
            if (_location.y < _initLoc.y - 2.0f/10.0f) {
                _locPhase = 1;
            }
            if (_location.y > _initLoc.y) {
                _location = _initLoc;
                _velocity = Vector2.zero;
                _locPhase = 2;
            }
            _location += _velocity;
            gameObject.transform.position = _location;
        }
    }
    
    /// <summary>
    /// Strict bounds test, so a touch exactly on the sprite's edge is not a hit.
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
    /// Counts rendered frames, not seconds.
    /// </summary>
    private IEnumerator DelayMethodFC(int delayFrameCount, Action action)
    {
        for(int i=0; i<delayFrameCount; i++) {
            yield return null;
        }
        action();
    }
}
