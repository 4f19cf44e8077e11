/*
 * A talker started when a Player-tagged collider enters its trigger, invoking its UnityEvent after
 * the dialogue closes. With once set, only the first entry starts it.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class TriggerTalker : Talker {
	[SerializeField]
	private bool once;
	[SerializeField]
	private UnityEvent events;
	private bool run;

	void Start() {
		onHide += delegate () {
			events.Invoke();
		};
	}
	void OnTriggerEnter(Collider col) {
		if (col.tag != "Player" || (once && run)) {
			return;
		}
		run = true;

		SingletonMonoBehaviour<MessageUI>.Instance.Show(this);
	}
}
