using UnityEngine;
using System.Collections;

/**
 * @class	Enemies
 * @brief	Manage each instance of enemy A-D
 * @date	2019-05-04
 */
public class Enemies : MonoBehaviour
{
	/// <summary>
	/// Each enemy type has its own list so the matching component type can be cast in cleanup.
	/// </summary>
	ArrayList	_GOInstancesA;	///< list of GameObject（A-aircraft）
	ArrayList	_GOInstancesB;	///< list of GameObject（B-ship）
	ArrayList	_GOInstancesC;	///< list of GameObject（C-Underwater vehicle）
	ArrayList	_GOInstancesD;	///< list of GameObject（D-Island）

	Vector2		_cameraViewMaxLocVec;	///< The location in the world coordinates of the camera's viewport corners
	Vector2		_cameraViewMinLocVec;

	/**
	 * @func	kickStart
	 * @brief		World coordinate location for memory reservation and viewport
	 * @param	none
	 * @return	none
	 */
	public void kickStart()
	{
		// kickStart must run before any add, count or delete call, because the lists and view
		// corners are created here.
		_GOInstancesA = new ArrayList();
		_GOInstancesB = new ArrayList();
		_GOInstancesC = new ArrayList();
		_GOInstancesD = new ArrayList();

		// Corners are read once, so a later camera move or resize is not reflected in spawn
		// points.
		_cameraViewMaxLocVec	= Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
		_cameraViewMinLocVec	= Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
	}

	/**
	 * @func	getEnemyCount
	 * @brief	the total of enemies instance.
	 * @param	none
	 * @return	total of enemies instance.
	 */
	public int getEnemyCount()
	{
		int countOfEnemies = 0;

		countOfEnemies = _GOInstancesA.Count + _GOInstancesB.Count + _GOInstancesC.Count + _GOInstancesD.Count;

		return countOfEnemies;
	}



	/**
	 * @func	addEnemyA
	 * @brief	Instance of enemy A
	 * @param	none
	 * @return	none
	 */
	public void addEnemyA()
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyA");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyA ea = clone.GetComponent<EnemyA>();

		// Velocity depends on the spawn corner, so the location must be decided first.
		Vector2 location = decideLocation();
		Vector2 velocity = decideVelocity(location);
		ea.init(location,velocity);
		ea.transform.parent = this.transform;

