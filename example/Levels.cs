// Host-side: what each level holds, built in code where Unity would load it from the level file.
// The example plays these levels, and the tests build their objects from the same parts.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Load empties what the host reads and then builds the named level. A name with no case, such as
/// "Clear", builds nothing and leaves fade and message null.
/// </summary>
public static class Levels {
	// What the loaded level shows, for the host to read.
	public static Image fade;
	public static Text message;
	/// <summary>
	/// Every Label is added here, and only Load clears the list.
	/// </summary>
	public static List<Text> texts = new List<Text>();

	public static void Load(string level) {
		// A plain level change destroys the old objects, so their references are dropped before
		// the new level is built.
		fade = null;
		message = null;
		texts.Clear();
		switch (level) {
		case "Title":
			Title();
			break;
		case "Opening":
			Opening();
			break;
		case "Stage":
			Stage();
			break;
		}
	}

	static void Title() {
		Screen();
		Speaker();
		// Set fills a field by name and sends OnValidate, doing what the inspector would.
		Add<TitleUI>("TitleUI").Set("decide", Clip("decide"));
		Add<UITextBlinker>("Blinker").Set("text", Label("Prompt", "Press Return"));
	}

	static void Opening() {
		Screen();
		Speaker();
		Dialogue(out _);
		Add<EventTalker>("Event").Set("scene", "Stage").messages = new[] {
			Line("Guide", "Welcome."),
			Line("Guide", "Three stars are hidden here."),
			Line("You", "I will find them."),
		};
	}

	static void Stage() {
		Screen();
		Speaker();
		Dialogue(out _);
		Player();
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		ItemUI items = Add<ItemUI>("ItemUI").Set("maxItemNum", 3);
		// The maximum of 3 matches the three stars below. The label is parented to this object, so
		// its activeInHierarchy follows ItemUI's.
		items.Set("itemNumText", Label("Stars", string.Empty, items.transform));
		// The sign's events call items.Show when the sign fires them.
		UnityEvent showItems = new UnityEvent();
		showItems.AddListener(items.Show);
		TriggerTalker sign = Trigger<TriggerTalker>("Sign", new Vector3(0f, 0f, 3f)).Set("once", true).Set("events", showItems);
		sign.messages = new[] { Line("Sign", "Find the three stars.") };
		// The example walks until z reaches 8, well inside this box.
		Trigger<PersonTalker>("Person", new Vector3(0f, 0f, 8f)).messages = new[] { Line("Person", "One is past the warp floor.") };
		Trigger<GetItem>("Star", new Vector3(0f, 0f, 11f)).Set("sound", Clip("star"));
		Trigger<GetItem>("Star", new Vector3(0f, 0f, 13f)).Set("sound", Clip("star"));
		Transform destination = new GameObject("Destination").transform;
		destination.position = new Vector3(20f, 0f, 0f);
		// The warp sends the player to x 20, where the third star at (20, 1, 4) lies ahead along
		// +z.
		Trigger<WarpFloor>("Warp", new Vector3(0f, 0f, 16f)).Set("dstPosition", destination);
		Trigger<GetItem>("Star", new Vector3(20f, 1f, 4f)).Set("sound", Clip("star"));
	}

	/// <summary>
	/// The GameObject constructor registers the object and adds its Transform first, so T is never
	/// its first component.
	/// </summary>
	public static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	public static AudioClip Clip(string name) => new AudioClip { name = name };

	public static Talker.Message Line(string talkerName, string message) => new Talker.Message { talkerName = talkerName, message = message };

	public static Text Label(string name, string text, Transform parent = null) {
		Text label = Add<Text>(name);
		label.text = text;
		label.transform.parent = parent;
		texts.Add(label);
		return label;
	}

	/// <summary>The full-screen fade, clear at first.</summary>
	public static Image Screen() {
		fade = Add<Image>("Fade");
		// Alpha 0 makes the fade clear. The example reads this alpha each frame and prints it when
		// it reaches 0 or 1.
		fade.color = new Color(0f, 0f, 0f, 0f);
		fade.gameObject.AddComponent<FadeUI>().Set("image", fade);
		return fade;
	}

	public static AudioSource Speaker() {
		AudioSource source = Add<AudioSource>("Sound");
		// SoundManager sits on the same object as the AudioSource, so the tests reach the played
		// clips through the SoundManager's object.
		source.gameObject.AddComponent<SoundManager>();
		return source;
	}

	/// <summary>The dialogue panels, each with its text.</summary>
	public static MessageUI Dialogue(out Text talker) {
		Image talkerPanel = Add<Image>("TalkerPanel");
		Image messagePanel = Add<Image>("MessagePanel");
		talker = Label("Talker", string.Empty, talkerPanel.transform);
		// Keeping the message label lets the example press Submit once the label prints.
		message = Label("Message", string.Empty, messagePanel.transform);
		return Add<MessageUI>("MessageUI").Set("talkerPanel", talkerPanel).Set("messagePanel", messagePanel)
			.Set("talkerText", talker).Set("messageText", message).Set("next", Clip("next"));
	}

	public static GameObject Player() {
		// This is a non-trigger collider of size 1. A pair of colliders is checked only when at
		// least one of them is a trigger.
		GameObject player = Add<Collider>("Player").gameObject;
		player.tag = "Player";
		player.AddComponent<ThirdPersonController>();
		player.AddComponent<PlayerTalker>();
		return player;
	}

	/// <summary>A behaviour on a trigger box at position.</summary>
	public static T Trigger<T>(string name, Vector3 position) where T : Component, new() {
		Collider trigger = Add<Collider>(name);
		trigger.isTrigger = true;
		// Size 3 against a size-1 body gives a reach of 2 on each axis. A box at z 3 overlaps a
		// player at z 1.5 but not one at z 1.
		trigger.size = Vector3.one * 3f;
		trigger.transform.position = position;
		return trigger.gameObject.AddComponent<T>();
	}
}
