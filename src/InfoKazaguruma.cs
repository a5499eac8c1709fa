using UnityEngine;

public class InfoKazaguruma : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// This is one degree per frame, so the speed follows the frame rate: 60 degrees a second
		// at 60 fps.
		transform.Rotate(new Vector3(0,0,-1));
	
	}
}
