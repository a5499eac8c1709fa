/*
 * Moves one enemy bullet a fixed step each frame along its firing angle. The bullet flags itself
 * for removal when it hits a meteor, an enemy or the player, or when its life runs out, and then
 * asks the BulletEs container to sweep flagged bullets.
 */
using UnityEngine;

public class BulletE : MonoBehaviour {

	//--------------
	// objects, variables
	//--------------
	GameObject _go_pc;
	ParticlesController _pc;

	GameObject _go_bes;
	BulletEs _bes;

	Vector2 _location;
	Vector2 _velocity;
	int _lifeTime;
	bool _destroyFlag = false;

	//-----------
	// Method
	//-----------
	public void init(Vector2 locFrom_, float rotation_, float speed_, int lifeTimeFps_){
		_go_pc = GameObject.Find ("ParticlesController");
		_pc = _go_pc.GetComponent<ParticlesController>();

		_go_bes = GameObject.Find ("BulletEs");
		_bes = _go_bes.GetComponent<BulletEs>();

		_location = locFrom_;
		// The velocity is a unit vector at rotation_ degrees scaled by speed_, and it is applied
		// once per frame. For example, 90 degrees at speed 0.1 moves (0, 0.1) each frame.
		_velocity = new Vector2(Mathf.Cos(rotation_ * Mathf.Deg2Rad), Mathf.Sin(rotation_ * Mathf.Deg2Rad));
		_velocity.Normalize ();
		_velocity *= speed_;		//速度倍率
		_lifeTime = lifeTimeFps_;

		transform.position = _location;		//表示位置を変更
		transform.rotation = Quaternion.Euler(0f, 0f, rotation_);	//表示方向を変更
	}

	void OnTriggerEnter2D(Collider2D collider_){
		if (collider_.tag == "Meteor") {
			_destroyFlag = true;
			// Only a meteor hit emits particles, which are pushed opposite to the bullet's travel.
			_pc.emitParticles(_location, _velocity * (-1.0f));
		}
		if (collider_.tag == "Enemy") {
			_destroyFlag = true;
		}
		if (collider_.tag == "Player") {
			_destroyFlag = true;
		}

		if (_destroyFlag) {
			_bes.deleteBulletE ();
		}		
	}

	public bool getDestoryFlag(){
		return _destroyFlag;
	}

	void Update () {
		// Re-reading the transform first means any change made to the transform elsewhere carries
		// into this frame's step.
		checkProperties ();
		_location += _velocity;
		_lifeTime -= 1;
		checkLifeTime ();

		display ();
	}

	void checkLifeTime(){
		// A life of N frames expires on frame N+1, when the counter drops below zero.
		if (_lifeTime < 0) {
			_destroyFlag = true;
			_bes.deleteBulletE ();
		}
	}

	void checkProperties(){
		_location = transform.position;
	}
	void display(){
		transform.position = _location;
	}	
}
