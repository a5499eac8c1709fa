/*
 * Moves one sprite particle for a fixed number of frames. Velocity, uniform scale and colour each
 * change linearly from the start value to the end value over its lifetime. The spawner calls init
 * first, then any of setVelocity, setColor and setScale, and last ready. Until ready is called the
 * particle stays still, but it still ages out and is destroyed. setColor must follow init, because
 * it uses the SpriteRenderer that init fetches.
 */
using UnityEngine;

public class Particle : MonoBehaviour {
		SpriteRenderer _sr;
	
		Vector2 _location;
		Vector2 _velocity;
		Vector2 _acceleration;
		float _lifeTimeFps;
		float _ageFps;
	
		Vector2 _startVelocty;
		Vector2 _endVelocity;
		
		/// <summary>
		/// The white defaults and the scale of 1 mean that any property left unset produces a zero
		/// change per frame.
		/// </summary>
		Color _startColor = new Color(1f, 1f, 1f, 1f);
		Color _endColor = new Color(1f, 1f, 1f, 1f);
		
		float _startScale = 1f;
		float _endScale = 1f;
		
		bool _ready;
	
		
		public void init(Vector2 location_, float lifeTimeFps_){
				_ready = false;
				_sr = this.gameObject.GetComponent<SpriteRenderer> ();
				_lifeTimeFps = lifeTimeFps_;
				_location = location_;
				transform.position = _location;
		}
		
		public void setVelocity(Vector2 startVelocity_, Vector2 endVelocty_){
				_velocity = startVelocity_;
				_startVelocty = startVelocity_;
				_endVelocity = endVelocty_;
		}
		
		public void setColor(Color startColor_, Color endColor_){
				_sr.color = startColor_;
				_startColor = startColor_;
				_endColor = endColor_;
		}
		
		public void setScale(float startScale_, float endScale_){
				transform.localScale = new Vector3(startScale_, startScale_, startScale_);
				_startScale = startScale_;
				_endScale = endScale_;
		}
		
		public void ready(){ _ready = true; }
	
		void Update () {
				// Once its lifetime has passed, or on its first update for a zero or negative lifetime,
				// the particle is destroyed before any division by it.
				if(_lifeTimeFps <= _ageFps){
				 		_ready = false;
						Destroy(this.gameObject);
				}
				if(!_ready){ return; }
				checkProperties();
				
				// MOVE
				float resistanceX = (_endVelocity.x - _startVelocty.x) / _lifeTimeFps;
				float resistanceY = (_endVelocity.y - _startVelocty.y) / _lifeTimeFps;
				_velocity.x += resistanceX;
				_velocity.y += resistanceY;
				
				// SCALE
				float scaleResistance = (_endScale - _startScale)/_lifeTimeFps;
				transform.localScale = new Vector3(transform.localScale.x + scaleResistance,
				                                   transform.localScale.y + scaleResistance,
				                                   transform.localScale.z + scaleResistance);
				
				// COLOR
				float colorResistanceR = (_endColor.r - _startColor.r)/_lifeTimeFps;
				float colorResistanceG = (_endColor.g - _startColor.g)/_lifeTimeFps;
				float colorResistanceB = (_endColor.b - _startColor.b)/_lifeTimeFps;
				float colorResistanceA = (_endColor.a - _startColor.a)/_lifeTimeFps;
				// The step is added to the renderer's current colour, so anything else that
				// changes the colour shifts the rest of the fade.
				_sr.color = new Color(_sr.color.r + colorResistanceR,
				                              _sr.color.g + colorResistanceG,
				                              _sr.color.b + colorResistanceB,
				                              _sr.color.a + colorResistanceA);
				
				display();
				// Age advances only while the particle is ready, so a particle that is never
				// readied is removed on its first update only when its lifetime is zero or less.
				_ageFps += 1;
		}
		
		void checkProperties(){
				_location = this.transform.position;
		}
		
		void display(){
				_location += _velocity;
				transform.position = _location;
		}		
}
