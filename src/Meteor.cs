/*
 * Drives one meteor, which is a rock that drifts, spins, bounces inside the camera view and breaks
 * when bullets bring its life to zero. Meteors calls one of the two init overloads right after it
 * creates the object: one for a fresh rock that glides in from off-screen, and one for a child
 * fragment spawned where its parent broke. Update first re-reads the transform. It then either
 * slides the rock in with its start velocity or, once it may move, applies the hit flash, velocity
 * and edge bounce. On destruction the rock asks Meteors to spawn its children and then to remove
 * every flagged rock. Life and the number of children come from LvDesigner for the stage level and
 * size.
 */
using UnityEngine;

public class Meteor : MonoBehaviour {
		
		// Set in the Init.
		private SpriteRenderer _sr;
		private CircleCollider2D _cc2d;
		GameObject _go_sc;
		SoundController _sc;
		GameObject _go_pc;
		ParticlesController _pc;
		GameObject _go_ms;
		Meteors _ms;
		GameObject _go_mainNode;
		
		private GameObject _go_mainController;
		private MainController _mainController;
		private GameObject _go_ld;
		private LvDesigner _ld;
		
		
		private Vector2 _location;
		private Vector2 _velocity;
		private Vector2 _acceleration;
		private float _rotation;
		private float _rotVelocity;
		private int _size;
		private int _life;
		private int _stageLv;
		
		private int _spawnCount;
		/// <summary>
		/// Set by a bullet hit; hitEffect shows the hit colour while it is set, counting frames in
		/// the field below.
		/// </summary>
		private bool _hitFlag;
		private int _counterFpsForChangingColorByHit;
		/// <summary>
		/// With 4, the hit colour is seen for four moving frames: the counter reaches 1 to 4 with
		/// the flash on, and on the fifth frame it goes past 4 and the colour is reset.
		/// </summary>
		private int _durationFpsChangingColorByHit = 4;
		private Color _defaultColor;
		
		/// <summary>
		/// The world-space corners of the viewport, cached once at init, so the bounce uses the
		/// view as it was then.
		/// </summary>
		private Vector2 _cameraViewMaxLocVec;
		private Vector2 _cameraViewMinLocVec;
		
		/// <summary>
		/// Set only when life reaches zero; Meteors.deleteMeteor destroys every rock with this
		/// flag, and damageCompute ignores later hits.
		/// </summary>
		private bool _destroyFlag;
		/// <summary>
		/// While set, Update moves the rock by _startVelocity alone, with no bounce or hit flash.
		/// </summary>
		private bool _appearingFlag;
		private Vector2 _startVelocity;
		private bool _permitMoveFlag;

	void initGoAndComp(){
		_sr = this.gameObject.GetComponent<SpriteRenderer> ();
		_cc2d = this.gameObject.GetComponent<CircleCollider2D> ();
		
		_go_sc = GameObject.Find ("SoundController");
		_sc = _go_sc.GetComponent<SoundController> ();
		_go_mainNode = GameObject.Find ("MainNode");
		_go_pc = GameObject.Find ("ParticlesController");
		_pc = _go_pc.GetComponent <ParticlesController> ();
		_go_ms = GameObject.Find("Meteors");
		_ms = _go_ms.GetComponent<Meteors>();
		_go_mainController = GameObject.Find ("MainController");
		_mainController = _go_mainController.GetComponent<MainController> ();
		_go_ld = GameObject.Find ("LvDesigner");
		_ld = _go_ld.GetComponent<LvDesigner> ();
	}
		
		/// <summary>
		/// Sets up a freshly spawned rock. It starts in the appearing state and may not move on its
		/// own until setPermitMoveFlag(true) is called. Its drift velocity is random in the range
		/// ±maxSpawnSpeed_ on each axis, and _spawnCount_ picks its colour.
		/// </summary>
		public void init(Vector2 location_,int size_, int spawnCount_, float maxSpawnSpeed_, int stageLv_, Vector2 startVelocity_){
				initGoAndComp();
				
				_location = location_;
				_velocity = new Vector2( Random.Range(-maxSpawnSpeed_, maxSpawnSpeed_),
				                         Random.Range(-maxSpawnSpeed_, maxSpawnSpeed_));
				_acceleration = new Vector2(0, 0);
				_rotation = Random.Range(0,360);
				_rotVelocity = Random.Range(-1.0f, 1.0f);
				_size = size_;
				_spawnCount = spawnCount_;

				// decideColor needs _sr, which initGoAndComp has just set, and it records the
				// chosen colour as _defaultColor for the hit flash to return to.
				decideSize();
				decideColor ();
				
				// _stageLv and _size must both be set before decideLife, because LvDesigner looks
				// life up by those two values.
				_stageLv = stageLv_;
				_life = decideLife ();
				
				transform.position = _location;
				transform.rotation = Quaternion.Euler (0, 0, _rotation);
		
				_cameraViewMaxLocVec = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
				_cameraViewMinLocVec = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
				
				_appearingFlag = true;
				_startVelocity = startVelocity_;
				_permitMoveFlag = false;
		
				iTween.Init (this.gameObject);
				run_iTweenFading();
		}
		
