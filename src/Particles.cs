/*
 * Emits particle prefabs on evenly spaced frames for _emitTimeFps frames, then destroys itself
 * once _particleLifeTimeFps more frames pass, taking its parented particles with it. init must
 * come before emitParticles, which arms Update.
 */
using UnityEngine;

public class Particles : MonoBehaviour {

	public Vector2 _location;
	public Vector2 _direction;

	bool _ready;
	float _counterFps;

	public int _particleCountPerOneEmit;
	public float _emitTimeFps;
	public float _emitRate;
	public float _particleLifeTimeFps;
	public Color _startColor;
	public Color _endColor;

	public void init()
	{
		this._ready = false;
		this._counterFps = 0f;
	}
	public void emitParticles(Vector2 location_, Vector2 direction_)
	{
		this._location = location_;
		this._direction = direction_;
		this._ready = true;
	}
	/// <summary>
	/// Rotates the stored direction by a random -70 to 70 degrees and changes its length by up to
	/// 0.05.
	/// </summary>
	public virtual void emit()
	{
		for (int i=0; i < this._particleCountPerOneEmit; i++) {
			GameObject prefab = (GameObject)Resources.Load ("Particle");
			GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
			Particle p = go.GetComponent<Particle> ();

			p.init (this._location, this._particleLifeTimeFps);
			float z = Random.Range (-70f, 70f);
			Vector2 posV = Quaternion.Euler (0f, 0f, z) * this._direction;
			float deltaMag = Random.Range (-0.05f, 0.05f);
			float currentMag = posV.magnitude + deltaMag;
			posV.Normalize ();
			posV *= currentMag;
			p.setVelocity (posV, posV * 0.01f);
			p.setScale (0.5f, 1f);
			p.setColor (this._startColor, this._endColor);
			
			p.ready ();
			p.transform.parent = this.transform;
		}
	}
	void Update () {
		if (this._counterFps >= this._emitTimeFps) {
			this._ready = false;
			if(this._counterFps >= this._emitTimeFps + this._particleLifeTimeFps)
			{
				Destroy(this.gameObject);
			}
		}else if (this._ready == false) {
			return;
		} else if (this._counterFps % (this._emitTimeFps / this._emitRate) == 0f) {
			emit ();
		}
		this._counterFps++;
	}
}
