using System;
using UnityEngine;

/// <summary>
/// Like EnemyC in dodging bullets with limited stamina, but shoots at the player as EnemyA does.
/// </summary>
public class EnemyD : EnemyA
{
	public enum StateExecuteD
	{
		kExecuteWandering_D,
		kExecuteAvoiding_D,
		kExecuteComebacking_D,
		kExecuteAvoidingBullet_D
	}

	public int _staminaAvoidFps;

	public EnemyD.StateExecuteD _stateExecuteD;

	public float _avoidBulletDist = 1.6f;

	public float _maxSpeedAvoidBullet = 0.1f;

	public float _maxForceAvoidBullet = 0.2f;

	public override void ensDeleteEnemy()
	{
		this._ens.deleteEnemyD();
	}

	public override void updateActions()
	{
		this._stateExecuteD = EnemyD.StateExecuteD.kExecuteWandering_D;
		if (this._bps.getBulletPsCount() != 0)
		{
			Vector4 nearBulletLocVelFrom = this._bps.getNearBulletLocVelFrom(this._location);
			Vector2 a = new Vector2(nearBulletLocVelFrom.x, nearBulletLocVelFrom.y);
			Vector2 vel_ = new Vector2(nearBulletLocVelFrom.z, nearBulletLocVelFrom.w);
			Vector2 a2 = a - this._location;
			float magnitude = a2.magnitude;
			if (magnitude > 0f && magnitude < this._avoidBulletDist)
			{
				this._stateExecuteD = EnemyD.StateExecuteD.kExecuteAvoidingBullet_D;
				this.avoidBullet(a, vel_, this._maxSpeedAvoidBullet, this._maxForceAvoidBullet);
			}
		}
		if (this._ms.getMeteorsCount() != 0)
		{
			Vector3 nearMeteorLocAndRadius = this._ms.getNearMeteorLocAndRadius(this._location);
			Vector2 a3 = new Vector2(nearMeteorLocAndRadius.x, nearMeteorLocAndRadius.y);
			Vector2 a4 = a3 - this._location;
			float z = nearMeteorLocAndRadius.z;
			float num = a4.magnitude - z;
			if (num > 0f && num < this._avoidDistance)
			{
				this._stateExecuteD = EnemyD.StateExecuteD.kExecuteAvoiding_D;
				this.avoid(a3, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecuteD = EnemyD.StateExecuteD.kExecuteComebacking_D;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		if (this._stateExecuteD != EnemyD.StateExecuteD.kExecuteWandering_D)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecuteD != EnemyD.StateExecuteD.kExecuteAvoiding_D && this._stateExecuteD != EnemyD.StateExecuteD.kExecuteComebacking_D && this._stateExecuteD != EnemyD.StateExecuteD.kExecuteAvoidingBullet_D)
		{
			this._stateExecuteD = EnemyD.StateExecuteD.kExecuteWandering_D;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
		if (this._stateExecuteD == EnemyD.StateExecuteD.kExecuteWandering_D)
		{
			this.shootPlayer(this._aimDegShootPlayer, this._distFromPlayer, this._distMinShootPlayer);
		}
	}

	private void avoidBullet(Vector2 targetLoc_, Vector2 targetVel_, float maxSpeed_, float maxForce_)
	{
		Vector2 a = targetLoc_ - this._location;
		a.Normalize();
		a *= -1f;
		a *= maxSpeed_;
		if (this._staminaAvoidFps > 0)
		{
			this._staminaAvoidFps--;
			float num = this.heading2D(a);
			float num2 = this.heading2D(targetVel_);
			float num3 = 22.5f * 0.017453292f;
			float num4 = Mathf.DeltaAngle(num2 * 57.29578f, num * 57.29578f) * 0.017453292f;
			if (Mathf.Abs(num4) < num3)
			{
				if (num4 > 0f)
				{
					a = this.rotateVectorByDeg(a, 30f);
				}
				else
				{
					a = this.rotateVectorByDeg(a, -30f);
				}
			}
		}
		Vector2 a2 = a - this._velocity;
		a2 = this.vectorLimit(a2, maxForce_);
		this.applyForce(a2);
	}

	private Vector2 rotateVectorByDeg(Vector2 vec_, float deg_)
	{
		float num = deg_ * 0.017453292f;
		float num2 = this.heading2D(vec_) + num;
		Vector2 result = new Vector2(Mathf.Cos(num2), Mathf.Sin(num2));
		result.Normalize();
		result *= vec_.magnitude;
		return result;
	}
}
