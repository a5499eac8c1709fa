/*
 * Draws one straight debug line: init fetches the object's LineRenderer, sets both ends to width
 * 0.02 and places its two vertices at the given start and end with z forced to 0.
 */
using UnityEngine;

/**
 * @class	DebugDrawer
 * @date	2019-05-12
 */
public class DebugDrawer : MonoBehaviour
{
	LineRenderer		_renderer    = null;	///< renderer of line. 
	Vector2				_startPosition = Vector2.zero;
	Vector2				_endPosition = Vector2.zero;

	/**
	 * @func	init
	 */
	public void init(Vector2 startPos_, Vector2 endPos_)
	{
		_renderer = this.gameObject.GetComponent<LineRenderer>();

		_startPosition = startPos_;
		_endPosition = endPos_;

		_renderer.SetWidth(0.02f, 0.02f);
		_renderer.SetVertexCount(2);
		_renderer.SetPosition(0, new Vector3(_startPosition.x, _startPosition.y, 0f));
		_renderer.SetPosition(1, new Vector3(_endPosition.x, _endPosition.y, 0f));
	}
}
