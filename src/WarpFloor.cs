/*
 * Teleports the player when a Player-tagged collider enters this trigger. The screen fades out for
 * a second and the UnityEvent runs. The player is then placed at dstPosition plus offset, the main
 * camera is moved onto the player, and the screen fades back in over a second.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class WarpFloor : MonoBehaviour {
	[SerializeField]
	private Transform player;

	[SerializeField]
	private Transform dstPosition;

	[SerializeField]
	private UnityEvent events;

	[SerializeField]
	private Vector3 offset = new Vector3(0, 1, 0);

	void Start() {
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag != "Player") {
			return;
		}
		StartCoroutine(WarpCoroutine());
	}

	IEnumerator WarpCoroutine() {
		SingletonMonoBehaviour<FadeUI>.Instance.Fade(0f, 1f, 1f);
		yield return new WaitForSeconds(1.0f);

		events.Invoke();

		player.transform.position = dstPosition.transform.position + offset;
		Camera.main.transform.position = player.transform.position;

		SingletonMonoBehaviour<FadeUI>.Instance.Fade(1f, 0f, 1f);
		yield return new WaitForSeconds(1f);
	}
}
