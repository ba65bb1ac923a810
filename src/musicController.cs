/*
 * Plays the clip at the given index once through this object's AudioSource.
 */
using UnityEngine;

public class musicController : MonoBehaviour {

	public AudioClip[] sounds;

	public void PlaySound(int index, float volume)
	{
		GetComponent<AudioSource> ().PlayOneShot (sounds [index], volume);
	}
}
