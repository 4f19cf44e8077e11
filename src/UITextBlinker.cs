/*
 * Blinks a UI text forever. Each cycle waits interval seconds, fades the alpha from 1 toward 0
 * over one interval, then back up over another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UITextBlinker : MonoBehaviour {
	[SerializeField]
	private Text text;

	[SerializeField]
	private float interval = 1f;

	// Use this for initialization
	IEnumerator Start () {
		while (true) {
			yield return new WaitForSeconds(interval);

			// With interval 1, one cycle takes about 3 seconds: 1 visible, 1 fading out, 1 fading
			// in.
			float startTime = Time.time;
			float endTime = startTime + interval;
			while (Time.time < endTime) {
				float progress = (Time.time - startTime) / interval;
				SetAlpha(1f - progress);
				yield return new WaitForEndOfFrame();
			}


			startTime = Time.time;
			endTime = startTime + interval;
			while (Time.time < endTime) {
				float progress = (Time.time - startTime) / interval;
				SetAlpha(progress);
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForEndOfFrame();
		}
	}

	void SetAlpha(float a) {
		Color c = text.color;
		c.a = a;
		text.color = c;
	}
}