		/// <summary>
		/// Sets up a fragment one size smaller than its parent, in the parent's colour. It may move
		/// at once. Meteors only calls this for parents larger than size 1, so _size is at least 1
		/// and the division below never divides by zero.
		/// </summary>
		public void init(Vector2 location_, int parentSize_, Color parentColor_, int stageLv_){
				initGoAndComp();
				
				_size = parentSize_-1;		// reAdd.
				
				_location = location_;
				// Smaller fragments fly faster. For a parent of size 3, _size is 2, speedScale is
				// 0.025, and the spin range is 1 + 30 × 0.025 = ±1.75 degrees per frame.
				float speedScale = 0.05f / _size;
				_velocity = new Vector2( Random.Range(-speedScale, speedScale),
				                         Random.Range(-speedScale, speedScale));
				_acceleration = new Vector2(0, 0);
				_rotation = Random.Range(0,360);
				float rotVelocityScale = 1f + 30f * speedScale;
				_rotVelocity = Random.Range(-rotVelocityScale,rotVelocityScale);
				
				decideSize ();
				_sr.color = parentColor_;
				_defaultColor = _sr.color;
				
				_stageLv = stageLv_;
				_life = decideLife ();
				
				transform.position = _location;
				transform.rotation = Quaternion.Euler (0, 0, _rotation);
				
				_cameraViewMaxLocVec = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
				_cameraViewMinLocVec = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
				
				_appearingFlag = false;
				_permitMoveFlag = true;
				
				iTween.Init (this.gameObject);
				run_iTweenFading();
		}
		
		public void setAppearingFlag(bool flag_){
				_appearingFlag = flag_;
		}
		
		public void setPermitMoveFlag(bool flag_){
				_permitMoveFlag = flag_;
		}

		/// <summary>
		/// Enemy contact only plays a sound and shakes MainNode. Bullet hits start the flash and
		/// cost one life through damageCompute.
		/// </summary>
		void OnTriggerEnter2D(Collider2D collider_){
				if (collider_.tag == "Player") {
				}
				if (collider_.tag == "Enemy") {
						_sc.effectHit01random(); 
						iTween.ShakePosition(_go_mainNode, iTween.Hash("x", 0.1f,
						                                                                       "y", 0.3f,
						                                                                       "time", 0.1f));
				}
				if (collider_.tag == "BulletP" || collider_.tag == "BulletE") {
						_hitFlag = true;
						// The last hit skips this sound and shake, because damageCompute plays the
						// explosion and its larger shake instead.
						if(_life > 1){ 
								_sc.effectHit01random(); 
								iTween.ShakePosition(_go_mainNode, iTween.Hash("x", 0.1f,
										                                                       "y", 0.3f,
										                                                       "time", 0.1f));
						}
						if(_life == 1 && collider_.tag == "BulletP"){ _mainController.comboCountUp (); }		// For early destroying case.
						damageCompute();
				}
		}
		
		/// <summary>
		/// Runs once per frame. All motion is in world units per frame, not per second.
		/// </summary>
		void Update () {	
				
				// Re-reading the transform keeps any position change made to it since the last
				// frame, instead of overwriting it with the stored _location.
				checkProperties ();
				
				if(_appearingFlag){
						_location += _startVelocity;
						display ();
						return;
				}
				
				if(!_permitMoveFlag){ return; }
				
				hitEffect ();
				_velocity += _acceleration;
				_location += _velocity;
				
				checkWorldEdgeBounce ();
				
				display ();				
		}
		
		void checkProperties(){
				_location = this.transform.position;
		}
		
		void display(){
				transform.position = _location;
				transform.Rotate (new Vector3(0,0,_rotVelocity));
		}
		
