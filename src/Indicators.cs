/*
 * At start, spawns _countOfIndicator copies of the Resources prefab "Indicator", parents them here
 * and gives each a staggered delay.
 */
using UnityEngine;

public class Indicators : MonoBehaviour {
	
	
	public float _radius;
	public float _speed;
	public float _delayInterval;
	public int _countOfIndicator;//弱いインジケータ(downindicator)考慮
	
	
	void Start() {
	
		for (int i=0;i<_countOfIndicator;i++){
			
			GameObject indicatorPrefab = (GameObject)Resources.Load("Indicator");

		
			GameObject markInstance = (GameObject)Instantiate(indicatorPrefab, transform.position ,Quaternion.identity);
		
		
			Indicator indicator  = markInstance.GetComponent<Indicator>();
			
			// Indicator i lags by i·_delayInterval, e.g. 0, 0.5 and 1.0 seconds for an interval of
			// 0.5.
			indicator.init(_delayInterval*i,_speed,_radius);
			
			indicator.transform.parent = transform;
			
			
		}		
	}
	
	void Update() {

	}
}