		_GOInstancesA.Add(clone);
	}

	/**
	 * @func	addEnemyB
	 * @brief	Instance of enemy B
	 * @param	none
	 * @return	none
	 */
	public void addEnemyB()
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyB");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyB eb		= clone.GetComponent<EnemyB>();

		Vector2 location = decideLocation();
		Vector2 velocity = decideVelocity(location);
		eb.init(location, velocity);

		eb.transform.parent = this.transform;

		_GOInstancesB.Add(clone);
	}
	
	/**
	 * @func	addEnemyC
	 * @brief	Instance of enemy C
	 * @param	none
	 * @return	none
	 */
	public void addEnemyC()
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyC");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyC ec		= clone.GetComponent<EnemyC>();

		Vector2 location = decideLocation();
		Vector2 velocity = decideVelocity(location);
		ec.init(location, velocity);

		ec.transform.parent = this.transform;

		_GOInstancesC.Add(clone);
	}

	/**
	 * @func	addEnemyD
	 * @brief	Instance of enemy D
	 * @param	none
	 * @return	none
	 */
	public void addEnemyD()
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyD");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyD ed = clone.GetComponent<EnemyD>();

		Vector2 location = decideLocation();
		Vector2 velocity = decideVelocity(location);
		ed.init(location, velocity);

		ed.transform.parent = this.transform;

		_GOInstancesD.Add(clone);
	}

	/**
	 * @func	addEnemyA
	 * @brief	Instance of enemy A
	 * @param	location of player
	 * @return	none
	 * @detail	ver2.0
	 */
	public void addEnemyA(Vector2 locationPlayer_)
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyA");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyA ea = clone.GetComponent<EnemyA>();

		Vector2 location = decideLocation(locationPlayer_);
		Vector2 velocity = decideVelocity(location);
		ea.init(location, velocity);
		ea.transform.parent = this.transform;

		_GOInstancesA.Add(clone);
	}

	/**
	 * @func	addEnemyB
	 * @brief	Instance of enemy B
	 * @param	location of player
	 * @return	none
	 * @detail	ver2.0
	 */
	public void addEnemyB(Vector2 locationPlayer_)
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyB");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyB eb = clone.GetComponent<EnemyB>();

		Vector2 location = decideLocation(locationPlayer_);
		Vector2 velocity = decideVelocity(location);
		eb.init(location, velocity);

		eb.transform.parent = this.transform;

		_GOInstancesB.Add(clone);
	}

	/**
	 * @func	addEnemyC
	 * @brief	Instance of enemy C
	 * @param	location of player
	 * @return	none
	 * @detail	ver2.0
	 */
	public void addEnemyC(Vector2 locationPlayer_)
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyC");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyC ec = clone.GetComponent<EnemyC>();

		Vector2 location = decideLocation(locationPlayer_);
		Vector2 velocity = decideVelocity(location);
		ec.init(location, velocity);

		ec.transform.parent = this.transform;

		_GOInstancesC.Add(clone);
	}

	/**
	 * @func	addEnemyD
	 * @brief	Instance of enemy D
	 * @param	location of player
	 * @return	none
	 * @detail	ver2.0
	 */
	public void addEnemyD(Vector2 locationPlayer_)
	{
		GameObject prefabA = (GameObject)Resources.Load("EnemyD");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		EnemyD ed = clone.GetComponent<EnemyD>();

		Vector2 location = decideLocation(locationPlayer_);
		Vector2 velocity = decideVelocity(location);
		ed.init(location, velocity);

		ed.transform.parent = this.transform;

		_GOInstancesD.Add(clone);
	}

	/**
	 * @func	deleteEnemyA
	 * @brief	enemyA cleaning instance
	 * @param	none
	 * @return	none
	 */
	public void deleteEnemyA()
	{
		for (int lc1 = _GOInstancesA.Count - 1; lc1 >= 0; lc1--)
		{
			GameObject go = (GameObject)_GOInstancesA[lc1];
			EnemyA ea = go.GetComponent<EnemyA>();
			// Instances are removed only after the enemy itself sets its destroy flag.
			if (ea.getDestroyFlag())
			{
				Destroy(go);
				_GOInstancesA.RemoveAt(lc1);
			}
		}
	}

	/**
	 * @func	deleteEnemyB
	 * @brief	enemyB cleaning instance
	 * @param	none
	 * @return	none
	 */
	public void deleteEnemyB()
	{
		for (int lc1 = _GOInstancesB.Count - 1; lc1 >= 0; lc1--)
		{
			GameObject go = (GameObject)_GOInstancesB[lc1];
			EnemyB eb = go.GetComponent<EnemyB>();
			if (eb.getDestroyFlag())
			{
				Destroy(go);
				_GOInstancesB.RemoveAt(lc1);
			}
		}
	}

	/**
	 * @func	deleteEnemyC
	 * @brief	enemyC cleaning instance
	 * @param	none
	 * @return	none
	 */
	public void deleteEnemyC()
	{
		for (int lc1 = _GOInstancesC.Count - 1; lc1 >= 0; lc1--)
		{
			GameObject go = (GameObject)_GOInstancesC[lc1];
			EnemyC ec = go.GetComponent<EnemyC>();
			if (ec.getDestroyFlag())
			{
				Destroy(go);
				_GOInstancesC.RemoveAt(lc1);
			}
		}
	}

	/**
	 * @func	deleteEnemyD
	 * @brief	enemyD cleanig instance
	 * @param	none
	 * @return	none
	 */
	public void deleteEnemyD()
	{
		for (int lc1 = _GOInstancesD.Count - 1; lc1 >= 0; lc1--)
		{
			GameObject go = (GameObject)_GOInstancesD[lc1];
			EnemyD ed = go.GetComponent<EnemyD>();
			if (ed.getDestroyFlag())
			{
				Destroy(go);
				_GOInstancesD.RemoveAt(lc1);
			}
		}
	}

	/**
	 * @func	decideLocation
	 * @brief	decids location at random.
	 * @param	none
	 * @return	location(Vector2).
	 */
	private Vector2 decideLocation()
	{
		Vector2 location = new Vector2(0f, 0f);
		// Spawns half a unit beyond the view corner so enemies enter from off screen.
		float offset = 0.5f;

		// Integer Random.Range excludes the upper bound, giving 0 to 3, one per corner.
		int n = Random.Range(0, 4);

		if (n == 0)
		{
			// Corners: 0 bottom-right, 1 top-right, 2 top-left, 3 bottom-left.
			location = new Vector2(_cameraViewMaxLocVec.x, _cameraViewMinLocVec.y);
			location += new Vector2(offset, -offset);
		}
		else if (n == 1)
		{
			location = new Vector2(_cameraViewMaxLocVec.x, _cameraViewMaxLocVec.y);
			location += new Vector2(offset, offset);
		}
		else if (n == 2)
		{
			location = new Vector2(_cameraViewMinLocVec.x, _cameraViewMaxLocVec.y);
			location += new Vector2(-offset, offset);
		}
		else
		{
			location = new Vector2(_cameraViewMinLocVec.x, _cameraViewMinLocVec.y);
			location += new Vector2(-offset, -offset);
		}

		return location;
	}

	/**
	 * @func	decideLocation
	 * @brief	decides location by the quadrant of the player.
	 * @param	location of player
	 * @return	location(Vector2)
	 * @detail	ver2.0
	 */
	private Vector2 decideLocation(Vector2 locationPlayer_)
	{
		//ver.2.0
		Vector2 location = new Vector2(0f, 0f);
		float offset = 0.5f;
		// Quadrants are split at the world origin, assumed to be the screen centre.
		Vector2 diagPos = new Vector2(0f, 0f);

		// The enemy spawns at the corner of the player's quadrant.
		if ((locationPlayer_.x >= diagPos.x) && (locationPlayer_.y < diagPos.y))
		{
			location = new Vector2(_cameraViewMaxLocVec.x, _cameraViewMinLocVec.y);
			location += new Vector2(offset, -offset);
		}
		else if ((locationPlayer_.x >= diagPos.x) && (locationPlayer_.y >= diagPos.y))
		{
			location = new Vector2(_cameraViewMaxLocVec.x, _cameraViewMaxLocVec.y);
			location += new Vector2(offset, offset);
		}
		else if ((locationPlayer_.x < diagPos.x) && (locationPlayer_.y >= diagPos.y))
		{
			location = new Vector2(_cameraViewMinLocVec.x, _cameraViewMaxLocVec.y);
			location += new Vector2(-offset, offset);
		}
		else if ((locationPlayer_.x < diagPos.x) && (locationPlayer_.y < diagPos.y))
		{
			location = new Vector2(_cameraViewMinLocVec.x, _cameraViewMinLocVec.y);
			location += new Vector2(-offset, -offset);
		}

		// A player exactly on an axis counts on the right or top side.
		return location;
	}

	/**
	 * @func	decideVelocity
	 * @brief	decide velocity toward the center.
	 * @param	location
	 * @return	velocity
	 */
	private Vector2 decideVelocity(Vector2 location_)
	{
		Vector2 velocity = new Vector2(0f, 0f);

		float enemySpeed = 0.03f;

		Vector2 diagPos = new Vector2(0f, 0f);

		// Each corner gets the diagonal pointing back at the origin; bottom-right moves up-left.
		if ((location_.x > diagPos.x) && (location_.y < diagPos.y))
		{
			velocity = new Vector2(-1f, 1f);
		}
		else if ((location_.x > diagPos.x) && (location_.y > diagPos.y))
		{
			velocity = new Vector2(-1f, -1f);
		}
		else if ((location_.x < diagPos.x) && (location_.y > diagPos.y))
		{
			velocity = new Vector2(1f, -1f);
		}
		else if ((location_.x < diagPos.x) && (location_.y < diagPos.y))
		{
			velocity = new Vector2(1f, 1f);
		}

		// Normalizing makes every diagonal the same length: (1,1) becomes about (0.707, 0.707),
		// then times 0.03 is about (0.021, 0.021) per step.
		velocity.Normalize();

		// A location on an axis gets a zero vector, so that enemy never moves.
		velocity *= enemySpeed;

		return velocity;
	}
}
