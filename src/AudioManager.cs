/*
 * Keeps one sound player across scenes: the first instance becomes the static instance and
 * survives scene loads. Each of its methods plays one assigned clip once on the object's
 * AudioSource.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public static AudioManager instance;

	public AudioClip buttonClickClip;
	public AudioClip coinAddClip;
	public AudioClip coinPayClip;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}

	public void ButtonClickAudio () {
		GetComponent<AudioSource> ().PlayOneShot (buttonClickClip);
	}

	public void CoinAddAudio () {
		GetComponent<AudioSource> ().PlayOneShot (coinAddClip);
	}

	public void CoinPayAudio () {
		GetComponent<AudioSource> ().PlayOneShot (coinPayClip);
	}
}
