using UnityEngine;
using System.Collections;

public class PlayerMoveTo : MonoBehaviour {
	[SerializeField]
	private Transform target;

	[SerializeField]
	private Vector3 targetPos;

	/// <summary>
	/// Turns player input off and then rotates the player every frame for as long as this object
	/// exists. Input is never turned back on here.
	/// </summary>
	IEnumerator Start() {
		if (target != null) {
			targetPos = target.transform.position;
		}

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		ThirdPersonController controller = player.GetComponent<ThirdPersonController>();
		controller.EnableInput(false);

		while (true) {
			Vector2 direction = player.transform.position - targetPos;
			// 57.29578 is degrees per radian.
			float angle = Mathf.Atan2(direction.y, direction.x) * 57.295780f;
			player.transform.Rotate(Vector3.up, angle);
			yield return new WaitForEndOfFrame();
		}
	}
}
