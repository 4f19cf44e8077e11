/*
 * Base for dialogue sources: speaker-and-message pairs plus an onHide callback that MessageUI
 * invokes on closing.
 */
using UnityEngine;

public class Talker : MonoBehaviour {
	[System.Serializable]
	public struct Message {
		public string talkerName;
		[Multiline]
		public string message;
	}
	public Message[] messages;

	public delegate void OnHide();
	public OnHide onHide;
}
