/*
 * Lets the player start a conversation. PersonTalkers whose colliders enter this trigger are
 * listed, and pressing Submit while no dialogue is showing opens the first listed one in
 * MessageUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerTalker : MonoBehaviour {
	private List<PersonTalker> talkablePersonList = new List<PersonTalker>();

	void Update() {
		MessageUI messageUI = SingletonMonoBehaviour<MessageUI>.Instance;

		// Keeps Submit from restarting a dialogue that is already open.
		if (messageUI.state == MessageUI.State.Show)
			return;

		if (Input.GetButtonDown("Submit")) {
			Talker talker = SearchAnotherTalker();
			if (talker == null)
				return;

			messageUI.Show(talker);
		}
	}
	private Talker SearchAnotherTalker() {
		if (talkablePersonList.Count == 0)
			return null;
		
		//return the first one
		
		return talkablePersonList[0];
	}
	
	void OnTriggerEnter(Collider col) {
		PersonTalker person = col.GetComponent<PersonTalker>();
		
		if (person == null)
			return;
		
		// Entering twice adds the same person twice; each exit removes one entry.
		talkablePersonList.Add(person);
		Debug.Log("talkablePersonList.Add(person);");
	}
	void OnTriggerExit(Collider col) {
		PersonTalker person = col.GetComponent<PersonTalker>();
		if (person == null)
			return;
		talkablePersonList.Remove(person);
		Debug.Log("talkablePersonList.Remove(person);");
	}
}
