using UnityEngine;
using System.Collections;

public class PlayerMoveTo : MonoBehaviour {
	[SerializeField]
	private Transform target;

	[SerializeField]
	private Vector3 targetPos;

	/// <summary>
	/// Turns player input off and then turns the player toward the target every frame for as long
	/// as this object exists. Input is never turned back on here.
	/// </summary>
	IEnumerator Start() {
		if (target != null) {
			targetPos = target.transform.position;
		}

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		ThirdPersonController controller = player.GetComponent<ThirdPersonController>();
		controller.EnableInput(false);

		while (true) {
			Vector3 direction = targetPos - player.transform.position;
			// The yaw toward the target on the ground, less the yaw the player already has, so the
			// player faces the target and stays that way.
			float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg - player.transform.eulerAngles.y;
			player.transform.Rotate(Vector3.up, angle);
			yield return new WaitForEndOfFrame();
		}
	}
}
