/*
 * Plays clips as one-shots through this object's AudioSource, skipping null clips.
 */
using UnityEngine;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	private AudioSource audioSource;

	void Awake() {
		audioSource = GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip) {
		if (clip == null) {
			return;
		}
		audioSource.PlayOneShot(clip);
	}
}
