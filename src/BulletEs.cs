/*
 * Owns the live enemy bullets. It spawns them from the BulletE resource and destroys those that
 * have flagged themselves. kickStart must run before anything else, because it creates the list.
 */
using UnityEngine;
using System.Collections;

public class BulletEs : MonoBehaviour {

	//-----------
	// public
	//-----------
	public float _speed;
	public int _lifeTimeFps;

	//-----------
	// instance
	//-----------
	System.Collections.ArrayList _GOInstances;


	//-----------
	// Method
	//-----------
	public void kickStart(){
		this._GOInstances = new System.Collections.ArrayList ();
	}
	
	public void addBullet(Vector2 location_, float rotation_, int lifeTimeFps_, float speed_)
	{
		// These fields are overwritten on every call, so they always hold the values of the last
		// bullet fired.
		this._lifeTimeFps = lifeTimeFps_;
		this._speed = speed_;
		
		GameObject go = (GameObject)Resources.Load("BulletE");
		GameObject goInstance = (GameObject)Instantiate(go, transform.position, Quaternion.identity);
		BulletE bullet = goInstance.GetComponent<BulletE>();
		bullet.init(location_, rotation_, this._speed, this._lifeTimeFps);
		bullet.transform.parent = transform;
		this._GOInstances.Add(goInstance);
	}

	public void deleteBulletE()
	{
		// The loop walks backward so that RemoveAt does not shift bullets that have not been
		// checked yet. Every flagged bullet is removed in a single pass, not only the caller.
		for (int i = _GOInstances.Count - 1; i >= 0; i--) {
			GameObject go = (GameObject)_GOInstances [i];
			BulletE b = go.GetComponent<BulletE> ();
			if (b.getDestoryFlag()) {
				Destroy (go);
				_GOInstances.RemoveAt (i);
			}
		}
	}

	public int getBulletPsCount(){
		return this._GOInstances.Count;
	}
}
