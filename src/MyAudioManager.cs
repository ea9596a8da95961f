/*
 * Plays sound effects by index from every asset loaded out of Resources/Audio/Buenos, through the
 * AudioSource already on the object. Index 1 is swapped for a random choice among 1, 12 and 13.
 * Indices past the loaded count only log a warning.
 */
using UnityEngine;

public class MyAudioManager : MonoBehaviour {

	private AudioSource aSource;
	private Object[] aClips;

	void Awake () {
	
		aSource = this.GetComponent<AudioSource>();
		aClips = Resources.LoadAll("Audio/Buenos");
	}
	
	public void PlaySoundEffect(int soundEffectNumber) {
		PlaySoundEffect(soundEffectNumber, 1.0f);
	}
	
	public void PlaySoundEffect(int soundEffectNumber, float volume) {
		if(soundEffectNumber == 1) {
			int[] soundsToChoose = new int[] {1, 12, 13};
			// Random.Range with ints excludes the upper bound, so one of the three entries is
			// picked.
			soundEffectNumber = soundsToChoose[Random.Range(0, soundsToChoose.Length)];
		}
		if(soundEffectNumber < aClips.Length)
			aSource.PlayOneShot((AudioClip)aClips[soundEffectNumber], volume);
		else
			Debug.Log("Warning: Estas intentado reproducir un clip que no existe");
	}
}
