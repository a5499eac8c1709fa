/*
 * Spawns Meteor prefabs from Resources, keeps a list of the live ones, and answers nearest-meteor
 * and count queries about them. kickStart must run before any other call, because the list stays
 * null until then. _counterSpawn counts fresh spawns, alternating their entry side and cycling
 * their colour. Broken rocks call reAddMeteor to spawn fragments and deleteMeteor to remove
 * themselves. addMeteor lets new rocks glide in, then ends their appearing state 12 frames later.
 */
using UnityEngine;
using System.Collections;

public class Meteors : MonoBehaviour {
	
		private ArrayList _GOInstances;
		private int _counterSpawn;
		
		/// <summary>
		/// The largest random drift speed on each axis, in units per frame, passed to fresh rocks.
		/// </summary>
		public float _maxSpawnSpeed;
	
		// Use this for initialization
		void Start () {
		}

		public void kickStart(){
				_GOInstances = new ArrayList();
				_counterSpawn = 0;
		}
		
		
		/// <summary>
		/// Each rock gets an entry point off-screen and a start velocity aimed at the world origin.
		/// Size 4 rocks enter from straight above or below. Others enter from an arc above or below
		/// the view.
		/// </summary>
		public void addMeteor(int count_, int size_, int stageLv_){
				for(int i=0; i<count_; i++){
						GameObject objPrefab = (GameObject)Resources.Load ("Meteor");
						GameObject go_meteor = (GameObject)Instantiate(objPrefab, transform.position, Quaternion.identity);
						Meteor meteor = go_meteor.GetComponent<Meteor>();
						Vector2 spawnLocation = new Vector2 (1f, 1f);
						if(size_ != 4){
								spawnLocation = decideSpawnLocation2();
						}else{
								spawnLocation = decideSpawnLocation3();
						}
						Vector2 startVelocity = decideStartVelociy(spawnLocation);
						meteor.init(spawnLocation, size_, _counterSpawn, _maxSpawnSpeed, stageLv_,startVelocity);
						meteor.transform.parent = this.transform;
						_GOInstances.Add (go_meteor);
						
						// Incremented after init, so the rock's colour and the next rock's side
						// follow from the counter's value before the increment.
						_counterSpawn += 1;
				}
				// After 12 frames the appearing flag is cleared on every listed rock, not only the
				// ones spawned in this call.
				StartCoroutine(DelayMethodFps(12, () =>
				        {
								setMeteorAppearingFlag(false);
								return;
						})
				);

		}
		
		/// <summary>
		/// Fragments all start at the parent's location. They do not advance _counterSpawn, so they
		/// do not affect later colours or sides.
		/// </summary>
		public void reAddMeteor(Vector2 location_, int count_, int parentSize_, Color parentColor_, int stageLv_){
				for(int i=0; i<count_; i++){
						GameObject objPrefab = (GameObject)Resources.Load ("Meteor");
						GameObject go_meteor = (GameObject)Instantiate(objPrefab, transform.position, Quaternion.identity);
						Meteor meteor = go_meteor.GetComponent<Meteor>();
						meteor.init(location_, parentSize_, parentColor_, stageLv_);
						meteor.transform.parent = this.transform;
						_GOInstances.Add (go_meteor);			
				}					
		}
		
		
		public void setMeteorAppearingFlag(bool flag_){
				for (int i=0; i<_GOInstances.Count; i++){
						GameObject go_meteor = (GameObject)_GOInstances[i];
						Meteor meteor = go_meteor.GetComponent<Meteor>();
						meteor.setAppearingFlag(flag_);
				}
		}
		
		public void setMeteorPermitMoveFlag(bool flag_){
				for (int i=0; i<_GOInstances.Count; i++){
						GameObject go_meteor = (GameObject)_GOInstances[i];
						Meteor meteor = go_meteor.GetComponent<Meteor>();
						meteor.setPermitMoveFlag(flag_);
				}				
		}
		
		
		private Vector2 decideSpawnLocation(){
				Vector2 vec;
				Vector2 cameraPosMax = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
				Vector2 cameraPosMin = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
				
				float scale = -1.4f;
				Vector2 invisiblePosMax = cameraPosMax + new Vector2(-scale, -scale);
				Vector2 invisiblePosMin = cameraPosMin + new Vector2(scale, scale);
				
				if (_counterSpawn % 4 == 0) {
						vec = new Vector2(Random.Range(invisiblePosMin.x, invisiblePosMax.x), invisiblePosMin.y);
				} else if (_counterSpawn % 4 == 1) {
						vec = new Vector2(invisiblePosMax.x, Random.Range(invisiblePosMin.y, invisiblePosMax.y));	
				} else if (_counterSpawn % 4 == 2) {
						vec = new Vector2(Random.Range(invisiblePosMin.x, invisiblePosMax.x), invisiblePosMax.y);
				} else {
						vec = new Vector2(invisiblePosMin.x, Random.Range(invisiblePosMin.y, invisiblePosMax.y));
				}
				return vec;
		}
		
