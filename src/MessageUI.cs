/*
 * Runs the dialogue window. Show cancels any running sequence and starts a coroutine that disables
 * player input and scales both panels up. It then types out each message, waits for Submit after
 * each one, and scales the panels down. Finally it calls the talker's onHide and restores input.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class MessageUI : SingletonMonoBehaviour<MessageUI> {
	public enum State {
		Hide,
		Show,
	}

	[SerializeField]
	private Image talkerPanel;
	[SerializeField]
	private Image messagePanel;
	[SerializeField]
	private Text talkerText;
	[SerializeField]
	private Text messageText;

	[SerializeField]
	private ThirdPersonController playerController;

	public AudioClip next;

	[SerializeField]
	private float showCharInterval = 0.05f;
	[SerializeField]
	private float appearDuration = 0.5f;
		
	void Start() {
		if (playerController == null) {
			playerController = FindObjectOfType<ThirdPersonController>();
		}

		state = State.Hide;
		talkerPanel.gameObject.SetActive(false);
		messagePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Stays Show from the Show call until the end of DisappearPanel, which PlayerTalker checks
	/// before starting another dialogue.
	/// </summary>
	public State state {
		get;
		private set;
	}
	/// <summary>
	/// StopAllCoroutines also stops the nested coroutines of an earlier dialogue, so that talker's
	/// onHide never runs. The new sequence disables input again and restores it at its end.
	/// </summary>
	public void Show(Talker talker) {
		state = State.Show;
		//kill old tasks
		StopAllCoroutines();
		//start working
		StartCoroutine(ShowText(talker));
	}
	IEnumerator ShowText(Talker talker) {
		if (playerController != null) {
			playerController.EnableInput(false);
		}

		talkerText.text = string.Empty;
		messageText.text = string.Empty;
		//panel appear animation wait

		yield return StartCoroutine(AppearPanel());

		string prevTalkerName = string.Empty;
		foreach (Talker.Message m in talker.messages) {
			// The name is retyped and the message cleared only when the speaker changes, so
			// consecutive lines from one speaker keep the name shown.
			if (m.talkerName != prevTalkerName) {
				messageText.text = string.Empty;
				yield return StartCoroutine(ShowText(talkerText, m.talkerName));
				prevTalkerName = m.talkerName;
			}
			yield return StartCoroutine(ShowText(messageText, m.message));
			yield return StartCoroutine(WaitForNextKey());
		}

		//panel disappear animation wait
		yield return StartCoroutine(DisappearPanel());

		if (talker.onHide != null) {
			talker.onHide();
		}

		if (playerController != null) {
			playerController.EnableInput(true);
		}
	}
	IEnumerator AppearPanel() {
		float startTime = Time.time;
		float endTime = startTime + appearDuration;

		talkerPanel.transform.localScale = Vector3.zero;
		messagePanel.transform.localScale = Vector3.zero;
		talkerPanel.gameObject.SetActive(true);
		messagePanel.gameObject.SetActive(true);

		while (Time.time < endTime) {
			// Progress goes from 0 toward 1 over appearDuration. With 0.5 s, a frame 0.25 s in
			// gives scale 0.5. The loop stops short of 1, so the scale is set exactly after it.
			float progress = (Time.time - startTime) / appearDuration;
			talkerPanel.transform.localScale = Vector3.one * progress;
			messagePanel.transform.localScale = Vector3.one * progress;
			yield return new WaitForEndOfFrame();
		}
		talkerPanel.transform.localScale = Vector3.one;
		messagePanel.transform.localScale = Vector3.one;
	}
	
	IEnumerator ShowText(Text uiText, string text) {
		int index = 0;
		float startTime = Time.time;
		do {
			// Characters shown = elapsed / showCharInterval, floored and capped at the length.
			// With 0.05 s, 0.12 s in shows 2 characters. The do-while runs at least once, so an
			// empty string finishes after one frame.
			index = Mathf.Min(Mathf.FloorToInt((Time.time - startTime) / showCharInterval), text.Length);
			uiText.text = text.Substring(0, index);
			yield return new WaitForEndOfFrame();
		}
		while (index < text.Length);
	}
	IEnumerator WaitForNextKey() {
		// GetButton reads the held state, so a Submit still held down advances as soon as the wait
		// begins.
		while (!Input.GetButton("Submit")) {
			yield return new WaitForEndOfFrame();
		}
		SoundManager soundManager = SingletonMonoBehaviour<SoundManager>.Instance;
		if (soundManager != null) {
			soundManager.Play(next);
		}
	}
	IEnumerator DisappearPanel() {
		float startTime = Time.time;
		float endTime = startTime + appearDuration;

		talkerText.text = string.Empty;
		messageText.text = string.Empty;

		while (Time.time < endTime) {
			float progress = (Time.time - startTime) / appearDuration;
			talkerPanel.transform.localScale = Vector3.one * (1f - progress);
			messagePanel.transform.localScale = Vector3.one * (1f - progress);
			yield return new WaitForEndOfFrame();
		}
		talkerPanel.transform.localScale = Vector3.zero;
		messagePanel.transform.localScale = Vector3.zero;
		talkerPanel.gameObject.SetActive(false);
		messagePanel.gameObject.SetActive(false);

		state = State.Hide;
	}
}
