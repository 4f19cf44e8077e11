using UnityEngine;

/// <summary>
/// Moves the player by the input axes. MessageUI turns input off for a dialogue and PlayerMoveTo
/// turns it off for good.
/// </summary>
public class ThirdPersonController : MonoBehaviour {
	[SerializeField]
	private float speed = 4.0f;
	private bool inputEnabled = true;

	public void EnableInput(bool enable) {
		inputEnabled = enable;
	}

	void Update() {
		if (!inputEnabled) {
			return;
		}
		Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		transform.position += move * speed * Time.deltaTime;
	}
}
