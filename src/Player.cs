/*
 * Runs the player ship as a per-frame state machine. A touch turns the turret toward the touch
 * point; a bullet is then fired and a recoil force pushes the ship back while the body swings to
 * the turret's heading. checkProperties loads _location and the angles from the transforms at the
 * top of Update, and display writes _location back at the end. Forces collect in _acceleration and
 * act for one frame. Hits cost lives and start frame-counted invincibility, and lives reaching 0
 * lead to die.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	public enum State{
		kDefault,
		kTurningTurret,
		kReadyFire,
		kMoveCenter,
		kDeath,
	}
	bool _debugMode;
	
	public GameObject _body;
	public GameObject _turret;
	public GameObject _bulletPs;
	public float _speedTurretRot;
	public float _speedFireReaction;
	public float _maxSpeed;
	public float _minSpeed;
	public float _magFriction;
	public float _coefficientDecVel;

	float _rotationTurret;
	float _rotVelocityTurret;
	float _rotationBody;
	float _rotVelocityBody;

	Vector2 _location;
	Vector2 _velocity;
	Vector2 _acceleration;

	/// <summary>
	/// Degrees still to turn; each frame subtracts the absolute angular velocity, and the turn ends
	/// at zero or below.
	/// </summary>
	float _rotLeftTurret;
	float _rotLeftBody;

	int _lifeCount = 3;
	
	BulletPs _BPs;

	GameObject _go_mainController;
	MainController _mainController;

	GameObject _go_sc;
	SoundController _sc;

	GameObject _go_pc;
	ParticlesController _pc;

	GameObject _go_mainNode;

	bool _inputPermit;
	public bool _invincible;

	GameObject _go_dds;
	DebugDrawers _dds;

	public State _state;

	/// <summary>
	/// Scene objects named MainController, SoundController, ParticlesController and MainNode must
	/// exist, or these lookups throw.
	/// </summary>
	void Start () {
		Debug.Log ("Player start");
		this._location = new Vector2(0f, 0f);
		this._velocity = new Vector2(0f, 0f);
		this._acceleration = new Vector2 (0f, 0f);

		this.transform.position = this._location;
		this._turret.transform.rotation = Quaternion.Euler (0f, 0f, 90f);
		this._body.transform.rotation = Quaternion.Euler (0f, 0f, 90f);
		this._state = State.kDefault;

		this._BPs = this._bulletPs.GetComponent<BulletPs> ();

		this._go_mainController = GameObject.Find ("MainController");
		this._mainController = this._go_mainController.GetComponent<MainController> ();

		this._go_sc = GameObject.Find ("SoundController");
		this._sc = this._go_sc.GetComponent<SoundController> ();

		this._go_pc = GameObject.Find ("ParticlesController");
		this._pc = this._go_pc.GetComponent<ParticlesController> ();

		this._go_mainNode = GameObject.Find ("MainNode");
	}
	public void setDebugMode(bool flag_)
	{
		this._debugMode = flag_;
	}
	public void setColor(Color cBody_, Color cTurret_)
	{
		SpriteRenderer sr0 = this._body.gameObject.GetComponent<SpriteRenderer> ();
		sr0.color = cBody_;

		SpriteRenderer sr1 = this._turret.gameObject.GetComponent<SpriteRenderer> ();
		sr1.color = cTurret_;
	}
	public Vector2 getLocation()
	{
		return this._location;
	}
	public void setInputPermit(bool flag_)
	{
		this._inputPermit = flag_;
	}
	public int getLifeCount()
	{
		return this._lifeCount;
	}
	public void lifeCountUp()
	{
		// The count still rises past 4; the check only logs.
		this._lifeCount ++;
		if (this._lifeCount > 4) {
			Debug.Log("player : life count error");
		}
	}
	public void setInvincible(bool flag_)
	{
		this._invincible = flag_;
	}
	/// <summary>
	/// DeltaAngle gives the shortest signed turn to 90 degrees, e.g. from 300 it is +150, so the
	/// turret turns positively at a sixth of _speedTurretRot and the body at an eighth.
	/// </summary>
	public void setStateMoveCenter()
	{
		checkProperties ();
		float deltaToTurret = Mathf.DeltaAngle (this._rotationTurret, 90f);
		this._rotLeftTurret = Mathf.Abs (deltaToTurret);
		if (deltaToTurret > 0f) {
			this._rotVelocityTurret = this._speedTurretRot / 6f;
		} else {
			this._rotVelocityTurret = - this._speedTurretRot / 6f;
		}
		float deltaToBody = Mathf.DeltaAngle (this._rotationBody, 90f);
		this._rotLeftBody = Mathf.Abs (deltaToBody);
		if (deltaToBody > 0f) {
			this._rotVelocityBody = this._speedTurretRot / 8f;
		} else {
			this._rotVelocityBody = - this._speedTurretRot / 8f;
		}
		this._state = State.kMoveCenter;
	}
	public void setStateDefault()
	{
		this._state = State.kDefault;
	}
	/// <summary>
	/// Hits count only while not invincible, and damage sets _invincible so further hits are
	/// ignored. Pearls are collected even while invincible, with their GameObject name passed to
	/// the main controller.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider_)
	{
		if (_invincible == false) {
			bool isDamage = false;
			if(collider_.tag == "Enemy")
			{
				isDamage = true;
			}
			if(collider_.tag == "BulletE")
			{
				isDamage = true;
			}
			if(collider_.tag == "Meteor")
			{
				isDamage = true;
			}
			if(isDamage)
			{
				damage ();
				kickBack (collider_.gameObject.transform.position);
			}
		}

		if (collider_.tag == "Pearl")
		{
			string str = collider_.gameObject.name;
			this._mainController.getPearl(str);
			this._pc.emitParticles04smallExplode(collider_.gameObject.transform.position, new Vector2(1f,1f));
			Destroy(collider_.gameObject);
		}
	}
	/// <summary>
	/// In debug mode no life is lost. Reaching 0 lives calls die and returns, skipping the hit
	/// sound, flicker and 180-frame invincibility; if lives were already 0 on entry, only those
	/// three run.
	/// </summary>
	void damage()
	{
		this._invincible = true;
		if (this._lifeCount > 0) {
			if(this._debugMode == false)
			{
				this._mainController.damagePlayer();
				this._lifeCount--;
			}

			if(this._lifeCount == 0)
			{
				this._sc.effectPlayerExp01();
				die();
				return;
			}else
			{
				iTween.ShakePosition (this._go_mainNode, iTween.Hash (
					"x", 0.1f,
					"y", 0.1f,
					"time", 0.3f));
			}
		}

		this._sc.effectPlayerHit01();

		this_anim01 ();

		// invi
		StartCoroutine (DelayMethodFps (180, () => {
			this._invincible = false;
			iTween.Stop (this.gameObject);
			this_anim03 ();
		}));
	}
	/// <summary>
	/// Gives the same invincibility window as damage for a chosen frame count, without touching
	/// lives.
	/// </summary>
	public void invincible(int frameCount_)
	{
		this._invincible = true;
		this_anim01 ();
		StartCoroutine (DelayMethodFps (frameCount_, () => {
			this._invincible = false;
			iTween.Stop (this.gameObject);
			this_anim03 ();
		}));
	}
	/// <summary>
	/// kDeath makes Update return early, and the disabled collider stops further triggers. Game
	/// over follows after 120 frames, and the ship is moved to the origin after 180.
	/// </summary>
	void die()
	{
		this._state = State.kDeath;
		this._inputPermit = false;
		SpriteRenderer sr = this._turret.GetComponent<SpriteRenderer> ();
		sr.enabled = false;
		SpriteRenderer sr0 = this._body.GetComponent<SpriteRenderer> ();
		sr0.enabled = false;
		
		this._pc.emitParticles05smallExplode (this._location, new Vector2 (1f, 1f));
		StartCoroutine (DelayMethodFps (120, () => {
			this._mainController.gameover();
		}));
		iTween.ShakePosition (this._go_mainNode, iTween.Hash (
			"x", 0.3f,
			"y", 0.3f,
			"time", 0.5f));

		CircleCollider2D cc = this.gameObject.GetComponent<CircleCollider2D>();
		cc.enabled = false;

		StartCoroutine (DelayMethodFps (180, () => {
			this._location = new Vector2 (0f, 0f);
			this.transform.position = this._location;
		}));
	}
	/// <summary>
	/// Pushes the ship 0.7 units directly away from the collider; if both positions match,
	/// Normalize gives a zero vector and nothing moves.
	/// </summary>
	void kickBack(Vector2 from_)
	{
		Vector2 v = this._location - from_;
		v.Normalize ();
		v *= 0.7f;
		this._location += v;
		display ();
	}
	void Update () {
		if (this._state == State.kDeath) {
			return;
		}
		checkProperties ();

		if (this._state == State.kMoveCenter) {
			this._turret.transform.Rotate (new Vector3 (0f, 0f, this._rotVelocityTurret));
			this._rotLeftTurret -= Mathf.Abs (this._rotVelocityTurret);
			// Overshoot correction: with 7 degrees left at velocity 10, the turret turns 10, the
			// remainder becomes -3, and rotating by -3 makes the net turn exactly 7. Negative
			// velocity mirrors this.
			if (this._rotLeftTurret <= 0f) {
				if (this._rotVelocityTurret > 0f) {
					this._turret.transform.Rotate (new Vector3 (0f, 0f, this._rotLeftTurret));
				} else {
					this._turret.transform.Rotate (new Vector3 (0f, 0f, - this._rotLeftTurret));
				}
				this._rotVelocityTurret = 0f;
				this._rotLeftTurret = 0f;
			}
			this._body.transform.Rotate (new Vector3 (0f, 0f, this._rotVelocityBody));
			this._rotLeftBody -= Mathf.Abs (this._rotVelocityBody);
			if (this._rotLeftBody <= 0f) {
				if (this._rotVelocityBody > 0f) {
					this._body.transform.Rotate (new Vector3 (0f, 0f, this._rotLeftBody));
				} else {
					this._body.transform.Rotate (new Vector3 (0f, 0f, - this._rotLeftBody));
				}
				this._rotVelocityBody = 0f;
				this._rotLeftBody = 0f;
			}
			// Steers toward the origin, with speed capped at 0.2 here instead of _maxSpeed.
			seekAndStop(new Vector2(0f, 0f), 0.2f, 0.02f, 4f);
			this._velocity += this._acceleration;
			this._velocity = vectorLimit (this._velocity, 0.2f);
			this._location += this._velocity;
			this._acceleration *= 0f;
			display ();
		}

		// Without input permission nothing below runs, so the ship then moves only in kMoveCenter.
		if (this._inputPermit == false) {
			return;
		}
		
		TouchState ts = TouchManager.GetTouchState ();

		//begin TURRET rotation.
		if (ts == TouchState.Began && this._state == State.kDefault) {
			this._state = State.kTurningTurret;
			Vector2 to = TouchManager.GetTouchWorldLocation(Camera.main) - (Vector2)this._turret.transform.position;
			float destAngle = Mathf.Atan2(to.y, to.x)  * Mathf.Rad2Deg;
			// Atan2 gives -180 to 180 and the euler angle 0 to 360, so DeltaAngle picks the
			// shorter way, e.g. from 350 to 10 it is +20.
			float deltaAngle = Mathf.DeltaAngle (this._rotationTurret, destAngle);
			this._rotLeftTurret = Mathf.Abs(deltaAngle);
			if(deltaAngle > 0f)
			{
				this._rotVelocityTurret = this._speedTurretRot;
			}else
			{
				this._rotVelocityTurret = - this._speedTurretRot;
			}
		}
		//comulating TURRET rotation.
		if (this._state == State.kTurningTurret) {
			this._turret.transform.Rotate (new Vector3 (0f, 0f, this._rotVelocityTurret));
			this._rotLeftTurret -= Mathf.Abs (this._rotVelocityTurret);
			if (this._rotLeftTurret <= 0f) {
				if (this._rotVelocityTurret > 0f) {
					this._turret.transform.Rotate (new Vector3 (0f, 0f, this._rotLeftTurret));
				} else {
					this._turret.transform.Rotate (new Vector3 (0f, 0f, - this._rotLeftTurret));
				}
				this._rotVelocityTurret = 0f;
				this._rotLeftTurret = 0f;
				// kReadyFire is handled below in this same frame.
				this._state = State.kReadyFire;
			}
		}

		//emit bullet and energy for reaction
		if (this._state == State.kReadyFire) {
			this._state = State.kDefault;
			this._rotationTurret = this._turret.transform.rotation.eulerAngles.z;
			// E.g. at angle 0 the offset is (0.6, 0): the bullet spawns 0.6 ahead and, with
			// _speedFireReaction 0.5, the recoil is (-0.3, 0).
			Vector2 vd = new Vector2 (Mathf.Cos(this._rotationTurret * Mathf.Deg2Rad), Mathf.Sin(this._rotationTurret * Mathf.Deg2Rad));
			vd.Normalize();
			vd *= 0.6f;
			Vector2 vb = this._location + vd;
			this._BPs.addBullet(vb, this._rotationTurret);

			Vector2 forceV = vd * -1;
			forceV *= _speedFireReaction;
			applyForce (forceV);

			this._sc.effectFire01();

			// Measured from the body to the turret, so the body turns at 10 degrees per frame
			// until it matches the turret.
			float destAngle = Mathf.DeltaAngle (this._rotationBody, this._rotationTurret);
			this._rotLeftBody = Mathf.Abs(destAngle);
			if(destAngle > 0f)
			{
				this._rotVelocityBody = 10f;
			}else
			{
				this._rotVelocityBody = - 10f;
			}
		}
		//comulating Bosy rotation
		this._body.transform.Rotate (new Vector3 (0f, 0f, this._rotVelocityBody));
		this._rotLeftBody -= Mathf.Abs (this._rotVelocityBody);
		if (this._rotLeftBody <= 0f) {
			if (this._rotVelocityBody > 0f) {
				this._body.transform.Rotate (new Vector3 (0f, 0f, this._rotLeftBody));
			} else {
				this._body.transform.Rotate (new Vector3 (0f, 0f, - this._rotLeftBody));
			}
			this._rotVelocityBody = 0f;
			this._rotLeftBody = 0f;
		}
		// Damping applies only above _minSpeed, so slower drift keeps its velocity until a force
		// changes it.
		this._velocity += this._acceleration;

		this._velocity = vectorLimit (this._velocity, this._maxSpeed);
		if (this._velocity.magnitude > this._minSpeed) {
			this._velocity *= this._coefficientDecVel;
		}

		this._location += this._velocity;
		// Clearing here makes each force, including the recoil, act for exactly one frame.
		this._acceleration *= 0f;
		checkWorldEdgeBounce ();
		display ();
	}
	void checkProperties()
	{
		this._rotationTurret = this._turret.transform.rotation.eulerAngles.z;
		this._rotationBody = this._body.transform.rotation.eulerAngles.z;
		this._location = this.transform.position;
	}
	void display()
	{
		this.transform.position = this._location;
	}
	/// <summary>
	/// Arrive steering: desired speed is maxSpeed_ outside parkRadius_, proportional to distance
	/// inside it, and zero within a tenth of it; e.g. radius 4, maxSpeed_ 0.2 and distance 2 give
	/// 0.1. Desired minus current velocity, limited to maxForce_, becomes the force.
	/// </summary>
	public void seekAndStop(Vector2 target_, float maxSpeed_, float maxForce_, float parkRadius_)
	{
		Vector2 force = target_ - this._location;
		float dist = force.magnitude;
		force.Normalize ();
		if (dist < parkRadius_) {
			
			if (dist < parkRadius_/10f) {
				force *= 0f;
			}else
			{
				float mapped = map(dist, 0f, parkRadius_, 0f, maxSpeed_);
				force *= mapped;
			}
		}else
		{
			force *= maxSpeed_;
		}
		Vector2 steering = force - this._velocity;
		steering = vectorLimit (steering, maxForce_);

		applyForce (steering);
	}
	/// <summary>
	/// Returns newMin_ + (newMax_ - newMin_) * value_ / (max_ - min_); with both minimums 0, as in
	/// seekAndStop, this is a plain proportion.
	/// </summary>
	float map(float value_, float min_, float max_, float newMin_, float newMax_)
	{
		float r = value_ / (max_ - min_);
		float n = (newMax_ - newMin_) * r;
		float result = newMin_ + n;
		return result;
	}
	void applyForce(Vector2 force_)
	{
		this._acceleration += force_;
	}
	/// <summary>
	/// Adds a force of size _magFriction against the motion while speed exceeds 0.02.
	/// </summary>
	void calculateFriction()
	{
		Vector2 friction = this._velocity * -1f;
		friction.Normalize ();
		friction *= this._magFriction;
		if (this._velocity.magnitude > 0.02f) {
			applyForce (friction);
		}
	}
	Vector2 vectorLimit(Vector2 vector_, float max_)
	{
		// Squared lengths avoid a square root; e.g. (3,4) with max_ 2 gives 25 > 4 and becomes
		// (1.2, 1.6).
		float magPow = vector_.x * vector_.x + vector_.y * vector_.y;
		if (magPow > max_ * max_) {
			vector_.Normalize();
			vector_ *= max_;
		}
		return vector_;
	}
	/// <summary>
	/// Wraps rather than bounces: past 0.5 beyond one viewport edge, the ship moves to 0.4 beyond
	/// the opposite edge. That point lies inside the 0.5 test there, so it does not wrap straight
	/// back.
	/// </summary>
	void checkWorldEdge()
	{
		Vector2 wRB = Camera.main.ViewportToWorldPoint (new Vector2 (1, 1));
		Vector2 wLT = Camera.main.ViewportToWorldPoint (new Vector2 (0, 0));
		float offset = 0.5f;
		Vector2 testRB = wRB + new Vector2 (offset, offset);
		Vector2 testRT = wLT + new Vector2 (-offset, -offset);
		float offsetErase = 0.4f;
		Vector2 eftRB = wRB + new Vector2 (offsetErase, offsetErase);
		Vector2 eftRT = wLT + new Vector2 (-offsetErase, -offsetErase);
		
		if (this._location.x > testRB.x) {
			this._location.x = eftRT.x;
		}
		if (this._location.x < testRT.x) {
			this._location.x = eftRB.x;
		}
		if (this._location.y > testRB.y) {
			this._location.y = eftRT.y;
		}
		if (this._location.y < testRT.y) {
			this._location.y = eftRB.y;
		}
	}
	/// <summary>
	/// Holds the ship 0.2 units inside the viewport: a crossed margin clamps the position and
	/// reverses that velocity component.
	/// </summary>
	void checkWorldEdgeBounce()
	{
		Vector2 maxRB = Camera.main.ViewportToWorldPoint (new Vector2 (1, 1));
		Vector2 minLT = Camera.main.ViewportToWorldPoint (new Vector2 (0, 0));
		float offset = 0.2f;
		Vector2 testRB = maxRB + new Vector2 (-offset, -offset);
		Vector2 testRT = minLT + new Vector2 (offset, offset);

		if (this._location.x > testRB.x) {
			this._location.x = testRB.x;
			this._velocity.x *= -1f;
		}
		if (this._location.x < testRT.x) {
			this._location.x = testRT.x;
			this._velocity.x *= -1f;
		}
		if (this._location.y > testRB.y) {
			this._location.y = testRB.y;
			this._velocity.y *= -1f;
		}
		if (this._location.y < testRT.y) {
			this._location.y = testRT.y;
			this._velocity.y *= -1f;
		}
	}
	Vector2 GetWorldLocation(Vector2 location_)
	{
		return Camera.main.ScreenToWorldPoint (location_); 
	}

	/// <summary>
	/// Flicker: alpha drops to 0 almost at once, then this_anim02 pingpongs it to 1 every 0.01
	/// seconds until iTween.Stop in the invincibility callbacks.
	/// </summary>
	void this_anim01() {

		iTween.ColorTo (gameObject, iTween.Hash(
			"delay", 0.001f,
			"alpha", 0f,
			"time",0.001f,
			"oncompletetarget", gameObject,
			"oncomplete", "this_anim02"));
	}
	void this_anim02() {
		iTween.ColorTo(gameObject, iTween.Hash(
			"alpha", 1f,
			"time", 0.01f,
			"looptype", "pingpong"));
	}
	void this_anim03() {
		iTween.ColorTo (gameObject, iTween.Hash(
			"delay", 0.001f,
			"alpha", 1f,
			"time",0.001f));
	}

	void OnMouseDown()
	{
	}
	/// <summary>
	/// Each yield null waits one frame, so the action runs after delayFrameCount frames, or at once
	/// when it is 0 or less.
	/// </summary>
	IEnumerator DelayMethodFps(int delayFrameCount, System.Action action)
	{
		for (var i = 0; i < delayFrameCount; ++i) {
			yield return null;
		}
		action ();
	}
}
