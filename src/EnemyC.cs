/*
 * An enemy that dodges player bullets and shoots at meteors instead of the player. Each executing
 * frame it checks the nearest player bullet, then the nearest meteor, then the screen box. The
 * last check that fires names the state, though all their forces add. Only when none fired does it
 * wander and fire at a nearby meteor on its own cooldown.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyC : EnemyA
{
	public enum StateExecuteC
	{
		kExecuteWandering_C,
		kExecuteAvoiding_C,
		kExecuteComebacking_C,
		kExecuteAvoidingBullet_C
	}

	/// <summary>
	/// Frames of sideways dodging left. Each avoidBullet call spends one, and at zero the enemy
	/// only flees straight away.
	/// </summary>
	public int _staminaAvoidFps;

	public int _reloadTimeShootMeteorFps;

	public float _aimDegShootMeteor;

	public float _distFromMeteor;

	public float _distMinShootMeteor;

	public StateExecuteC _stateExecuteC;

	public float _avoidBulletDist = 1.6f;

	public float _maxSpeedAvoidBullet = 0.1f;

	public float _maxForceAvoidBullet = 0.2f;

	private bool _readyShootMeteor = true;

	public override void ensDeleteEnemy()
	{
		this._ens.deleteEnemyC();
	}

	public override void updateActions()
	{
		this._stateExecuteC = StateExecuteC.kExecuteWandering_C;
		if (this._bps.getBulletPsCount() != 0)
		{
			// The Vector4 packs the nearest bullet's position in x,y and its velocity in z,w.
			Vector4 nearBulletLocVelFrom = this._bps.getNearBulletLocVelFrom(this._location);
			Vector2 bulletLocation = new Vector2(nearBulletLocVelFrom.x, nearBulletLocVelFrom.y);
			Vector2 bulletVelocity = new Vector2(nearBulletLocVelFrom.z, nearBulletLocVelFrom.w);
			float distance = (bulletLocation - this._location).magnitude;
			// A distance of exactly 0 is excluded, since there the flee direction would normalize
			// to zero.
			if (distance > 0f && distance < this._avoidBulletDist)
			{
				this._stateExecuteC = StateExecuteC.kExecuteAvoidingBullet_C;
				this.avoidBullet(bulletLocation, bulletVelocity, this._maxSpeedAvoidBullet, this._maxForceAvoidBullet);
			}
		}
		if (this._ms.getMeteorsCount() != 0)
		{
			Vector3 nearMeteorLocAndRadius = this._ms.getNearMeteorLocAndRadius(this._location);
			Vector2 meteorLocation = new Vector2(nearMeteorLocAndRadius.x, nearMeteorLocAndRadius.y);
			float gap = (meteorLocation - this._location).magnitude - nearMeteorLocAndRadius.z;
			if (gap > 0f && gap < this._avoidDistance)
			{
				this._stateExecuteC = StateExecuteC.kExecuteAvoiding_C;
				this.avoid(meteorLocation, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecuteC = StateExecuteC.kExecuteComebacking_C;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		if (this._stateExecuteC != StateExecuteC.kExecuteWandering_C)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecuteC != StateExecuteC.kExecuteAvoiding_C && this._stateExecuteC != StateExecuteC.kExecuteComebacking_C && this._stateExecuteC != StateExecuteC.kExecuteAvoidingBullet_C)
		{
			this._stateExecuteC = StateExecuteC.kExecuteWandering_C;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
		if (this._stateExecuteC == StateExecuteC.kExecuteWandering_C)
		{
			this.shootMeteor(this._aimDegShootMeteor, this._distFromMeteor, this._distMinShootMeteor);
		}
	}

	/// <summary>
	/// Desired velocity points away from the bullet at maxSpeed_. With the defaults the force cap
	/// (0.2) is larger than that speed (0.1), so the dodge usually reaches its desired velocity
	/// within one frame.
	/// </summary>
	private void avoidBullet(Vector2 targetLoc_, Vector2 targetVel_, float maxSpeed_, float maxForce_)
	{
		Vector2 desired = targetLoc_ - this._location;
		desired.Normalize();
		desired *= -1f;
		desired *= maxSpeed_;
		if (this._staminaAvoidFps > 0)
		{
			this._staminaAvoidFps--;
			float fleeHeading = this.heading2D(desired);
			float bulletHeading = this.heading2D(targetVel_);
			float dodgeAngle = 22.5f * Mathf.Deg2Rad;
			// If the flee direction is within 22.5° of the bullet's own travel direction, the
			// enemy is fleeing along the bullet's path, so turning 30° to the side moves it off
			// that line. The difference is wrapped into -π..π, so headings near ±π compare too.
			float deltaHeading = Mathf.DeltaAngle(bulletHeading * Mathf.Rad2Deg, fleeHeading * Mathf.Rad2Deg) * Mathf.Deg2Rad;
			if (Mathf.Abs(deltaHeading) < dodgeAngle)
			{
				// Example: bullet heading 0° and flee heading 10° give a delta of +10°, so the
				// flee turns to 40°. A delta of exactly 0 turns to -30°.
				if (deltaHeading > 0f)
				{
					desired = this.rotateVectorByDeg(desired, 30f);
				}
				else
				{
					desired = this.rotateVectorByDeg(desired, -30f);
				}
			}
		}
		Vector2 steer = desired - this._velocity;
		steer = this.vectorLimit(steer, maxForce_);
		this.applyForce(steer);
	}

	/// <summary>
	/// Rebuilds the vector from its heading plus deg_ and keeps the original length. Example:
	/// (0.1,0) turned 30° gives about (0.087,0.05).
	/// </summary>
	private Vector2 rotateVectorByDeg(Vector2 vec_, float deg_)
	{
		float headingRad = this.heading2D(vec_) + deg_ * Mathf.Deg2Rad;
		Vector2 rotVec = new Vector2(Mathf.Cos(headingRad), Mathf.Sin(headingRad));
		rotVec.Normalize();
		rotVec *= vec_.magnitude;
		return rotVec;
	}

	private void shootMeteor(float aimDeg_, float distFindMeteor_, float distMinShootMeteor_)
	{
		// A returned (0,0) is treated as no meteor and is skipped after the distance tests.
		Vector2 meteorLocation = this._ms.getNearMeteorExceptSmallLocFrom(this._location);
		Vector2 toMeteor = meteorLocation - this._location;
		float distance = toMeteor.magnitude;
		if (distance > distFindMeteor_)
		{
			return;
		}
		if (distance < distMinShootMeteor_)
		{
			return;
		}
		if (meteorLocation.x == 0f && meteorLocation.y == 0f)
		{
			return;
		}
		float meteorDeg = this.heading2D(toMeteor) * Mathf.Rad2Deg;
		float headingDeg = this.heading2D(this._velocity) * Mathf.Rad2Deg;
		float deltaDeg = Mathf.DeltaAngle(headingDeg, meteorDeg);
		if (Mathf.Abs(deltaDeg) < aimDeg_)
		{
			this.shootBullet();
		}
	}

	/// <summary>
	/// Hides EnemyA's private shootBullet and does the same steps, but uses the meteor cooldown
	/// flag and its own reload frame count.
	/// </summary>
	private void shootBullet()
	{
		if (!this._readyShootMeteor)
		{
			return;
		}
		Vector2 muzzleOffset = this._velocity;
		muzzleOffset.Normalize();
		muzzleOffset *= 0.8f;
		this._bes.addBullet(this._location + muzzleOffset, this.heading2D(this._velocity) * Mathf.Rad2Deg, this._bulletLifeTimeFps, this._bulletSpeed);
		this._readyShootMeteor = false;
		this._sc.effectEnemyShoot01();
		this.StartCoroutine(DelayMethodFps(this._reloadTimeShootMeteorFps, delegate
		{
			this._readyShootMeteor = true;
		}));
	}

	private IEnumerator DelayMethodFps(int delayFrameCount, Action action)
	{
		for (int i = 0; i < delayFrameCount; i++)
		{
			yield return null;
		}
		action();
	}
}
