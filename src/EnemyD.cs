/*
 * Joins bullet dodging to the base enemy's player shooting. Each frame it checks the nearest
 * player bullet, then the nearest meteor, then the screen box, and only wanders and aims at the
 * player when none of them fired. Bullet dodging flees at _maxSpeedAvoidBullet. While stamina
 * lasts, it bends the flee 30° sideways when it runs within 22.5° of the bullet's direction.
 */
using System;
using UnityEngine;

public class EnemyD : EnemyA
{
	public enum StateExecuteD
	{
		kExecuteWandering_D,
		kExecuteAvoiding_D,
		kExecuteComebacking_D,
		kExecuteAvoidingBullet_D
	}

	/// <summary>
	/// Decremented once per dodging frame; at zero only the straight flee remains.
	/// </summary>
	public int _staminaAvoidFps;

	public StateExecuteD _stateExecuteD;

	public float _avoidBulletDist = 1.6f;

	public float _maxSpeedAvoidBullet = 0.1f;

	public float _maxForceAvoidBullet = 0.2f;

	public override void ensDeleteEnemy()
	{
		this._ens.deleteEnemyD();
	}

	public override void updateActions()
	{
		this._stateExecuteD = StateExecuteD.kExecuteWandering_D;
		if (this._bps.getBulletPsCount() != 0)
		{
			Vector4 nearBulletLocVelFrom = this._bps.getNearBulletLocVelFrom(this._location);
			Vector2 bulletLocation = new Vector2(nearBulletLocVelFrom.x, nearBulletLocVelFrom.y);
			Vector2 bulletVelocity = new Vector2(nearBulletLocVelFrom.z, nearBulletLocVelFrom.w);
			float distance = (bulletLocation - this._location).magnitude;
			// Bullets are dodged only within _avoidBulletDist (1.6 by default), and never at
			// distance 0.
			if (distance > 0f && distance < this._avoidBulletDist)
			{
				this._stateExecuteD = StateExecuteD.kExecuteAvoidingBullet_D;
				this.avoidBullet(bulletLocation, bulletVelocity, this._maxSpeedAvoidBullet, this._maxForceAvoidBullet);
			}
		}
		// The meteor and comeback checks run even after a bullet dodge, so their forces add to it
		// and their state replaces kExecuteAvoidingBullet_D.
		if (this._ms.getMeteorsCount() != 0)
		{
			Vector3 nearMeteorLocAndRadius = this._ms.getNearMeteorLocAndRadius(this._location);
			Vector2 meteorLocation = new Vector2(nearMeteorLocAndRadius.x, nearMeteorLocAndRadius.y);
			float gap = (meteorLocation - this._location).magnitude - nearMeteorLocAndRadius.z;
			if (gap > 0f && gap < this._avoidDistance)
			{
				this._stateExecuteD = StateExecuteD.kExecuteAvoiding_D;
				this.avoid(meteorLocation, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecuteD = StateExecuteD.kExecuteComebacking_D;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		if (this._stateExecuteD != StateExecuteD.kExecuteWandering_D)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecuteD != StateExecuteD.kExecuteAvoiding_D && this._stateExecuteD != StateExecuteD.kExecuteComebacking_D && this._stateExecuteD != StateExecuteD.kExecuteAvoidingBullet_D)
		{
			this._stateExecuteD = StateExecuteD.kExecuteWandering_D;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
		if (this._stateExecuteD == StateExecuteD.kExecuteWandering_D)
		{
			this.shootPlayer(this._aimDegShootPlayer, this._distFromPlayer, this._distMinShootPlayer);
		}
	}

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
			// Example: bullet heading 170° and flee heading -175° give a DeltaAngle of +15°, under
			// 22.5°, so the flee rotates +30° to -145°.
			float deltaHeading = Mathf.DeltaAngle(bulletHeading * Mathf.Rad2Deg, fleeHeading * Mathf.Rad2Deg) * Mathf.Deg2Rad;
			if (Mathf.Abs(deltaHeading) < dodgeAngle)
			{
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
	/// Rotates through the heading and keeps the length, so the dodge stays at
	/// _maxSpeedAvoidBullet.
	/// </summary>
	private Vector2 rotateVectorByDeg(Vector2 vec_, float deg_)
	{
		float headingRad = this.heading2D(vec_) + deg_ * Mathf.Deg2Rad;
		Vector2 rotVec = new Vector2(Mathf.Cos(headingRad), Mathf.Sin(headingRad));
		rotVec.Normalize();
		rotVec *= vec_.magnitude;
		return rotVec;
	}
}
