/*
 * On start, moves moveTarget in a straight line to the target's position over duration seconds,
 * using the Player-tagged object when no target is set. The destination is read once, and the
 * moved object is destroyed afterwards when erase is set.
 */
using UnityEngine;
using System.Collections;

public class MoveTo : MonoBehaviour {
	[SerializeField]
	private Transform moveTarget;
	[SerializeField]
	private Transform target;
	[SerializeField]
	private float duration = 1f;
	[SerializeField]
	private bool erase = true;

	IEnumerator Start() {
		if (target == null) {
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}

		float startTime = Time.time;
		float endTime = startTime + duration;
		Vector3 from = moveTarget.position;
		Vector3 to = target.position;

		while (Time.time < endTime) {
			float progress = (Time.time - startTime) / duration;
			// Linear blend: at progress 0.25 the object is a quarter of the way from start to
			// destination.
			moveTarget.position = (1.0f - progress) * from + progress * to;
			yield return new WaitForEndOfFrame();
		}
		moveTarget.position = to;

		if (erase) {
			Destroy(moveTarget.gameObject);
		}
	}
}
