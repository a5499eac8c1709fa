using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Dodges the player's bullets and shoots at rocks instead of the player.
/// </summary>
public class EnemyC : EnemyA
{
	public enum StateExecuteC
	{
		kExecuteWandering_C,
		kExecuteAvoiding_C,
		kExecuteComebacking_C,
		kExecuteAvoidingBullet_C
	}

	public int _staminaAvoidFps;

	public int _reloadTimeShootMeteorFps;

	public float _aimDegShootMeteor;

	public float _distFromMeteor;

	public float _distMinShootMeteor;

	public EnemyC.StateExecuteC _stateExecuteC;

	public float _avoidBulletDist = 1.6f;

	public float _maxSpeedAvoidBullet = 0.1f;

	public float _maxForceAvoidBullet = 0.2f;

	private bool _readyShootMeteor = true;

	public override void ensDeleteEnemy()
	{
		this._ens.deleteEnemyC();
	}

	/// <summary>
	/// Checks are ordered bullet, then meteor, then comeback, so the later ones overwrite the
	/// state; a frame that dodges a bullet near a meteor ends up marked as meteor avoidance, yet
	/// both forces are applied.
	/// </summary>
	public override void updateActions()
	{
		this._stateExecuteC = EnemyC.StateExecuteC.kExecuteWandering_C;
		if (this._bps.getBulletPsCount() != 0)
		{
			Vector4 nearBulletLocVelFrom = this._bps.getNearBulletLocVelFrom(this._location);
			Vector2 a = new Vector2(nearBulletLocVelFrom.x, nearBulletLocVelFrom.y);
			Vector2 vel_ = new Vector2(nearBulletLocVelFrom.z, nearBulletLocVelFrom.w);
			Vector2 a2 = a - this._location;
			float magnitude = a2.magnitude;
			if (magnitude > 0f && magnitude < this._avoidBulletDist)
			{
				this._stateExecuteC = EnemyC.StateExecuteC.kExecuteAvoidingBullet_C;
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
				this._stateExecuteC = EnemyC.StateExecuteC.kExecuteAvoiding_C;
				this.avoid(a3, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecuteC = EnemyC.StateExecuteC.kExecuteComebacking_C;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		if (this._stateExecuteC != EnemyC.StateExecuteC.kExecuteWandering_C)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecuteC != EnemyC.StateExecuteC.kExecuteAvoiding_C && this._stateExecuteC != EnemyC.StateExecuteC.kExecuteComebacking_C && this._stateExecuteC != EnemyC.StateExecuteC.kExecuteAvoidingBullet_C)
		{
			this._stateExecuteC = EnemyC.StateExecuteC.kExecuteWandering_C;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
		if (this._stateExecuteC == EnemyC.StateExecuteC.kExecuteWandering_C)
		{
			this.shootMeteor(this._aimDegShootMeteor, this._distFromMeteor, this._distMinShootMeteor);
		}
	}

	private void avoidBullet(Vector2 targetLoc_, Vector2 targetVel_, float maxSpeed_, float maxForce_)
	{
		Vector2 a = targetLoc_ - this._location;
		a.Normalize();
		a *= -1f;
		a *= maxSpeed_;
		// Stamina counts down one per frame of dodging. Only while it lasts does the enemy add a
		// sideways dodge; after that it just backs straight away.
		if (this._staminaAvoidFps > 0)
		{
			this._staminaAvoidFps--;
			float num = this.heading2D(a);
			float num2 = this.heading2D(targetVel_);
			float num3 = 22.5f * 0.017453292f;
			// If the flee direction is within 22.5° of the bullet's own travel direction, the
			// enemy is fleeing along the bullet's path, so turning 30° to the side moves it off
			// that line. The difference is wrapped into -π..π, so headings near ±π compare too.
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

	private void shootMeteor(float aimDeg_, float distFindMeteor_, float distMinShootMeteor_)
	{
		Vector2 nearMeteorExceptSmallLocFrom = this._ms.getNearMeteorExceptSmallLocFrom(this._location);
		Vector2 a = nearMeteorExceptSmallLocFrom - this._location;
		float magnitude = a.magnitude;
		if (magnitude > distFindMeteor_)
		{
			return;
		}
		if (magnitude < distMinShootMeteor_)
		{
			return;
		}
		// A returned (0,0) is taken to mean no rock qualifies, so a real rock at the world origin
		// is never shot.
		if (nearMeteorExceptSmallLocFrom.x == 0f && nearMeteorExceptSmallLocFrom.y == 0f)
		{
			return;
		}
		float num = this.heading2D(a) * 57.29578f;
		float num2 = this.heading2D(this._velocity) * 57.29578f;
		float num3 = Mathf.DeltaAngle(num2, num);
		if (Mathf.Abs(num3) < aimDeg_)
		{
			this.shootBullet();
		}
	}

	/// <summary>
	/// Hides EnemyA's shootBullet, which is private, and uses its own ready flag and meteor reload
	/// time.
	/// </summary>
	private void shootBullet()
	{
		if (!this._readyShootMeteor)
		{
			return;
		}
		Vector2 a = this._velocity;
		a.Normalize();
		a *= 0.8f;
		Vector2 location_ = this._location + a;
		this._bes.addBullet(location_, this.heading2D(this._velocity) * 57.29578f, this._bulletLifeTimeFps, this._bulletSpeed);
		this._readyShootMeteor = false;
		this._sc.effectEnemyShoot01();
		base.StartCoroutine(DelayMethodFps(this._reloadTimeShootMeteorFps, delegate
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
		yield break;
	}
}