		void checkWorldEdge(){
				SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer> ();
				Vector2 spriteSize = sr.bounds.size;
				float maxScale = (spriteSize.x/2)-0.5f;
				Vector2 cameraPosMax = _cameraViewMaxLocVec + new Vector2(maxScale, maxScale);
				Vector2 cameraPosMin = _cameraViewMinLocVec + new Vector2(-maxScale, -maxScale);
				
				float minScale = (spriteSize.x/2)-0.8f;
				Vector2 invisiblePosMax = _cameraViewMaxLocVec + new Vector2(minScale, minScale);
				Vector2 invisiblePosMin = _cameraViewMinLocVec + new Vector2(-minScale, -minScale);
				
				if (_location.x > cameraPosMax.x) { _location.x = invisiblePosMin.x; }
				if (_location.x < cameraPosMin.x) { _location.x = invisiblePosMax.x; }
				if (_location.y > cameraPosMax.y) { _location.y = invisiblePosMin.y; }
				if (_location.y < cameraPosMin.y) { _location.y = invisiblePosMax.y; }
		}
		
		/// <summary>
		/// Clamps the rock inside the cached view, inset by a margin, and reverses the velocity
		/// component that crossed. For a collider radius of 1 and a scale of 1.0, the margin is 1/2
		/// × 1.0 × 1.7 = 0.85 units from each edge.
		/// </summary>
		void checkWorldEdgeBounce(){
				float colliderRad = _cc2d.radius;
				float invisibleRad = (colliderRad/2.0f) * transform.localScale.x * 1.7f;
				Vector2 cameraPosMax = _cameraViewMaxLocVec + new Vector2(-invisibleRad, -invisibleRad);
				Vector2 cameraPosMin = _cameraViewMinLocVec + new Vector2(invisibleRad, invisibleRad);						
			
				if (_location.x > cameraPosMax.x) { _location.x = cameraPosMax.x;  _velocity.x *= -1f; }
				if (_location.x < cameraPosMin.x) { _location.x = cameraPosMin.x;  _velocity.x *= -1f;  }
				if (_location.y > cameraPosMax.y) { _location.y = cameraPosMax.y;  _velocity.y *= -1f;  }
				if (_location.y < cameraPosMin.y) { _location.y = cameraPosMin.y;  _velocity.y *= -1f;  }					
		}
		
		/// <summary>
		/// Order matters: children are spawned from this rock's location and colour before the flag
		/// is set and Meteors removes it. A rock already broken, e.g. by another bullet in the same
		/// frame, takes no more hits.
		/// </summary>
		private void damageCompute(){
				// Guards against a second bullet in the same frame, since the first one already
				// spawned children and raised the destroy flag.
				if(_destroyFlag){ return; }
				_life -= 1;
				_mainController.hitMeteor();
				if (_life <= 0) {
						if (_size == 1) {
								_sc.explosion02();
						} else {
								_sc.explosion01();
						}
						if (_size == 1) { _pc.emitParticles03smallExplode(_location, new Vector2(1f, 1f)); 
						} else { _pc.emitParticles02explode (_location, new Vector2 (1f, 1f));  }
						
						// The shake grows with size. A size-3 rock gives an amplitude of 0.2 + 0.3
						// = 0.5 over 0.1 × 3 = 0.3 seconds.
						float shakeScale = 0.2f + _size*0.1f;
						float shakeTime = 0.1f * _size;
						iTween.ShakePosition(_go_mainNode, iTween.Hash("x", shakeScale,
													                                           "y", shakeScale,
													                                           "time", shakeTime));
						if (_size > 1) {
							int childCount = devideCount(_size);
							// Children are passed this rock's _defaultColor, not its current
							// colour, so a flash on the killing hit is not inherited.
							_ms.reAddMeteor(_location, childCount, _size, _defaultColor, _stageLv);
						}
						_mainController.breakMeteor(_size);
						_destroyFlag = true;
						// deleteMeteor removes every rock with the flag set, so this call must
						// come after the flag is raised.
						_ms.deleteMeteor ();
						
						// Only the smallest rocks may carry a pearl. LvDesigner names it for the
						// stage, the value "none" means there is none, and the found object is
						// moved here before further pearl appearance is switched off.
						if(_size == 1){
							string pearlName = _ld.get_pearlName_byMeteor(_stageLv);
							if(pearlName != "none"){
								GameObject go_pearl = GameObject.Find(pearlName);
								if(go_pearl != null){
									go_pearl.transform.position = _location;
									_ld.setPermitPearlAppear(false);
								}
							}
						}
				}
		}
		
		public bool getDestroyFlag(){
				return _destroyFlag;
		}
		
		public Vector2 getLocation(){
				return _location;
		}
		
		/// <summary>
		/// Gives the collider radius in world units, scaled by the x scale set in decideSize.
		/// </summary>
		public float getColliderRadius(){
				return _cc2d.radius * transform.localScale.x;
		}

