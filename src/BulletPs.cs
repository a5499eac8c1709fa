/*
 * Owns the live player bullets. The setters store speed, life and bounce mode, which apply to
 * every bullet spawned afterwards. The query methods scan all bullets for the one nearest a point.
 * kickStart must run first so the list exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletPs : MonoBehaviour {
	
	//-----------
	// public
	//-----------
	public float _speed;
	public int _lifeTime;

	//-----------
	// instance
	//-----------
	private bool _bound;
	private List<GameObject> _GOInstances;

	//-----------
	// Method
	//-----------
	public void kickStart(){
		this._GOInstances = new List<GameObject> ();
	}
	
	public void addBullet(Vector2 location_, float rotation_)
	{		
		GameObject go = (GameObject)Resources.Load("BulletP");
		GameObject goInstance = (GameObject)Instantiate(go, transform.position, Quaternion.identity);
		BulletP bullet = goInstance.GetComponent<BulletP>();
		// Bullets already in flight keep the values they were given here. Later setter calls
		// affect only new bullets.
		bullet.init(location_, rotation_, this._speed, this._lifeTime, this._bound);		
		bullet.transform.parent = transform;
		this._GOInstances.Add(goInstance);
	}

	public void setBoundFlag(bool flag_)
	{
		_bound = flag_;
	}

	public void setSpeed(float speed_){
		this._speed = speed_;
	}

	public void setLifeTime(int lifeTime_){
		this._lifeTime = lifeTime_;
	}

	public void deleteBulletP()
	{
		// The loop walks backward so that RemoveAt does not skip entries. It removes every flagged
		// bullet, not only the caller.
		for (int i = _GOInstances.Count - 1; i >= 0; i--) {
			GameObject go = (GameObject)_GOInstances [i];
			BulletP b = go.GetComponent<BulletP> ();
			if (b.getDestoryFlag()) {
				Destroy (go);
				_GOInstances.RemoveAt (i);
			}
		}
	}

	public int getBulletPsCount(){
		return this._GOInstances.Count;
	}

	public Vector2 getNearBulletLocFrom(Vector2 loc_){
		// Only bullets closer than 100 units count. If the list is empty or no bullet is that
		// close, the method returns (0,0), the same as a bullet sitting at the origin.
		float distMin = 100.0f;
		Vector2 near = new Vector2(0.0f, 0.0f);
		if(this._GOInstances.Count > 0){
			for (int i = 0; i < _GOInstances.Count; i++) {
				GameObject go = (GameObject)_GOInstances [i];
				BulletP bulletP = go.GetComponent<BulletP> ();
				Vector2 bulletLoc = bulletP.getLocation ();
				Vector2 distVec = bulletLoc - loc_;
				if(distVec.magnitude < distMin){
					distMin = distVec.magnitude;
					near = bulletLoc;
				}
			}
		}else{
			near = new Vector2(0.0f, 0.0f);
		}

		return near;
	}

	/// <summary>
	/// Returns the nearest bullet as (x, y, vx, vy) packed into a Vector4, with the same 100-unit
	/// limit and the same all-zero result when nothing qualifies.
	/// </summary>
	public Vector4 getNearBulletLocVelFrom(Vector2 loc_){
		float distMin = 100.0f;
		Vector2 near = new Vector2(0.0f, 0.0f);
		Vector2 near_vel = new Vector2(0.0f, 0.0f);
		if(this._GOInstances.Count > 0){
			for (int i = 0; i < _GOInstances.Count; i++) {
				GameObject go = (GameObject)_GOInstances [i];
				BulletP bulletP = go.GetComponent<BulletP> ();
				Vector2 bulletLoc = bulletP.getLocation ();
				Vector2 distVec = bulletLoc - loc_;
				if(distVec.magnitude < distMin){
					distMin = distVec.magnitude;
					near = bulletLoc;
					near_vel = bulletP.getVelocity();
				}
			}
		}else{
			near = new Vector2(0.0f, 0.0f);
			near_vel = new Vector2(0.0f, 0.0f);
		}

		return new Vector4(near.x, near.y, near_vel.x, near_vel.y);
	}

	// Update is called once per frame
	void Update () {
	}
}
