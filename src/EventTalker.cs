/*
 * A talker that shows its messages as soon as the scene starts. Once the message window closes, it
 * waits, fades the screen out, and loads another scene, either replacing the current one or adding
 * to it.
 */
using UnityEngine;
using System.Collections;

public class EventTalker : Talker {
	[SerializeField]
	private string scene;
	[SerializeField]
	private bool sceneAdditive;
	[SerializeField]
	private float waitTime = 1.0f;
	[SerializeField]
	private float fadeTime = 3.0f;

	IEnumerator Start() {
		onHide += delegate () {
			StartCoroutine(Begin());
		};
		// The end-of-frame wait lets other objects' Start run first, so MessageUI has hidden its
		// panels before Show.
		yield return new WaitForEndOfFrame();
		SingletonMonoBehaviour<MessageUI>.Instance.Show(this);
	}
	IEnumerator Begin() {
		yield return new WaitForSeconds(waitTime);
		SingletonMonoBehaviour<FadeUI>.Instance.Fade(0.0f, 1.0f, fadeTime);
		yield return new WaitForSeconds(fadeTime);

		if (sceneAdditive) {
			Application.LoadLevelAdditive(scene);
		}
		else {
			Application.LoadLevel(scene);
		}
	}
}
