/*
 * Each test builds a few objects with the Levels helpers, fills their fields by name with Set,
 * runs frames and then checks positions, alphas, texts, played clip names or the loaded level.
 * Host and Input keep static state, so the constructor resets them before every test, and the
 * assembly attribute keeps tests from running side by side. Time moves only through Step, At,
 * Until and Press. At stops at the first frame at or past its time, Until fails after 60 seconds,
 * and Press holds a button for exactly one frame. Because 1/16 is exact in binary, frame times add
 * up exactly, which is why many asserts compare floats without a tolerance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Levels;
using Fences = SimpleFenceBuilderAssets.Fences;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, then the branches they rest on. Each builds what a level
/// would hold, runs frames of 1/16 s through the stand-in and presses input as a player would.
/// </summary>
public class JobTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every one; it does not touch
	/// the fields of Levels.
	/// </summary>
	public JobTests() {
		Host.Reset();
	}

	static void Step() {
		Host.Step(1f / 16f);
	}
	/// <summary>
	/// For example, from time 0, At(0.3125f) runs five frames, and a time already passed runs none.
	/// </summary>
	static void At(float time) {
		while (Time.time < time) {
			Step();
		}
	}
	/// <summary>
	/// The condition is checked before each frame, so a condition that already holds runs no frame.
	/// </summary>
	static void Until(Func<bool> done) {
		for (float end = Time.time + 60f; !done(); Step()) {
			Assert.True(Time.time < end);
		}
	}
	/// <summary>
	/// SetButton marks the button down from the next frame on, so GetButtonDown is true during just
	/// this Step.
	/// </summary>
	static void Press(string button) {
		Input.SetButton(button, true);
		Step();
		Input.SetButton(button, false);
	}
	/// <summary>
	/// Reads the clips kept by the AudioSource on the SoundManager instance's object, so the test
	/// must have built Speaker() first.
	/// </summary>
	static string[] Played() => SingletonMonoBehaviour<SoundManager>.Instance.GetComponent<AudioSource>().played.Select(c => c.name).ToArray();
	/// <summary>
	/// A size-1 body at z -10 is 10 away from a trigger at the origin, well past the reach of 2, so
	/// it touches nothing until it is moved.
	/// </summary>
	static Transform Body(string tag) {
		Collider body = Add<Collider>(tag);
		body.gameObject.tag = tag;
		body.transform.position = new Vector3(0f, 0f, -10f);
		return body.transform;
	}
	static UnityEvent Counter(Action count) {
		UnityEvent events = new UnityEvent();
		events.AddListener(() => count());
		return events;
	}

	[Fact]
	public void TitleIgnoresReturnAtFirstThenFadesAndLoadsOpening() {
		// Load leaves loadedLevelName empty; it changes only when a LoadLevel call takes effect at
		// the end of a Step.
		Load("Title");
		// Return held through the first half second must play nothing. Once it is released,
		// holding it again at 1.5 s records a new press.
		Input.SetButton("Return", true);
		At(0.5f);
		Input.SetButton("Return", false);
		At(1.5f);
		Assert.Empty(Played());
		Input.SetButton("Return", true);
		At(3f);
		Assert.Equal(new[] { "decide" }, Played());
		Assert.Equal(0.5f, Levels.fade.color.a, 0.05f);
		At(4.5f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		At(4.625f);
		Assert.Equal("Opening", Application.loadedLevelName);
	}

	[Fact]
	public void BlinkerFadesThePromptOutAndInForEver() {
		Text prompt = Label("Prompt", "Press Return");
		Add<UITextBlinker>("Blinker").Set("text", prompt);
		At(0.5f);
		Assert.Equal(1f, prompt.color.a);
		At(1.3125f);
		Assert.Equal(0.75f, prompt.color.a);
		At(2.3125f);
		Assert.Equal(0.25f, prompt.color.a);
		At(4.375f);
		Assert.Equal(0.75f, prompt.color.a);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OpeningTalksThenWaitsFadesAndLoadsItsScene(bool additive) {
		Load("Opening");
		EventTalker talker = UnityEngine.Object.FindObjectOfType<EventTalker>().Set("sceneAdditive", additive);
		MessageUI ui = SingletonMonoBehaviour<MessageUI>.Instance;
		Input.SetButton("Submit", true);
		Step();
		Assert.Equal(MessageUI.State.Show, ui.state);
		Until(() => ui.state == MessageUI.State.Hide);
		float closed = Time.time;
		At(closed + 0.9f);
		Assert.Equal(0f, Levels.fade.color.a);
		At(closed + 2.5f);
		Assert.Equal(0.5f, Levels.fade.color.a, 0.05f);
		At(closed + 3.9f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		At(closed + 4.1f);
		Assert.Equal("Stage", Application.loadedLevelName);
		// An additive load keeps the old objects, so talker survives. A plain load kills them, and
		// the overloaded == then reports talker as null.
		Assert.Equal(additive, talker != null);
	}

	[Fact]
	public void DialogueOpensTypesEachMessageAdvancesOnSubmitAndCloses() {
		MessageUI ui = Dialogue(out Text talker).Set("showCharInterval", 0.25f);
		Speaker();
		Talker person = Add<Talker>("Person");
		person.messages = new[] { Line("Ann", "Hello"), Line("Ann", "Bye"), Line("Bob", "Hi") };
		bool hidden = false;
		// Records whether the UI already reports Hide at the moment onHide is called.
		person.onHide = () => hidden = ui.state == MessageUI.State.Hide;
		Transform panel = talker.transform.parent;
		// One frame first, so that Awake and Start have run on every behaviour before Show.
		Step();
		ui.Show(person);
		At(0.3125f);
		Assert.Equal(0.5f, panel.localScale.x);
		At(1f);
		Assert.Equal("A", talker.text);
		At(2f);
		Assert.Equal(("Ann", "He"), (talker.text, Levels.message.text));
		At(3f);
		Assert.Equal("Hello", Levels.message.text);
		Assert.Empty(Played());
		// With Submit held, by 4.25 s two next sounds have played and the third line's talker has
		// begun; a third sound is counted by the time onHide sees Hide.
		Input.SetButton("Submit", true);
		At(4.25f);
		Assert.Equal(("B", string.Empty), (talker.text, Levels.message.text));
		Assert.Equal(new[] { "next", "next" }, Played());
		Until(() => hidden);
		Assert.Equal(3, Played().Length);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(0f, panel.localScale.x);
	}

	[Fact]
	public void NewDialogueReplacesOneUnderWay() {
		MessageUI ui = Dialogue(out _);
		Talker first = Add<Talker>("First");
		Talker second = Add<Talker>("Second");
		first.messages = new[] { Line("First", "One") };
		second.messages = new[] { Line("Second", "Two") };
		string closed = string.Empty;
		first.onHide = () => closed += "first";
		second.onHide = () => closed += "second";
		Step();
		ui.Show(first);
		At(1f);
		// A second talker is shown mid-dialogue, so only the second's onHide should run.
		ui.Show(second);
		Input.SetButton("Submit", true);
		Until(() => ui.state == MessageUI.State.Hide);
		Assert.Equal("second", closed);
	}

	[Fact]
	public void SubmitInsideAPersonsTriggerOpensTheEarliestOnesDialogue() {
		MessageUI ui = Dialogue(out Text talker);
		Transform player = Player().transform;
		Trigger<PersonTalker>("First", new Vector3(0f, 0f, 1f)).messages = new[] { Line("First", "Hi") };
		Trigger<PersonTalker>("Second", new Vector3(0f, 0f, 2f)).messages = new[] { Line("Second", "Hi") };
		// At z -5 the player is 6 from the nearer box, outside both, so Submit opens nothing.
		player.position = new Vector3(0f, 0f, -5f);
		Press("Submit");
		Assert.Equal(MessageUI.State.Hide, ui.state);
		// At z 0 the player overlaps First (distance 1) but not Second (distance 2, which is not
		// under the reach of 2). At z 1 it overlaps both, so First was entered a frame earlier.
		player.position = Vector3.zero;
		Step();
		player.position = new Vector3(0f, 0f, 1f);
		Step();
		Press("Submit");
		Assert.Equal(MessageUI.State.Show, ui.state);
		At(Time.time + 0.25f);
		Press("Submit");
		Assert.True(talker.transform.parent.localScale.x > 0.5f);
		At(Time.time + 1f);
		Assert.Equal("First", talker.text);
		Input.SetButton("Submit", true);
		Until(() => ui.state == MessageUI.State.Hide);
		Input.SetButton("Submit", false);
		// Once the player has left both boxes, Submit again opens nothing.
		player.position = new Vector3(0f, 0f, -5f);
		Step();
		Press("Submit");
		Assert.Equal(MessageUI.State.Hide, ui.state);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PlayerEnteringATriggerTalkerOpensItsDialogueAndFiresItsEvents(bool once) {
		MessageUI ui = Dialogue(out _);
		int fired = 0;
		Trigger<TriggerTalker>("Sign", Vector3.zero).Set("once", once).Set("events", Counter(() => fired++)).messages = new[] { Line("Sign", "Hi") };
		Transform box = Body("Untagged");
		Transform player = Body("Player");
		// A body without the Player tag enters the sign, and the dialogue must stay hidden.
		box.position = Vector3.zero;
		Step();
		Assert.Equal(MessageUI.State.Hide, ui.state);
		Input.SetButton("Submit", true);
		// Two entries, each followed by a move back to z -10, so the next entry is a fresh
		// OnTriggerEnter.
		for (int entry = 0; entry < 2; entry++) {
			player.position = Vector3.zero;
			Step();
			Until(() => ui.state == MessageUI.State.Hide);
			player.position = new Vector3(0f, 0f, -10f);
			Step();
		}
		Assert.Equal(once ? 1 : 2, fired);
	}

	[Fact]
	public void PlayerTouchingAnItemCountsItPlaysItsSoundAndDestroysIt() {
		Speaker();
		Text count = Label("Stars", string.Empty);
		ItemUI items = Add<ItemUI>("ItemUI").Set("itemNumText", count);
		GetItem star = Trigger<GetItem>("Star", Vector3.zero).Set("sound", Clip("star"));
		Transform box = Body("Untagged");
		Transform player = Body("Player");
		Step();
		items.Show();
		box.position = Vector3.zero;
		At(0.5f);
		// The star's y angle is checked against the current time at 180 degrees a second.
		Assert.Equal(180f * Time.time, star.transform.eulerAngles.y, 0.01f);
		// No maxItemNum is set here, and the text shows 25 as the maximum.
		Assert.Equal("0/25", count.text);
		player.position = Vector3.zero;
		Step();
		Assert.Equal("1/25", count.text);
		Assert.Equal(new[] { "star" }, Played());
		// A destroyed object compares equal to null through the overloaded ==.
		Assert.True(star == null);
	}

	[Fact]
	public void ItemCounterHidesUntilShownThenClearsAtMax() {
		// Screen supplies the FadeUI whose alpha is checked after the maximum is reached.
		Screen();
		ItemUI items = Add<ItemUI>("ItemUI").Set("maxItemNum", 2);
		// The label is a child of ItemUI's object, so it is active only while that object is.
		Text count = Label("Stars", string.Empty, items.transform);
		items.Set("itemNumText", count);
		Step();
		Assert.Equal("0/2", count.text);
		Assert.False(count.gameObject.activeInHierarchy);
		items.Show();
		// ItemNum is raised directly; the second increment reaches the maximum of 2.
		items.ItemNum++;
		Assert.True(count.gameObject.activeInHierarchy);
		Step();
		items.ItemNum++;
		Assert.Equal("2/2", count.text);
		float reached = Time.time;
		At(reached + 2.5f);
		Assert.Equal(0.5f, Levels.fade.color.a);
		At(reached + 4.9f);
		Assert.Equal(string.Empty, Application.loadedLevelName);
		At(reached + 5.1f);
		Assert.Equal("Clear", Application.loadedLevelName);
	}

	[Fact]
	public void WarpFloorFadesOutMovesThePlayerAndCameraThenFadesIn() {
		Image fade = Screen();
		Transform player = Body("Player");
		Transform camera = Add<Camera>("Main Camera").transform;
		camera.gameObject.tag = "MainCamera";
		Transform destination = new GameObject("Destination").transform;
		destination.position = new Vector3(20f, 0f, 0f);
		int fired = 0;
		Trigger<WarpFloor>("Warp", new Vector3(0f, 0f, 5f)).Set("dstPosition", destination).Set("events", Counter(() => fired++));
		Step();
		// The player now stands on the warp at z 5, and the next Step's trigger check finds the
		// overlap.
		player.position = new Vector3(0f, 0f, 5f);
		Step();
		At(0.625f);
		Assert.Equal((0.5f, 0), (fade.color.a, fired));
		At(1.125f);
		Assert.Equal((1f, 1), (fade.color.a, fired));
		// The player lands 1 above the destination, and the camera ends at the same place.
		Assert.Equal(new Vector3(20f, 1f, 0f), player.position);
		Assert.Equal(player.position, camera.position);
		At(2.125f);
		Assert.Equal(0f, fade.color.a);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MoveToFliesToWhereThePlayerWasAtTheStart(bool erase) {
		Transform player = Body("Player");
		Transform shot = new GameObject("Shot").transform;
		Add<MoveTo>("MoveTo").Set("moveTarget", shot).Set("duration", 2f).Set("erase", erase);
		// The player is at z -10 during the first Step. Moving it afterwards must not change the
		// target, which stays at -10.
		Step();
		player.position = new Vector3(0f, 0f, 50f);
		At(1.0625f);
		// -5 is halfway from the shot's start at 0 to -10.
		Assert.Equal(-5f, shot.position.z);
		At(2.0625f);
		Assert.Equal(-10f, shot.position.z);
		Assert.Equal(erase, shot == null);
	}

	[Fact]
	public void PlayerMoveToTurnsInputOffAndTurnsThePlayerToFaceTheTarget() {
		Transform player = Body("Player");
		player.position = Vector3.zero;
		player.gameObject.AddComponent<ThirdPersonController>();
		Add<PlayerMoveTo>("Turn").Set("targetPos", new Vector3(1f, 3f, 1f));
		// Unless input is off, the held axis would move the player 4 × 0.25 = 1 along x by 0.25 s.
		Input.SetAxis("Horizontal", 1f);
		At(0.25f);
		Assert.Equal(Vector3.zero, player.position);
		// The target lies at 45 degrees from forward (+z) on the ground; the player stays turned that way.
		Assert.Equal(45f, player.eulerAngles.y, 0.01f);
	}

	[Fact]
	public void RotateAddsItsSpeedToTheLocalAnglesEverySecond() {
		Rotate spin = Add<Rotate>("Spin").Set("rotateSpeed", new Vector3(10f, 90f, 0f));
		// This is 32 frames of 1/16 s. Start and Update both run in the first frame, so every
		// frame counts.
		At(2f);
		Assert.Equal(new Vector3(20f, 180f, 0f), spin.transform.localEulerAngles);
	}

	[Fact]
	public void ShakerSwingsEachAxisAroundItsStartPosition() {
		Shaker shaker = Add<Shaker>("Shaker").Set("amp", new Vector3(1f, 0.5f, 0f)).Set("freq", new Vector3(2f, 3.14f, 1f));
		// The position is set before the first Step, so it is in place before any Start or Update
		// runs.
		shaker.transform.position = new Vector3(1f, 2f, 3f);
		At(0.75f);
		Vector3 p = shaker.transform.position;
		// The expected values are start + amp × sin(freq × time) on each axis at t = 0.75. The
		// zero z amplitude keeps z at 3.
		Assert.Equal(1f + MathF.Sin(1.5f), p.x, 0.0001f);
		Assert.Equal(2f + 0.5f * MathF.Sin(0.75f * 3.14f), p.y, 0.0001f);
		Assert.Equal(3f, p.z);
	}

	[Fact]
	public void SoundManagerPlaysAClipOneShotAndIgnoresNull() {
		Speaker();
		Step();
		SingletonMonoBehaviour<SoundManager>.Instance.Play(Clip("bell"));
		SingletonMonoBehaviour<SoundManager>.Instance.Play(null);
		Assert.Equal(new[] { "bell" }, Played());
	}

	[Fact]
	public void FadeTakesTheAlphaToItsEndAndANewFadeReplacesIt() {
		Image fade = Screen();
		Step();
		// The coroutine's start time is 0.0625 s, so at 1.0625 s it is a quarter of the way
		// through its 4 s: alpha 0.25.
		SingletonMonoBehaviour<FadeUI>.Instance.Fade(0f, 1f, 4f);
		At(1.0625f);
		Assert.Equal(0.25f, fade.color.a);
		// StopAllCoroutines ends the old fade, and the first resume sets alpha to 1. Half a second
		// into 1 s, alpha is 0.5.
		SingletonMonoBehaviour<FadeUI>.Instance.Fade(1f, 0f, 1f);
		At(1.5625f);
		Assert.Equal(0.5f, fade.color.a);
		At(5f);
		Assert.Equal(0f, fade.color.a);
	}

	[Fact]
	public void PlayerMovesByTheAxesExceptWhileADialogueHasInputOff() {
		MessageUI ui = Dialogue(out _);
		Transform player = Player().transform;
		Talker talker = Add<Talker>("Talker");
		talker.messages = new[] { Line("A", "Hi") };
		Input.SetAxis("Horizontal", 1f);
		Input.SetAxis("Vertical", -0.5f);
		At(0.5f);
		// Eight frames at speed 4: (1, 0, -0.5) × 4 × 0.5 = (2, 0, -1).
		Assert.Equal(new Vector3(2f, 0f, -1f), player.position);
		ui.Show(talker);
		At(1.5f);
		Assert.Equal(2f, player.position.x);
		Input.SetButton("Submit", true);
		Until(() => ui.state == MessageUI.State.Hide);
		float x = player.position.x;
		At(Time.time + 0.25f);
		// After the dialogue hides, 0.25 s at speed 4 adds 1 to x.
		Assert.Equal(x + 1f, player.position.x);
	}

	[Fact]
	public void FenceCatalogueMeasuresFilledSlotsWhenValidatedAndResetsEmptyOnes() {
		GameObject plank = new GameObject("Plank");
		plank.AddComponent<Renderer>().bounds = new Bounds(new Vector3(0f, 0f, 0.5f), new Vector3(2f, 1f, 3f));
		Texture2D thumbnail = new Texture2D();
		Fences good = new Fences { fenceObject = plank, maxNoAvailable = -3, setLengthAt = -1f, thumbnail = thumbnail };
		Fences post = new Fences { fenceObject = new GameObject("Post"), primaryAxis = SimpleFenceBuilderAssets._primaryAxis.xAxis, maxNoAvailable = 5 };
		Fences empty = new Fences { fenceLength = 7f, numberLeft = 3, thumbnail = thumbnail };
		Fences gap = new Fences { fenceObject = new GameObject("Gap2.5"), primaryAxis = SimpleFenceBuilderAssets._primaryAxis.xAxis };
		SimpleFenceBuilderAssets.FencesRepeated pattern = new SimpleFenceBuilderAssets.FencesRepeated { fenceObject = plank, primaryAxis = SimpleFenceBuilderAssets._primaryAxis.xAxis };
		// goodFences is set last, so its OnValidate runs with all three arrays filled.
		Add<SimpleFenceBuilderAssets>("Assets").Set("brokenFences", new[] { gap }).Set("repeatingPattern", new[] { pattern }).Set("goodFences", new[] { good, post, empty });
		Assert.Equal((3f, 1f, 0, 9999, 0f), (good.fenceLength, good.pivotOffset.z, good.maxNoAvailable, good.numberLeft, good.setLengthAt));
		Assert.Null(good.thumbnail);
		Assert.Equal((1f, 0f, 5), (post.fenceLength, post.pivotOffset.x, post.numberLeft));
		Assert.Equal((0f, 0), (empty.fenceLength, empty.numberLeft));
		Assert.Null(empty.thumbnail);
		Assert.Equal((2.5f, 1.25f), (gap.fenceLength, gap.pivotOffset.x));
		Assert.Equal((2f, 1f), (pattern.fenceLength, pattern.pivotOffset.x));
		good.thumbnail = thumbnail;
		// Another Set sends OnValidate again, and the restored thumbnail is expected to stay until
		// the next Step clears it.
		UnityEngine.Object.FindObjectOfType<SimpleFenceBuilderAssets>().Set("miscellany", new Fences[0]);
		Assert.Same(thumbnail, good.thumbnail);
		Step();
		Assert.Null(good.thumbnail);
	}

	[Fact]
	public void InstanceIsTheFirstActiveOneKeptUntilDestroyed() {
		Assert.True(SingletonMonoBehaviour<SoundManager>.Instance == null);
		// The inactive one is expected to be skipped. first stays the instance even after it is
		// deactivated, and only its destruction at the end of a Step moves Instance to second.
		Add<SoundManager>("Hidden").gameObject.SetActive(false);
		SoundManager first = Add<SoundManager>("First");
		SoundManager second = Add<SoundManager>("Second");
		Assert.Same(first, SingletonMonoBehaviour<SoundManager>.Instance);
		first.gameObject.SetActive(false);
		Assert.Same(first, SingletonMonoBehaviour<SoundManager>.Instance);
		UnityEngine.Object.Destroy(first.gameObject);
		Step();
		Assert.Same(second, SingletonMonoBehaviour<SoundManager>.Instance);
	}
}
