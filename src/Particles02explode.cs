/*
 * Explosion emitter with the same Update timing as Particles, but each particle flies in a random
 * full-circle direction at 0.18 times the direction's length, jittered by up to 0.001, with no
 * second velocity term.
 */
using UnityEngine;

public class Particles02explode : Particles {
	public override void emit()
	{
		for (int i=0; i < this._particleCountPerOneEmit; i++) {
			GameObject prefab = (GameObject)Resources.Load ("Particle");
			GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
			Particle p = go.GetComponent<Particle> ();


			p.init (this._location, this._particleLifeTimeFps);
			float z = Random.Range (-180f, 180f);
			Vector2 posV = Quaternion.Euler (0f, 0f, z) * this._direction;
			float deltaMag = Random.Range (-0.001f, 0.001f);
			posV *= 0.18f;

			float currentMag = posV.magnitude + deltaMag;
			posV.Normalize ();
			posV *= currentMag;
			p.setVelocity (posV, posV * 0f);
			p.setScale (1.2f, 0.5f);
			p.setColor (this._startColor, this._endColor);
			
			p.ready ();
			p.transform.parent = this.transform;
		}
	}
}
