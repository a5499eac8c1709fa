/*
 * Blinks a background star by setting the Animator's blinkFlag once in each cycle of
 * _intervalBlink*60 frames, at a random frame chosen in init. init must run before Update.
 */
using UnityEngine;


public class StarBack : MonoBehaviour {

	// --------------------------------------------------

	private int _intervalBlink;		//[sec]
	private Vector2 _location;
	private Animator _animator;
	private int _timingBlink;
	private int _counter;
	private SpriteRenderer _sr;


	// Use this for initialization
	void Start () {
	}


	// =============================================
	// =============================================
	/*
	 * this method replaces "kickStart" used in "Spawner"
	 */
	public void init (int intervalBlink_, Vector2 location_) {
		_intervalBlink = intervalBlink_;
		_location = location_;
		_animator = GetComponent<Animator> ();
		// The blink frame is drawn once, from 1 up to interval*60 - 1, so every cycle blinks at
		// the same point.
		_timingBlink = Random.Range (1, _intervalBlink * 60);
		this.transform.position = _location;
		_sr = this.gameObject.GetComponent<SpriteRenderer> ();
	}


	public void setColor (Color color_) {
		_sr.color = color_;
	}


	void Update () {
		_counter++;

		if (_counter == _timingBlink) {
			_animator.SetBool ("blinkFlag", true);
		}

		if (_counter > _intervalBlink * 60) {
			_counter = 0;
			_animator.SetBool ("blinkFlag", false);
		}

	}


}
