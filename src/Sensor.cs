/*
 * Moves a trigger sensor into the corner of the camera view that matches its starting quadrant,
 * and spawns an enemy through MainController when the player lingers inside it.
 */
using UnityEngine;


public class Sensor : MonoBehaviour {

	// --------------------------------------------------

	private Vector2 _cameraViewMaxLocVec;
	private Vector2 _cameraViewMinLocVec;
	private int _counter;


	private GameObject _go_mainController;
	private MainController _mainController;


	// Use this for initialization
	void Start () {
		_go_mainController = GameObject.Find ("MainController");
		_mainController = _go_mainController.GetComponent<MainController> ();

		_cameraViewMaxLocVec = Camera.main.ViewportToWorldPoint (new Vector2 (1f, 1f));
		_cameraViewMinLocVec = Camera.main.ViewportToWorldPoint (new Vector2 (0f, 0f));
		BoxCollider2D boxCollider2D = this.gameObject.GetComponent<BoxCollider2D> ();
		float sensorSize = boxCollider2D.size.x;
		// Each quadrant test reads the current position, and the box is inset by half the
		// collider's width so it sits fully on screen. A start position with x or y exactly 0 is
		// left where it is.
		if (transform.position.x > 0 && transform.position.y < 0) {
			transform.position = new Vector2 (_cameraViewMaxLocVec.x - sensorSize / 2,
				_cameraViewMinLocVec.y + sensorSize / 2);
		}
		if (transform.position.x > 0 && transform.position.y > 0) {
			transform.position = new Vector2 (_cameraViewMaxLocVec.x - sensorSize / 2,
				_cameraViewMaxLocVec.y - sensorSize / 2);
		}
		if (transform.position.x < 0 && transform.position.y > 0) {
			transform.position = new Vector2 (_cameraViewMinLocVec.x + sensorSize / 2,
				_cameraViewMaxLocVec.y - sensorSize / 2);
		}
		if (transform.position.x < 0 && transform.position.y < 0) {
			transform.position = new Vector2 (_cameraViewMinLocVec.x + sensorSize / 2,
				_cameraViewMinLocVec.y + sensorSize / 2);
		}

	}



	void OnTriggerStay2D(Collider2D collider_) {
		if (collider_.tag == "Player") {
			_counter++;
			// Counts physics steps while the player stays inside. After 181 steps an enemy spawns
			// and the counter drops to -420, so the next spawn needs 601 more steps.
			if (_counter > 180) {
				_counter = - 420;
				_mainController.spawnEnemyThroughSensor ();
			}
		}
	}

	void OnTriggerExit2D(Collider2D collider_) {
		if (collider_.tag == "Player") {
			// Leaving resets the count to 0, which also clears that longer cooldown.
			_counter = 0;
		}
	}



	// =============================================


}
