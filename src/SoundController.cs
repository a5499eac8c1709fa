/*
 * Plays game sound effects and looping background music from clips assigned in the inspector,
 * using three AudioSources on the same object. kickStart must run before any play method, and the
 * object needs at least three AudioSource components.
 */
using UnityEngine;


public class SoundController : MonoBehaviour {

	// --------------------------------------------------

	public AudioClip _effectExplosion01;
	public AudioClip _effectExplosion02;
	public AudioClip _effectHit01;
	public AudioClip _effectEnemySpawn01;
	public AudioClip _effectEnemyShoot01;
	public AudioClip _effectEnemyHit01;
	public AudioClip _bgmMain01;
	public AudioClip _effectBonus01;
	public AudioClip _effectBonus02;
	public AudioClip _effectFire01;
	public AudioClip _effectPlayerHit01;
	public AudioClip _effectPlayerExp01;
	private AudioSource _audioSource;
	private AudioSource _audioSource2;
	private AudioSource _audioSource3;
	

	public void kickStart () {
		// Sources are taken in component order: the first plays most one-shot effects, the second
		// the randomized hit, and the third the music.
		AudioSource[] audioSources = GetComponents <AudioSource>();
		_audioSource = audioSources [0];
		_audioSource2 = audioSources [1];
		_audioSource3 = audioSources [2];		
	}


	public void explosion01() {
		_audioSource.PlayOneShot (_effectExplosion01);
	}

	public void explosion02() {
		_audioSource.PlayOneShot (_effectExplosion02);
	}
		
	public void effectHit01() {
		_audioSource.PlayOneShot (_effectHit01);
	}


	public void effectHit01random () {
		_audioSource2.volume = 0.4f;
		// A new pitch between 0.7 and 1.3 is picked on each call and stays set on the second
		// source. Because this is a separate source, the effects on the first source keep their
		// own pitch.
		_audioSource2.pitch = Random.Range (0.7f, 1.3f);	//The amount of pitch variation
		_audioSource2.PlayOneShot (_effectHit01);
	}

	public void effectEnemySpawn01() {
		_audioSource.PlayOneShot (_effectEnemySpawn01);
	}

	public void effectEnemyShoot01() {
		_audioSource.PlayOneShot (_effectEnemyShoot01);
	}

	public void effectEnemyHit01() {
		_audioSource.PlayOneShot (_effectEnemyHit01);
	}
		

	public void bgmMain () {
		// Replaces the clip on the music source and restarts it in a loop; setBgmMainVolume
		// changes only this source.
		_audioSource3.clip = _bgmMain01;
		_audioSource3.loop = true;
		_audioSource3.Play ();
	}
	public void setBgmMainVolume (float v_) {
		_audioSource3.volume = v_;
	}
		

	public void effectBonus01() {
		_audioSource.PlayOneShot (_effectBonus01);
	}

	public void effectBonus02() {
		_audioSource.PlayOneShot (_effectBonus02);
	}

	public void effectFire01() {
		_audioSource.PlayOneShot (_effectFire01);
	}


	public void effectPlayerHit01() {
		_audioSource.PlayOneShot (_effectPlayerHit01);
	}

	public void effectPlayerExp01() {
		_audioSource.PlayOneShot (_effectPlayerExp01);
	}

		

}
