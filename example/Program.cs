// The start: plays the game through the stand-in engine in stubs/, doing the host's part that
// Unity would. It builds each level once it is loaded (Levels), runs frames, presses keys and
// axes as a player would, and prints what the screen shows as it changes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

const float Frame = 1f / 16f;
string level = string.Empty;
float fadeEnd = 0f;
Dictionary<Text, string> last = new Dictionary<Text, string>();
HashSet<Text> printed = new HashSet<Text>();

Application.LoadLevel("Title");
Run(0.5f);
Console.WriteLine("(Return, too early)");
Input.SetButton("Return", true);
Run(0.25f);
Input.SetButton("Return", false);
Run(1f);
Console.WriteLine("(Return)");
Input.SetButton("Return", true);
Until(() => level == "Opening");
Input.SetButton("Return", false);
Until(() => level == "Stage");

Transform player = GameObject.FindGameObjectWithTag("Player").transform;
Console.WriteLine("(walk)");
Input.SetAxis("Vertical", 1f);
Until(() => player.position.z >= 8f);
Input.SetAxis("Vertical", 0f);
Console.WriteLine("(Submit, beside the person)");
Input.SetButton("Submit", true);
Step();
Until(() => SingletonMonoBehaviour<MessageUI>.Instance.state == MessageUI.State.Hide);
Console.WriteLine("(walk)");
Input.SetAxis("Vertical", 1f);
Until(() => player.position.x > 10f);
Console.WriteLine("player warped to " + player.position);
Until(() => level == "Clear");

void Run(float seconds) {
	for (float end = Time.time + seconds; Time.time < end;) {
		Step();
	}
}

void Until(Func<bool> done) {
	for (float end = Time.time + 60f; !done(); Step()) {
		if (Time.time > end) {
			throw new TimeoutException("the play-through stalled in " + level);
		}
	}
}

void Step() {
	Host.Step(Frame);
	// Read before a level change: the fade that leads to it is destroyed at the end of its frame.
	float alpha = Levels.fade is null ? fadeEnd : Levels.fade.color.a;
	if ((alpha == 0f || alpha == 1f) && alpha != fadeEnd) {
		fadeEnd = alpha;
		Console.WriteLine("fade: " + alpha);
	}
	if (Application.loadedLevelName != level) {
		level = Application.loadedLevelName;
		Console.WriteLine("level: " + level);
		fadeEnd = 0f;
		Levels.Load(level);
	}
	// A text is shown once it stays the same for a frame; a reader presses Submit once a
	// message is shown.
	bool read = false;
	foreach (Text text in Levels.texts) {
		if (text.text != last.GetValueOrDefault(text)) {
			last[text] = text.text;
			printed.Remove(text);
		}
		else if (text.text != string.Empty && text.gameObject.activeInHierarchy && printed.Add(text)) {
			Console.WriteLine(text.gameObject.name + ": " + text.text);
			read |= text == Levels.message;
		}
	}
	Input.SetButton("Submit", read);
}
