/*
 * Each frame, puts its object on a circle of radius _radius about the world origin, timed by
 * Time.time minus the delay given to init.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {
	
	
	private float _time;
	
	private float _radius;
	private float _delay;
	private float _speed;
	
	
	private Vector2 _location;
	
	private float _a;//minus(floating) value
	
	
	void Start() {
		
		
	}
	
	
	public void init(float delay_,float speed_,float radius_){
		_radius = radius_;
		_delay = delay_;
		_speed = speed_;
	}
	
	void Update() {
	
		
		_time = Time.time-_delay;
		
		

		//マイナス数　円を2等分して閉じるので
		_a = -1f*Mathf.Cos(_time*_speed-Mathf.PI/2+Mathf.PI/4+20f*Mathf.Deg2Rad)+1f;
		
		// With φ = time·speed + _a, this is (r·sin φ, r·cos φ): clockwise from the top for
		// positive speed.
		_location.x = _radius* Mathf.Cos(_time*_speed-Mathf.PI/2+_a);
		_location.y = _radius* Mathf.Sin(_time*_speed+Mathf.PI/2+_a);
		
		
		transform.position = _location;
		
	}
}
