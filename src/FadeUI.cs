using UnityEngine.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen fade. A new Fade replaces one under way, so WarpFloor's fade-in can follow its
/// fade-out.
/// </summary>
public class FadeUI : SingletonMonoBehaviour<FadeUI> {
	[SerializeField]
	private Image image;

	public void Fade(float from, float to, float duration) {
		StopAllCoroutines();
		StartCoroutine(FadeCoroutine(from, to, duration));
	}
	IEnumerator FadeCoroutine(float from, float to, float duration) {
		float startTime = Time.time;
		float endTime = startTime + duration;

		// Alpha moves linearly from from to to; the assignment after the loop ends it exactly at to.
		while (Time.time < endTime) {
			float progress = (Time.time - startTime) / duration;
			SetAlpha(from + (to - from) * progress);
			yield return new WaitForEndOfFrame();
		}
		SetAlpha(to);
	}

	void SetAlpha(float a) {
		Color c = image.color;
		c.a = a;
		image.color = c;
	}
}
