/*
 * Plays a sound for each collision of the die, advancing through clips loaded in Start; PonerACero
 * resets the starting clip.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class DiceScript : MonoBehaviour
{
	AudioSource aSource;
	public AudioClip[] clip;
	int counter;
	public float angular = 100;
	// Use this for initialization
	void Start ()
	{
		aSource = gameObject.AddComponent<AudioSource> ();
		aSource.spatialBlend = 0;
		clip = Resources.LoadAll ("Audio/Dado", typeof(AudioClip)).Cast<AudioClip>().ToArray();
		GetComponent<Rigidbody>().maxAngularVelocity = angular;
	}

	void OnCollisionEnter (Collision other)
	{
        aSource.PlayOneShot (clip [counter], 1f);
		// Counter stops at the last clip, so later hits repeat it.
		if (counter < clip.Length - 1) {
			counter++;
		} 
	}

	public void PonerACero ()
	{
		counter = Random.Range (0, 3);
	}
}
