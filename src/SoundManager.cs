/*
 * Keeps the last woken instance in a static and plays clips through its own AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	private void Awake(){
		instance = this;
	}

	//背景音樂
	public void PlayBGM(AudioClip clip){
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}