		public int getSize(){
				return _size;
		}
		
		private int devideCount(int parentSize_){
				int devideValue = _ld.get_devideCount(_stageLv, parentSize_);
				return devideValue;
		}
		
		private int decideLife(){
				int lifeValue = _ld.get_life (_stageLv, _size);
						
				return lifeValue;
		}
		
		/// <summary>
		/// Maps sizes 1 to 4 to uniform scales of 0.3, 0.6, 1.0 and 1.6. Any other size keeps the
		/// prefab's scale.
		/// </summary>
		private void decideSize(){
				float setSizeScale;
				if(_size == 1){ setSizeScale = 0.3f; transform.localScale = new Vector3(setSizeScale, setSizeScale, setSizeScale); }
				if(_size == 2){ setSizeScale = 0.6f; transform.localScale = new Vector3(setSizeScale, setSizeScale, setSizeScale); }
				if(_size == 3){ setSizeScale = 1.0f; transform.localScale = new Vector3(setSizeScale, setSizeScale, setSizeScale); }
				if(_size == 4){ setSizeScale = 1.6f; transform.localScale = new Vector3(setSizeScale, setSizeScale, setSizeScale); }
		}
		
		private void decideColor(){
				int colorType = 1;
				// colorType is fixed at 1, so only this branch runs. Spawn counts 0, 1 and 2
				// modulo 3 give cyan, pink and yellow-green in turn.
				if(colorType == 1){
					int colorTypeSum = 3;
					if(_spawnCount % colorTypeSum == 0){ _sr.color = new Color(0f, 1f, 1f); }
					if(_spawnCount % colorTypeSum == 1){ _sr.color = new Color(1f, 81f/255f, 1f); }
					if(_spawnCount % colorTypeSum == 2){ _sr.color = new Color(222f/255f, 1f, 0f); }
					if(_spawnCount % colorTypeSum == 3){ _sr.color = new Color(200f/255f, 40f/255f, 1f); }
					if(_spawnCount % colorTypeSum == 4){ _sr.color = new Color(50f/255f, 1f, 0f); }
				}else if(colorType == 2){
					int colorTypeSum = 3;
					if(_spawnCount % colorTypeSum == 0){ _sr.color = new Color(1f, 0f, 88f/255f); }
					if(_spawnCount % colorTypeSum == 1){ _sr.color = new Color(200f/255f, 40f/255f, 1f); }
					if(_spawnCount % colorTypeSum == 2){ _sr.color = new Color(50f/255f, 80f/255f, 1f); }	
				}
				_defaultColor = _sr.color;	
		}
		
		/// <summary>
		/// Called only from the moving part of Update, so a rock that is still appearing or not yet
		/// permitted to move shows no flash.
		/// </summary>
		private void hitEffect(){
				if(_hitFlag){
						_counterFpsForChangingColorByHit += 1;
						changeColorByHit();
						if(_counterFpsForChangingColorByHit > _durationFpsChangingColorByHit){
								_counterFpsForChangingColorByHit = 0;
								_hitFlag = false;
								changeColorDefault();
						}
				}
		}
		
		/// <summary>
		/// The flash colour is light cyan unless the default is one of two known colours. A cyan
		/// rock flashes yellow-green, and a yellow-green one flashes pink.
		/// </summary>
		private void changeColorByHit(){
				_sr.color  = new Color(0.5f,1f,1f);
				if(_defaultColor == new Color(0f,1f,1f)){ _sr.color = new Color(222f/255f, 1f, 0f); }
				if(_defaultColor == new Color(222f/255f, 1f, 0f)){ _sr.color = new Color(1f, 81f/255f, 1f); }
		}
		
		private void changeColorDefault(){
				_sr.color = _defaultColor;
		}
		
		private void run_iTweenFading(){
				this_anim01b ();
		}
		
		private void this_anim01(){
				iTween.ColorTo(this.gameObject, iTween.Hash("delay", 2.0f, "alpha", 0.4f, "time", 1.66f,
					                       		 "oncompletetarget", this.gameObject, "oncomplete", "this_anim02"));

		}
		private void this_anim02(){
				iTween.ColorTo(this.gameObject, iTween.Hash("alpha", 1.0f, "time", 0.66f,
						                   			"oncompletetarget", this.gameObject, "oncomplete", "this_anim01"));
		}
		private void this_anim01b(){
				// Loops the sprite's alpha towards 0.75 and back every 0.22 seconds, giving a
				// constant shimmer.
				iTween.ColorTo(this.gameObject, iTween.Hash("alpha", 0.75, "time", 0.22f, "looptype", "pingpong"));
		}
}
