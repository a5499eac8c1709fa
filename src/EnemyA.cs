/*
 * Drives one steering enemy. Each frame Update reads the position from the transform, and
 * updateActions adds capped steering forces: wander, flee the nearest meteor, or return inside the
 * screen box. Update then folds acceleration into velocity and location and writes position and
 * facing back. init must run first, because it finds the shared scene controllers by name and
 * seeds the motion state. Collisions destroy the enemy through the Enemies controller, and
 * subclasses override updateActions and ensDeleteEnemy.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyA : MonoBehaviour
{
	public enum State
	{
		kAppearing,
		kExecuting,
		kDeath,
		kDisappearing
	}

	public enum StateExecute
	{
		kExecuteWandering,
		kExecuteAvoiding,
		kExecuteComebacking
	}

	/// <summary>
	/// Each _go_ field holds a scene object found by name in init, and the field after it holds
	/// that object's component; these are shared controllers, not per-enemy objects.
	/// </summary>
	private GameObject _go_sc;

	public SoundController _sc;

	private GameObject _go_ms;

	public Meteors _ms;

	private GameObject _go_pl;

	public Player _pl;

	private GameObject _go_bes;

	public BulletEs _bes;

	private GameObject _go_ens;

	public Enemies _ens;

	private GameObject _go_pc;

	private ParticlesController _pc;

	private GameObject _go_bps;

	public BulletPs _bps;

	private GameObject _go_mainController;

	private MainController _mainController;

	private GameObject _go_ld;

	private LvDesigner _ld;

	/// <summary>
	/// Location, velocity and acceleration are in world units per frame, because Update adds them
	/// without deltaTime.
	/// </summary>
	public Vector2 _location;

	public Vector2 _velocity;

	public Vector2 _acceleration;

	private float _rotation;

	private float _rotVelocity;

	private bool _destroyFlag;

	public float _wanderR = 0.5f;

	public float _wanderD = 1.5f;

	public float _wanderThetaChange = 0.3f;

	/// <summary>
	/// Angle offset from the current heading of the target point on the wander circle; it drifts
	/// randomly on each wandering frame.
	/// </summary>
	private float _wanderTheta;

	public float _maxSpeedWanderSeek = 0.05f;

	public float _maxForceWanderSeek = 0.002f;

	public float _maxSpeedAvoidMeteor = 0.9f;

	public float _maxForceAvoidMeteor = 0.005f;

	public float _avoidDistance = 0.9f;

	public Vector2 _topRightComeback;

	public Vector2 _bottomLeftComeback;

	public float _marginComeback = 0.5f;

	public float _maxSpeedComeback = 0.05f;

	public float _maxForceComeback = 0.003f;

	public float _aimDegShootPlayer = 6f;

	public float _distFromPlayer = 15f;

	public float _distMinShootPlayer = 5f;

	public int _reloadTimeShootPlayerFps = 60;

	private bool _readyShootPlayer = true;

	public int _bulletLifeTimeFps;

	public float _bulletSpeed;

	private GameObject _go_dds;

	private DebugDrawers _dds;

	public State _state;

	public StateExecute _stateExecute;

	/// <summary>
	/// Each name passed to GameObject.Find must match an object in the scene; if one is missing,
	/// Find returns null and the GetComponent call after it throws.
	/// </summary>
	public void init(Vector2 location_, Vector2 velocity_)
	{
		this._go_sc = GameObject.Find("SoundController");
		this._sc = this._go_sc.GetComponent<SoundController>();

		this._go_ms = GameObject.Find("Meteors");
		this._ms = this._go_ms.GetComponent<Meteors>();

		this._go_pl = GameObject.Find("Player");
		this._pl = this._go_pl.GetComponent<Player>();

		this._go_bes = GameObject.Find("BulletEs");
		this._bes = this._go_bes.GetComponent<BulletEs>();

		this._go_ens = GameObject.Find("Enemies");
		this._ens = this._go_ens.GetComponent<Enemies>();

		this._go_pc = GameObject.Find("ParticlesController");
		this._pc = this._go_pc.GetComponent<ParticlesController>();

		this._go_bps = GameObject.Find("BulletPs");
		this._bps = this._go_bps.GetComponent<BulletPs>();

		this._go_mainController = GameObject.Find("MainController");
		this._mainController = this._go_mainController.GetComponent<MainController>();

		this._go_ld = GameObject.Find("LvDesigner");
		this._ld = this._go_ld.GetComponent<LvDesigner>();

		this._state = State.kAppearing;
		this._stateExecute = StateExecute.kExecuteWandering;
		this._location = location_;
		this._velocity = velocity_;
		this._acceleration = new Vector2(0f, 0f);
		// Viewport (1,1) and (0,0) are the top-right and bottom-left screen corners, and each is
		// moved inward by _marginComeback. Example: a view spanning x -8 to 8 with margin 0.5
		// gives x bounds -7.5 to 7.5.
		this._topRightComeback = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
		this._bottomLeftComeback = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
		this._topRightComeback += new Vector2(-this._marginComeback, -this._marginComeback);
		this._bottomLeftComeback += new Vector2(this._marginComeback, this._marginComeback);

		// Until this fires, Update skips updateActions, so for one second the enemy just drifts on
		// velocity_.
		this.StartCoroutine(DelayMethodSecond(1f, delegate
		{
			this._state = State.kExecuting;
		}));
		this.transform.position = this._location;
		this._sc.effectEnemySpawn01();
	}

	private void OnTriggerEnter2D(Collider2D collider_)
	{
		// A player bullet scores a hit and may move the level's pearl here. Enemy bullets and
		// meteors count a lucky hit only while the player still has lives.
		if (collider_.tag == "BulletP")
		{
			this._destroyFlag = true;
			this._mainController.hitEnemy();
			string pearlName = this._ld.get_pearlName_byEnemy(this._mainController.getStageLv());
			if (pearlName != "none")
			{
				// The pearl is not created here: an existing scene object with that name is moved
				// onto this enemy's location.
				GameObject pearl = GameObject.Find(pearlName);
				if (pearl != null)
				{
					pearl.transform.position = this._location;
					this._ld.setPermitPearlAppear(false);
				}
			}
		}
		if (collider_.tag == "BulletE")
		{
			this._destroyFlag = true;
			if (this._pl.getLifeCount() > 0)
			{
				this._mainController.hitEnemyLucky();
			}
		}
		if (collider_.tag == "Meteor")
		{
			this._destroyFlag = true;
			if (this._pl.getLifeCount() > 0)
			{
				this._mainController.hitEnemyLucky();
			}
		}
		// Touching the player clears the flag, so that contact alone does not destroy the enemy.
		if (collider_.tag == "Player")
		{
			this._destroyFlag = false;
		}
		if (this._destroyFlag)
		{
			this._sc.effectEnemyHit01();
			this._pc.emitParticles04smallExplode(this._location, new Vector2(1f, 1f));
			// The virtual call lets each subclass pick its own delete method on Enemies.
			this.ensDeleteEnemy();
		}
	}

	public virtual void ensDeleteEnemy()
	{
		this._ens.deleteEnemyA();
	}

	public bool getDestroyFlag()
	{
		return this._destroyFlag;
	}

	private void checkProperties()
	{
		this._location = this.transform.position;
	}

	private void display()
	{
		this.transform.position = this._location;
		if (this._velocity.magnitude > 0f)
		{
			this.lookingDirection(this._velocity);
		}
	}

	/// <summary>
	/// Steering methods only add to _acceleration. Update folds it in once and then zeroes it, so
	/// forces never carry into the next frame. Example: velocity (0.05,0) plus a force (0,0.002)
	/// moves the enemy by (0.05,0.002) this frame.
	/// </summary>
	private void Update()
	{
		this.checkProperties();
		if (this._state == State.kExecuting)
		{
			this.updateActions();
		}
		this._velocity += this._acceleration;
		this._location += this._velocity;
		this._acceleration *= 0f;
		this.display();
	}

	/// <summary>
	/// Checks run in order, meteor avoidance and then comeback. If both fire, both forces add and
	/// comeback names the state. The enemy wanders and shoots only when neither fired, so it never
	/// fires while dodging or returning.
	/// </summary>
	public virtual void updateActions()
	{
		this._stateExecute = StateExecute.kExecuteWandering;
		if (this._ms.getMeteorsCount() != 0)
		{
			Vector3 nearMeteorLocAndRadius = this._ms.getNearMeteorLocAndRadius(this._location);
			Vector2 meteorLocation = new Vector2(nearMeteorLocAndRadius.x, nearMeteorLocAndRadius.y);
			// Gap to the meteor's edge is the centre distance minus the radius held in z. Example:
			// a centre 1.5 away with radius 1.0 gives 0.5, which is under the 0.9 default, so the
			// enemy flees. An overlap (gap of 0 or less) is not avoided.
			float gap = (meteorLocation - this._location).magnitude - nearMeteorLocAndRadius.z;
			if (gap > 0f && gap < this._avoidDistance)
			{
				this._stateExecute = StateExecute.kExecuteAvoiding;
				this.avoid(meteorLocation, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecute = StateExecute.kExecuteComebacking;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		if (this._stateExecute != StateExecute.kExecuteWandering)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecute != StateExecute.kExecuteAvoiding && this._stateExecute != StateExecute.kExecuteComebacking)
		{
			this._stateExecute = StateExecute.kExecuteWandering;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
		if (this._stateExecute == StateExecute.kExecuteWandering)
		{
			this.shootPlayer(this._aimDegShootPlayer, this._distFromPlayer, this._distMinShootPlayer);
		}
	}

	public void resetWanderTheta()
	{
		this._wanderTheta = this.heading2D(this._location);
	}

	/// <summary>
	/// Seeks a point on a circle of radius wanderR_ placed wanderD_ ahead along the velocity.
	/// Example with the defaults, velocity (0.05,0) and theta 0: the centre is 1.5 ahead and the
	/// offset is (0.5,0), so the target is 2.0 straight ahead.
	/// </summary>
	public void wander(float wanderR_, float wanderD_, float wanderThetaChange_)
	{
		this._wanderTheta += UnityEngine.Random.Range(-wanderThetaChange_, wanderThetaChange_);
		Vector2 circleCenter = this._velocity;
		circleCenter.Normalize();
		circleCenter *= wanderD_;
		circleCenter += this._location;
		float heading = this.heading2D(this._velocity);
		Vector2 circleOffset = new Vector2(Mathf.Cos(this._wanderTheta + heading), Mathf.Sin(this._wanderTheta + heading));
		circleOffset *= wanderR_;
		this.seek(circleCenter + circleOffset, this._maxSpeedWanderSeek, this._maxForceWanderSeek);
	}

	/// <summary>
	/// Desired velocity points at the target at maxSpeed_, and the force is desired minus current
	/// velocity, capped at maxForce_. Example: at rest and aiming right, the desired (0.05,0) is
	/// capped to (0.002,0).
	/// </summary>
	public void seek(Vector2 target_, float maxSpeed_, float maxForce_)
	{
		Vector2 desired = target_ - this._location;
		desired.Normalize();
		desired *= maxSpeed_;
		Vector2 steer = desired - this._velocity;
		steer = this.vectorLimit(steer, maxForce_);
		this.applyForce(steer);
	}

	/// <summary>
	/// Mirrors seek, but the desired velocity points straight away from the target point.
	/// </summary>
	public void avoid(Vector2 target_, float maxSpeed_, float maxForce_)
	{
		Vector2 desired = target_ - this._location;
		desired.Normalize();
		desired *= -1f;
		desired *= maxSpeed_;
		Vector2 steer = desired - this._velocity;
		steer = this.vectorLimit(steer, maxForce_);
		this.applyForce(steer);
	}

	/// <summary>
	/// Leaving the box sideways sets desired x to ±maxSpeed_ and keeps the vertical speed. Leaving
	/// it vertically overrides that, so at a corner only the vertical correction applies. Example:
	/// left of the box with velocity (-0.02,0.01), the desired (0.05,0.01) is rescaled to length
	/// 0.05.
	/// </summary>
	public void comeback(Vector2 topRight_, Vector2 bottomLeft_, float maxSpeed_, float maxForce_)
	{
		Vector2 desired = new Vector2(0f, 0f);
		if (this._location.x < this._bottomLeftComeback.x)
		{
			desired = new Vector2(maxSpeed_, this._velocity.y);
		}
		else if (this._location.x > this._topRightComeback.x)
		{
			desired = new Vector2(-maxSpeed_, this._velocity.y);
		}
		if (this._location.y > this._topRightComeback.y)
		{
			desired = new Vector2(this._velocity.x, -maxSpeed_);
		}
		else if (this._location.y < this._bottomLeftComeback.y)
		{
			desired = new Vector2(this._velocity.x, maxSpeed_);
		}
		if (desired.x != 0f || desired.y != 0f)
		{
			desired.Normalize();
			desired *= maxSpeed_;
			Vector2 steer = desired - this._velocity;
			steer = this.vectorLimit(steer, maxForce_);
			this.applyForce(steer);
		}
	}

	/// <summary>
	/// The player must be between the two distances and within aimDeg_ of the heading. DeltaAngle
	/// wraps the difference, so 175° and -178° are 7° apart. The bullet travels along the heading,
	/// not straight at the player.
	/// </summary>
	public void shootPlayer(float aimDeg_, float distFindPlayer_, float distMinShootPlayer_)
	{
		Vector2 toPlayer = this._pl.getLocation() - this._location;
		float distance = toPlayer.magnitude;
		if (distance > distFindPlayer_)
		{
			return;
		}
		if (distance < distMinShootPlayer_)
		{
			return;
		}
		float playerDeg = this.heading2D(toPlayer) * Mathf.Rad2Deg;
		float headingDeg = this.heading2D(this._velocity) * Mathf.Rad2Deg;
		float deltaDeg = Mathf.DeltaAngle(headingDeg, playerDeg);
		if (Mathf.Abs(deltaDeg) < aimDeg_)
		{
			this.shootBullet();
		}
	}

	/// <summary>
	/// The bullet starts 0.8 units ahead along the velocity. With zero velocity, Normalize gives
	/// zero and the bullet spawns at the centre.
	/// </summary>
	private void shootBullet()
	{
		if (!this._readyShootPlayer)
		{
			return;
		}
		Vector2 muzzleOffset = this._velocity;
		muzzleOffset.Normalize();
		muzzleOffset *= 0.8f;
		this._bes.addBullet(this._location + muzzleOffset, this.heading2D(this._velocity) * Mathf.Rad2Deg, this._bulletLifeTimeFps, this._bulletSpeed);
		this._readyShootPlayer = false;
		this._sc.effectEnemyShoot01();
		this.StartCoroutine(DelayMethodFps(this._reloadTimeShootPlayerFps, delegate
		{
			this._readyShootPlayer = true;
		}));
	}

	/// <summary>
	/// Radians from -π to π; a zero vector gives 0.
	/// </summary>
	public float heading2D(Vector2 vec_)
	{
		return Mathf.Atan2(vec_.y, vec_.x);
	}

	/// <summary>
	/// Compares squared lengths to avoid a square root. Example: (0.003,0.004) has length 0.005,
	/// above 0.002, so it becomes (0.0012,0.0016).
	/// </summary>
	public Vector2 vectorLimit(Vector2 vector_, float max_)
	{
		float sqrMagnitude = vector_.x * vector_.x + vector_.y * vector_.y;
		if (sqrMagnitude > max_ * max_)
		{
			vector_.Normalize();
			vector_ *= max_;
		}
		return vector_;
	}

	public void lookingDirection(Vector2 dir_)
	{
		float angle = Mathf.Atan2(dir_.y, dir_.x) * Mathf.Rad2Deg;
		this.transform.rotation = Quaternion.Euler(0f, 0f, angle);
	}

	public void applyForce(Vector2 force_)
	{
		this._acceleration += force_;
	}

	private IEnumerator DelayMethodSecond(float waitTime, Action action)
	{
		yield return new WaitForSeconds(waitTime);
		action();
	}

	/// <summary>
	/// Yields once per frame, so the delay follows the frame rate. With 0 frames the action runs at
	/// once, inside StartCoroutine.
	/// </summary>
	private IEnumerator DelayMethodFps(int delayFrameCount, Action action)
	{
		for (int i = 0; i < delayFrameCount; i++)
		{
			yield return null;
		}
		action();
	}
}
