/*
 * Plays the selection sound on the object's first AudioSource; kickStart must be called before
 * selected01.
 */
using UnityEngine;


public class SoundTitleController : MonoBehaviour {

	// --------------------------------------------------

	public AudioClip _effectSelected01;
	private AudioSource _audioSource01;


	public void kickStart () {
		AudioSource[] audioSources = GetComponents <AudioSource>();
		_audioSource01 = audioSources [0];
	}


	public void selected01() {
		_audioSource01.PlayOneShot (_effectSelected01);
	}


}
