/*
 * Spins the object each frame by rotateSpeed degrees per second about each local axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	[SerializeField]
	private Vector3 rotateSpeed = Vector3.zero;

	void Update() {
		Vector3 euler = transform.localEulerAngles;
		euler += rotateSpeed * Time.deltaTime;
		transform.localEulerAngles = euler;
	}
}
