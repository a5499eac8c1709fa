/*
 * Adds sniping with a magazine to the base enemy. When the player is inside a distance band and no
 * avoidance or comeback is needed, the enemy stops, turns to the player and fires straight at
 * them, spending one round per shot. An empty magazine starts a frame-counted reload, and sniping
 * is skipped while it runs. This override does not call shootPlayer.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemyB : EnemyA
{
	public enum StateExecuteB
	{
		kExecuteWandering_B,
		kExecuteAvoiding_B,
		kExecuteComebacking_B,
		kExecuteSniping_B
	}

	public float _distSnipePlayer;

	public float _distMinSnipePlayer;

	public int _reloadMagazineTimeFps;

	public int _bulletCountMaxInMagazine;

	private bool _reloadingMagazine;

	/// <summary>
	/// Rounds left before a reload; the field starts at its inspector value and is refilled to
	/// _bulletCountMaxInMagazine after each reload.
	/// </summary>
	public int _bulletRemainCountInMagazine;

	public StateExecuteB _stateExecuteB;

	private bool _readySnipePlayer = true;

	public override void ensDeleteEnemy()
	{
		this._ens.deleteEnemyB();
	}

	public override void updateActions()
	{
		this._stateExecuteB = StateExecuteB.kExecuteWandering_B;
		if (this._ms.getMeteorsCount() != 0)
		{
			Vector3 nearMeteorLocAndRadius = this._ms.getNearMeteorLocAndRadius(this._location);
			Vector2 meteorLocation = new Vector2(nearMeteorLocAndRadius.x, nearMeteorLocAndRadius.y);
			float gap = (meteorLocation - this._location).magnitude - nearMeteorLocAndRadius.z;
			if (gap > 0f && gap < this._avoidDistance)
			{
				this._stateExecuteB = StateExecuteB.kExecuteAvoiding_B;
				this.avoid(meteorLocation, this._maxSpeedAvoidMeteor, this._maxForceAvoidMeteor);
			}
		}
		if (this._location.x < this._bottomLeftComeback.x || this._location.x > this._topRightComeback.x || this._location.y > this._topRightComeback.y || this._location.y < this._bottomLeftComeback.y)
		{
			this._stateExecuteB = StateExecuteB.kExecuteComebacking_B;
			this.comeback(this._topRightComeback, this._bottomLeftComeback, this._maxSpeedComeback, this._maxForceComeback);
		}
		// Sniping outranks wandering, so while the player is in the band the enemy neither wanders
		// nor gets a steering force.
		if (this._stateExecuteB != StateExecuteB.kExecuteAvoiding_B && this._stateExecuteB != StateExecuteB.kExecuteComebacking_B && !this._reloadingMagazine && this.findPlayerToSnipe(this._distSnipePlayer, this._distMinSnipePlayer))
		{
			this._stateExecuteB = StateExecuteB.kExecuteSniping_B;
			this.snipe();
		}
		if (this._stateExecuteB != StateExecuteB.kExecuteWandering_B)
		{
			this.resetWanderTheta();
		}
		if (this._stateExecuteB != StateExecuteB.kExecuteAvoiding_B && this._stateExecuteB != StateExecuteB.kExecuteComebacking_B && this._stateExecuteB != StateExecuteB.kExecuteSniping_B)
		{
			this._stateExecuteB = StateExecuteB.kExecuteWandering_B;
			this.wander(this._wanderR, this._wanderD, this._wanderThetaChange);
		}
	}

	private bool findPlayerToSnipe(float distSnipePlayer_, float distMinSnipePlayer_)
	{
		float distance = (this._pl.getLocation() - this._location).magnitude;
		// Both ends are inclusive. Example: with a band of 3 to 10, a player exactly 10 away is
		// still sniped.
		return distance <= distSnipePlayer_ && distance >= distMinSnipePlayer_;
	}

	/// <summary>
	/// On a frame that is not ready, nothing is applied. Because the last shot zeroed velocity, the
	/// enemy holds still facing the player; display skips rotation at zero velocity, so that facing
	/// is kept.
	/// </summary>
	private void snipe()
	{
		if (!this._readySnipePlayer)
		{
			return;
		}
		Vector2 toPlayer = this._pl.getLocation() - this._location;
		this.lookingDirection(toPlayer);
		this._velocity *= 0f;
		this._acceleration *= 0f;
		Vector2 muzzleOffset = toPlayer;
		muzzleOffset.Normalize();
		muzzleOffset *= 0.8f;
		this._bes.addBullet(this._location + muzzleOffset, this.heading2D(muzzleOffset) * Mathf.Rad2Deg, this._bulletLifeTimeFps, this._bulletSpeed);
		this._readySnipePlayer = false;
		this._bulletRemainCountInMagazine--;
		// Example: with a maximum of 3, the third shot drops the count to 0, so a fourth shot
		// waits for the magazine reload as well as the per-shot cooldown.
		if (this._bulletRemainCountInMagazine <= 0)
		{
			this._reloadingMagazine = true;
			this.StartCoroutine(DelayMethodFps(this._reloadMagazineTimeFps, delegate
			{
				this._bulletRemainCountInMagazine = this._bulletCountMaxInMagazine;
				this._reloadingMagazine = false;
			}));
		}
		this._sc.effectEnemyShoot01();
		this.StartCoroutine(DelayMethodFps(this._reloadTimeShootPlayerFps, delegate
		{
			this._readySnipePlayer = true;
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
