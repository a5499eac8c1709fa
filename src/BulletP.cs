/*
 * Moves one player bullet each frame along its firing angle and tints it by speed or bounce mode.
 * A bouncing bullet reflects off an inset screen border and turns to face its travel. Hits and
 * life expiry set a destroy flag and ask BulletPs to sweep flagged bullets. Expiry also ends the
 * current combo on MainController.
 */
using UnityEngine;

public class BulletP : MonoBehaviour {

	//--------------
	// objects, variables
	//--------------
	GameObject _go_pc;
	ParticlesController _pc;
	GameObject _go_bps;
	BulletPs _bps;
	GameObject _go_mainController;
	MainController _mainController;

	Vector2 _location;
	Vector2 _velocity;
	int _lifeTime;
	bool _destroyFlag = false;
	bool _bound;


	//--------------
	// methods, properties
	//--------------
	public void init(Vector2 locFrom_, float rotation_, float speed_, int lifeTime_, bool bound_){
		_go_pc = GameObject.Find ("ParticlesController");
		_pc = _go_pc.GetComponent<ParticlesController>();
		_go_bps = GameObject.Find ("BulletPs");
		_bps = _go_bps.GetComponent<BulletPs>();

		_go_mainController = GameObject.Find ("MainController");
		_mainController = _go_mainController.GetComponent<MainController>();


		_location = locFrom_;
		_velocity = new Vector2(Mathf.Cos(rotation_ * Mathf.Deg2Rad), Mathf.Sin(rotation_ * Mathf.Deg2Rad));		
		_velocity.Normalize();
		_velocity *= speed_;	//速度倍率
		_lifeTime = lifeTime_;

		transform.position = _location;		//表示位置を変更
		transform.rotation = Quaternion.Euler(0f, 0f, rotation_);	//表示方向を変更
		
		_bound = bound_;
		

		// A fast bullet is tinted magenta. A bouncing bullet's yellow is applied afterwards, so it
		// overrides the magenta.
		if(speed_ > 0.2f){
			SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
			sr.color = new Color(1f, 0f, 1f);
		}
		if(_bound)		//backからのスペシャル
		{
			SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>();
			sr.color = new Color(1f, 1f, 0f);
		}
	}

	public void test(){
		Debug.Log ("BulletP: test");
	}

	void OnTriggerEnter2D(Collider2D collider_){
		bool b = true;
		// Any trigger other than Player sets the flag to true. A Player contact sets it to false,
		// which also clears an earlier flag, before the sweep runs.
		if (collider_.tag == "Meteor") {
			b = true;
			
			_pc.emitParticles(_location, _velocity * (-1.0f));
		} 
		if (collider_.tag == "Player") {
			b = false;			//自船に当たりはあってる
		}
		_destroyFlag = b;
		_bps.deleteBulletP ();
	}

	public bool getDestoryFlag(){
		return _destroyFlag;
	}

	public Vector2 getLocation(){
		return _location;
	}

	public Vector2 getVelocity(){
		return _velocity;
	}

	void Update () {
		checkProperties ();
		_location += _velocity;
		_lifeTime -= 1;
		checkLifeTime ();
		if(_bound){	
			// The bounce uses the current camera view, and lookingDirection then rotates the
			// sprite to match the possibly reflected velocity.
			checkWorldEdgeBounce ();
			lookingDirection (_velocity);
		} 

		display ();
	}
	void lookingDirection(Vector2 dir_){
		float angle = Mathf.Atan2 (dir_.y, dir_.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler (0f, 0f, angle);
	}
	/// <summary>
	/// Wraps instead of bouncing. Once the bullet is more than 0.2 past an edge, it jumps to the
	/// opposite visible edge.
	/// </summary>
	void checkWorldEdge(){
		Vector2 edgeUpper = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(1f, 1f));
		Vector2 edgeLower = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(0f, 0f));
		float bff = 0.2f;
		Vector2 edgeBoundUpper = edgeUpper + new Vector2 (bff, bff);
		Vector2 edgeBoundLower = edgeLower + new Vector2 (-bff, -bff);
		
		if (_location.x > edgeBoundUpper.x)  _location.x = edgeLower.x;
		if (_location.x < edgeBoundLower.x)  _location.x = edgeUpper.x;
		if (_location.y > edgeBoundUpper.y)  _location.y = edgeLower.y;
		if (_location.y < edgeBoundLower.y)  _location.y = edgeUpper.y;
	}

	void checkWorldEdgeBounce(){
		Vector2 edgeUpper = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(1f, 1f));
		Vector2 edgeLower = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(0f, 0f));
		float bff = 0.2f;
		// The border is inset 0.2 from the view. For example, with a right edge at 5 and x at 4.9
		// moving +0.1, x is clamped to 4.8 and the x velocity becomes -0.1.
		Vector2 edgeBoundUpper = edgeUpper + new Vector2 (-bff, -bff);
		Vector2 edgeBoundLower = edgeLower + new Vector2 (bff, bff);
		
		if (_location.x > edgeBoundUpper.x) { _location.x = edgeBoundUpper.x; _velocity.x *= -1.0f;}
		if (_location.x < edgeBoundLower.x) { _location.x = edgeBoundLower.x; _velocity.x *= -1.0f;}
		if (_location.y > edgeBoundUpper.y) { _location.y = edgeBoundUpper.y; _velocity.y *= -1.0f;}
		if (_location.y < edgeBoundLower.y) { _location.y = edgeBoundLower.y; _velocity.y *= -1.0f;}
	}

	void checkLifeTime(){
		if (_lifeTime < 0) {
			// comboEnd is called only when a bullet expires, not when it hits something.
			_mainController.comboEnd();
			_destroyFlag = true;
			_bps.deleteBulletP ();
		}
	}

	void checkProperties(){
		_location = transform.position;
	}
	void display(){
		transform.position = _location;
	}	
}
