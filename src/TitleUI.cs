/*
 * Title screen: ignores input for initDisableTime seconds, then waits for Return. It then plays
 * the decide sound, fades out over three seconds and loads the Opening scene.
 */
using UnityEngine;
using System.Collections;

public class TitleUI : MonoBehaviour {
	[SerializeField]
	private AudioClip decide;

	[SerializeField]
	private float initDisableTime = 1f;

	IEnumerator Start() {
		yield return new WaitForSeconds(initDisableTime);

		while (!Input.GetKey(KeyCode.Return)) {
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(ToOpening());
	}
	IEnumerator ToOpening() {
		if (decide != null) {
			SingletonMonoBehaviour<SoundManager>.Instance.Play(decide);
		}

		SingletonMonoBehaviour<FadeUI>.Instance.Fade(0f, 1f, 3f);
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel("Opening");
	}
}
