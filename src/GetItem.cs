/*
 * A spinning pickup. Each frame it turns its target about the world Y axis. When a Player-tagged
 * collider enters, it adds one to the item count, plays a sound and destroys the target.
 */
using UnityEngine;

public class GetItem : MonoBehaviour {
	[SerializeField]
	private Transform target;
	[SerializeField]
	private AudioClip sound;
	[SerializeField]
	private float rotateSpeed = 180.0f;

	void Start() {
		// With no target set, the object spins and destroys itself.
		if (target == null) {
			target = transform;
		}
	}
	
	void Update() {
		Vector3 euler = target.transform.eulerAngles;
		euler.y += rotateSpeed * Time.deltaTime;
		target.transform.eulerAngles = euler;
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.tag != "Player")
			return;

		SingletonMonoBehaviour<ItemUI>.Instance.ItemNum++;
		SingletonMonoBehaviour<SoundManager>.Instance.Play(sound);
		Destroy(target.gameObject);
	}
}
