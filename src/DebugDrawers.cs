using UnityEngine;
using System.Collections.Generic;

/**
 * @class	DebugDrawers
 * @brief	Manage game object that has drawing a line
 * @date	2019-05-12
 */
public class DebugDrawers : MonoBehaviour
{
	/// <summary>
	/// Holds every spawned line so all can be removed together.
	/// </summary>
	List<GameObject>	_GOInstancesList;

	/**
	 * @func	Start
	 * @brief	memory securing for list
	 * @param	none
	 * @return	none
	 */
	void Start()
	{
		_GOInstancesList = new List<GameObject>();
	}

	/**
	 * @func	addDraw
	 * @brief	add start position and end position. draw a line.
	 * @return	none
	 */
	public void addDraw(Vector2 startPos_, Vector2 endPos_)
	{
		// Loads the "DebugDrawer" prefab from a Resources folder each call.
		GameObject prefabA = (GameObject)Resources.Load("DebugDrawer");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		DebugDrawer dd = clone.GetComponent<DebugDrawer>();
		dd.init(startPos_, endPos_);
		// Parented under this object to keep the scene hierarchy grouped.
		dd.transform.parent = this.transform;

		_GOInstancesList.Add(clone);
	}

	/**
	 * @func	addDraw
	 * @brief	add only end position, and start position is zero.
	 * @return	none
	 */
	public void addDraw(Vector2 endPos_)
	{
		GameObject prefabA = (GameObject)Resources.Load("DebugDrawer");
		GameObject clone = (GameObject)Instantiate(prefabA, this.transform.position, Quaternion.identity);

		DebugDrawer dd = clone.GetComponent<DebugDrawer>();
		dd.init(Vector2.zero, endPos_);
		dd.transform.parent = this.transform;

		_GOInstancesList.Add(clone);
	}

	/**
	 * @func	deleteDebugDrawers
	 * @brief	Delete all instances of line
	 * @param	none
	 * @return	none
	 */
	public void deleteDebugDrawers()
	{
		if (_GOInstancesList.Count != 0)
		{
			for (int lc1 = 0; lc1 < _GOInstancesList.Count; lc1++)
			{
				Destroy(_GOInstancesList[lc1]);
			}
			_GOInstancesList.Clear();
		}
	}

}