		/// <summary>
		/// Places a rock straight above the origin on even counts and straight below it on odd
		/// counts, at a distance equal to the length of the view's top-right corner. For a corner
		/// at (3, 5), that is (0, ±5.83).
		/// </summary>
		private Vector2 decideSpawnLocation3(){
				Vector2 vec = new Vector2 (1f, 1f);
				Vector2 cameraPosMax = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));

				float scale = 0f;
				Vector2 invisiblePosMax = cameraPosMax + new Vector2(scale, scale);
				
				float stateScale = 1f;
				Vector2 top = invisiblePosMax * stateScale;
				
				if (_counterSpawn % 2 == 0) {
						vec = new Vector2(0f, 1f);
						vec.Normalize();
						vec *= top.magnitude;						
				} else if (_counterSpawn % 2 == 1) {
						vec = new Vector2(0f, -1f);
						vec.Normalize();
						vec *= top.magnitude;
				}
				return vec;
		}
		
		/// <summary>
		/// Scales the top-right corner and the point (min.x, max.y) by 1.1 to get two headings. It
		/// then picks a random heading between them, inset 10 degrees from each, and flips it to
		/// the opposite side on odd counts. For a view from (-3, -5) to (3, 5), the headings are
		/// 59° and 121°, so degSin is 62 − 20 = 42. top is turned to 69°, and the rock lands at 69°
		/// to 111° (even counts) or 249° to 291° (odd), about 6.41 units out.
		/// </summary>
		private Vector2 decideSpawnLocation2(){
				Vector2 vec = new Vector2 (1f, 1f);
				Vector2 cameraPosMax = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
				Vector2 cameraPosMin = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
				
				float scale = 0f;
				Vector2 invisiblePosMax = cameraPosMax + new Vector2(scale, scale);
				Vector2 invisiblePosMin = cameraPosMin + new Vector2(-scale, -scale);
				
				float stateScale = 1.1f;
				Vector2 top = invisiblePosMax * stateScale;
				Vector2 right = new Vector2(invisiblePosMin.x, invisiblePosMax.y); right *= stateScale;
				
				float sin = heading2D(right) - heading2D(top);
				float degSin = sin * Mathf.Rad2Deg;
				float localScale = 10f;
				degSin -= 2f * localScale;
				top = rotateVectorByDeg (top, localScale);
				
				if (_counterSpawn % 4 == 0 || _counterSpawn % 4 == 2) {
						vec = top;
						vec = rotateVectorByDeg (vec, Random.Range (0f, degSin));
				} else if (_counterSpawn % 4 == 1 || _counterSpawn % 4 == 3) {
						vec = top;
						vec = rotateVectorByDeg (vec, Random.Range (0f, degSin));
						vec *= -1f;
				}
				return vec;
		}
		
		/// <summary>
		/// Points from the spawn location to the world origin at a fixed 0.27 units per frame,
		/// whatever the distance.
		/// </summary>
		Vector2 decideStartVelociy(Vector2 location_){
				Vector2 origin = new Vector2(0f, 0f);
				Vector2 o2l = origin - location_;
				o2l.Normalize();
				float speedScale = 0.27f;
				o2l *= speedScale;
				return o2l;
		}
		
		/// <summary>
		/// Returns radians in the range from -π to π.
		/// </summary>
		public float heading2D(Vector2 vec_){
		    float angle = Mathf.Atan2(vec_.y, vec_.x);
		    return angle;
		}			
		
		/// <summary>
		/// Turns a vector by deg_ degrees counter-clockwise while keeping its length.
		/// </summary>
		private Vector2 rotateVectorByDeg(Vector2 vec_, float deg_){
				float rad = deg_ * Mathf.Deg2Rad;
				float headingRad = heading2D(vec_) + rad;
				Vector2 rotVec = new Vector2 ( Mathf.Cos(headingRad), Mathf.Sin(headingRad) );
				rotVec.Normalize();
				rotVec *= vec_.magnitude;
				return rotVec;
		}
		
		public void deleteMeteor(){
				// Iterates backwards so that RemoveAt does not shift an unvisited entry into the
				// index just checked.
				for(int i=_GOInstances.Count-1; i>=0; i--){
						GameObject go_meteor = (GameObject)_GOInstances[i];
						Meteor meteor = go_meteor.GetComponent<Meteor>();
						if(meteor.getDestroyFlag()){
								Destroy(go_meteor);
								_GOInstances.RemoveAt(i);
						}
				}
		}
		
		public int getMeteorsCount(){
				return _GOInstances.Count;
		}
		
		/// <summary>
		/// Distances are capped at 100, so the result is 100 when every rock is farther away. An
		/// empty list gives 0.
		/// </summary>
		public float getMinDistFrom(Vector2 loc_){
				float minDist = 100.0f;
				if(_GOInstances.Count > 0){
						for(int i=0; i<_GOInstances.Count; i++){
								GameObject go_meteor = (GameObject)_GOInstances[i];
								Meteor meteor = go_meteor.GetComponent<Meteor>();
								Vector2 distLoc = (meteor.getLocation() - loc_);
								if(distLoc.magnitude < minDist){
										minDist = distLoc.magnitude;
								}
						}
				}else{
						minDist = 0.0f;
				}
				return minDist;
		}
		
		/// <summary>
		/// Returns the zero vector when the list is empty or no rock is within 100 units.
		/// </summary>
		public Vector2 getNearMeteorLocFrom(Vector2 loc_){
				float dist = 100.0f;
				Vector2 merteorLoc = new Vector2(0f, 0f);
				if(_GOInstances.Count > 0){
						for(int i=0; i<_GOInstances.Count; i++){
								GameObject go_meteor = (GameObject)_GOInstances[i];
								Meteor meteor = go_meteor.GetComponent<Meteor>();
								Vector2 meteorLoc = meteor.getLocation();
								Vector2 distLoc = meteorLoc - loc_;
								if(distLoc.magnitude < dist){
										dist = distLoc.magnitude;
										merteorLoc = meteorLoc;
								}
						}
				}else{
						merteorLoc = new Vector2(0f, 0f);
				}
				return merteorLoc;
		}
		
		/// <summary>
		/// Skips size-1 rocks, so it also returns the zero vector when only the smallest rocks
		/// remain nearby.
		/// </summary>
		public Vector2 getNearMeteorExceptSmallLocFrom(Vector2 loc_){
				float dist = 100.0f;
				Vector2 merteorLoc = new Vector2(0f, 0f);
				if(_GOInstances.Count > 0){
						for(int i=0; i<_GOInstances.Count; i++){
								GameObject go_meteor = (GameObject)_GOInstances[i];
								Meteor meteor = go_meteor.GetComponent<Meteor>();
								if(meteor.getSize() != 1){
										Vector2 meteorLoc = meteor.getLocation();
										Vector2 distLoc = meteorLoc - loc_;
										if(distLoc.magnitude < dist){
												dist = distLoc.magnitude;
												merteorLoc = meteorLoc;
										}
								}
						}
				}else{
						merteorLoc = new Vector2(0f, 0f);
				}
				return merteorLoc;
		}
		
		/// <summary>
		/// Packs the nearest rock's position into x and y and its world collider radius into z. The
		/// search cap here is 10000.
		/// </summary>
		public Vector3 getNearMeteorLocAndRadius(Vector2 loc_){
				float dist = 10000.0f;
				Vector2 merteorLoc = new Vector2(0f, 0f);
				float meteorRad = 0f;
				if(_GOInstances.Count > 0){
						for(int i=0; i<_GOInstances.Count; i++){
								GameObject go_meteor = (GameObject)_GOInstances[i];
								Meteor meteor = go_meteor.GetComponent<Meteor>();
								Vector2 meteorLoc = meteor.getLocation();
								Vector2 distLoc = meteorLoc - loc_;
								if(distLoc.magnitude < dist){
										dist = distLoc.magnitude;
										merteorLoc = meteorLoc;
										meteorRad = meteor.getColliderRadius();
								}
						}
				}else{
						merteorLoc = new Vector2(0f, 0f);
						meteorRad = 0f;
				}
				return new Vector3(merteorLoc.x, merteorLoc.y, meteorRad);
		}

		/// <summary>
		/// Each yield of null waits one frame, so the action runs after delayFrameCount frames.
		/// </summary>
		private IEnumerator DelayMethodFps(int delayFrameCount, System.Action action)
		{
				for(int i=0; i<delayFrameCount; i++) yield return null;
				action();
		}
}
