/*
 * Creates one-shot emitters under this object. Each method loads a prefab by name from Resources,
 * instantiates it at the controller's position, resets it with init, parents it here and only then
 * calls emitParticles, since init would clear the armed flag if it ran afterwards. The three
 * smallExplode methods differ only in prefab name and all expect a Particles02explode component; a
 * prefab without the requested component makes GetComponent return null and the next call throw.
 */
using UnityEngine;

public class ParticlesController : MonoBehaviour {
	
	/// <summary>
	/// Uses the base Particles component, so particles spread within a 140-degree cone around
	/// direction_.
	/// </summary>
	public void emitParticles(Vector2 location_, Vector2 direction_)
	{
		GameObject prefab = (GameObject)Resources.Load ("Particles");
		GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
		Particles p = go.GetComponent<Particles> ();
		p.init ();
		p.transform.parent = this.transform;
		p.emitParticles (location_, direction_);
	}
	public void emitParticles02explode(Vector2 location_, Vector2 direction_)
	{
		GameObject prefab = (GameObject)Resources.Load ("Particles02explode");
		GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
		Particles02explode p = go.GetComponent<Particles02explode> ();
		p.init ();
		p.transform.parent = this.transform;
		p.emitParticles (location_, direction_);
	}
	public void emitParticles03smallExplode(Vector2 location_, Vector2 direction_)
	{
		GameObject prefab = (GameObject)Resources.Load ("Particles03smallExplode");
		GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
		Particles02explode p = go.GetComponent<Particles02explode> ();
		p.init ();
		p.transform.parent = this.transform;
		p.emitParticles (location_, direction_);
	}
	public void emitParticles04smallExplode(Vector2 location_, Vector2 direction_)
	{
		GameObject prefab = (GameObject)Resources.Load ("Particles04smallExplode");
		GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
		Particles02explode p = go.GetComponent<Particles02explode> ();
		p.init ();
		p.transform.parent = this.transform;
		p.emitParticles (location_, direction_);
	}
	public void emitParticles05smallExplode(Vector2 location_, Vector2 direction_)
	{
		GameObject prefab = (GameObject)Resources.Load ("Particles05smallExplode");
		GameObject go = (GameObject)Instantiate (prefab, this.transform.position, Quaternion.identity);
		Particles02explode p = go.GetComponent<Particles02explode> ();
		p.init ();
		p.transform.parent = this.transform;
		p.emitParticles (location_, direction_);
	}
}
