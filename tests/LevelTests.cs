/*
 * Opens level scenes and the levels menu as fresh launches and checks selection, dragging,
 * rotation, overlap blocking, start and restart, hints, the countdown, stored results, out-of-view
 * restart, Escape and help. Helpers read sprite alpha as shown (1) or hidden (0), world positions,
 * and the x saved for a part in Level.lastState.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	static float Alpha(string path) => Game.Get<SpriteRenderer>(path).color.a;
	static Vector2 Pos(string path) => GameObject.Find(path).transform.position;
	/// <summary>
	/// Takes the text of objects.&lt;name&gt;.pos before the first comma and parses it in the
	/// invariant culture, so a pos of "1,-2" gives 1.
	/// </summary>
	static float SavedX(string name) => float.Parse(Game.Lev.lastState.GetField("objects").GetField(name).GetField("pos").str.Split(',')[0], CultureInfo.InvariantCulture);

	[Fact]
	public void LevelLoadShowsTimerNumberTutorialAndTitlesInUiLanguage()
	{
		// Under ru-RU, Application.systemLanguage climbs to the neutral culture ru, whose English
		// name Russian parses to SystemLanguage.Russian, so the ru_ sprites and images are
		// expected to be shown and the en_ ones hidden.
		Game.Open("level1", "ru-RU");
		Assert.Equal("05:00", Game.Get<Text>("Canvas/timer").text);
		Assert.Equal("1", Game.Get<Text>("Canvas/sticker/n").text);
		Assert.Equal(1, Alpha("msgBall/ru_msg"));
		Assert.Equal(0, Alpha("msgTarget/en_msg"));
		Assert.Equal(1, Game.Get<CanvasGroup>("Canvas/msgHelp").alpha);
		Assert.Equal(1, Game.Get<Image>("Canvas/msgRestart/ru_msg").color.a);
		Assert.Equal(0, Game.Get<Image>("Canvas/dialog/en_title").color.a);
		Assert.Equal(1, Game.Get<Image>("Canvas/dialog2/ru_title").color.a);
		Assert.Equal(0, Alpha("hints/hint1"));
	}

	[Fact]
	public void TapSelectsDragMovesRotatorTurnsInFiveDegreeSteps()
	{
		Game.Open("level1");
		// World (-1, -3) is pixel (568, 144); the tap must select box1.
		Game.Tap(-1, -3);
		marker m = Game.Get<marker>("marker");
		Assert.Equal("box1", m.selected.name);
		Game.Run("wait 0.3");
		Assert.Equal(1, Alpha("marker"));
		// Dragging one unit right and one up from the part's own spot must leave box1 at (0, -2).
		Game.Run("down " + Game.At(-1, -3), "drag " + Game.At(0, -2), "wait 0.5", "up " + Game.At(0, -2), "wait 0.2");
		Assert.Equal(new Vector2(0, -2), Pos("elements/box1"));
		Game.Tap(1, -1.5f);
		Assert.Equal("konus1", m.selected.name);
		// The pointer circles konus1 at (1, -1.5) with radius 2, starting at angle 0; 1.524 rad
		// (about 87.3 degrees) must leave the angle at 0, while 1.562 rad (about 89.5 degrees)
		// must give 90.
		Game.Run("down " + Game.At(3, -1.5f), "drag " + Game.At(1 + 2 * (float)System.Math.Cos(1.524), -1.5f + 2 * (float)System.Math.Sin(1.524)), "wait 0.4");
		Assert.Equal(0, GameObject.Find("elements/konus1").transform.rotation.eulerAngles.z, 3);
		Game.Run("drag " + Game.At(1 + 2 * (float)System.Math.Cos(1.562), -1.5f + 2 * (float)System.Math.Sin(1.562)), "up 0 0", "wait 0.4");
		Assert.Equal(90, GameObject.Find("elements/konus1").transform.rotation.eulerAngles.z, 3);
	}

	[Fact]
	public void OverlapTurnsMarkerRedBlocksAndIsNotSavedClearPlacementIsSaved()
	{
		Game.Open("level1");
		// Touching coin moneta1 must not block the placement, but touching brus1 must block it and
		// turn the marker red.
		Game.Run("down " + Game.At(-1, -3), "drag " + Game.At(0, -2), "wait 0.5", "contact elements/box1 moneta1");
		Assert.False(Game.Lev.isBlocked);
		Game.Run("contact elements/box1 elements/brus1", "drag " + Game.At(1, -2), "wait 0.5");
		Assert.True(Game.Lev.isBlocked);
		Color c = Game.Get<SpriteRenderer>("marker").color;
		Assert.True(c.r > 0.9f && c.b < 0.4f);
		// While blocked, the saved x keeps the last clear place (0); once the parts are apart, the
		// new place (x 1) is saved.
		Assert.Equal(0, SavedX("box1"), 1);
		Game.Run("apart elements/box1 elements/brus1", "wait 0.5");
		Assert.False(Game.Lev.isBlocked);
		Assert.Equal(1, SavedX("box1"), 1);
	}

	[Fact]
	public void TapOnSwitcherTogglesItUnlessADraggedPartIsUnderThePointer()
	{
		Game.Open("level2");
		HingeJoint2D hj = Game.Get<HingeJoint2D>("elements/vertushka1");
		// World (5, -1) is pixel (1000, 288); the tap turns the motor on, and once pruzhina1 lies
		// there, a second tap selects it and leaves the motor on.
		Game.Tap(5, -1);
		Assert.True(hj.useMotor);
		Game.Run("move elements/pruzhina1 5 -1");
		Game.Tap(5, -1);
		Assert.True(hj.useMotor);
		Assert.Equal("pruzhina1", Game.Get<marker>("marker").selected.name);
	}

	[Fact]
	public void RunStartsAndSecondPressRestartsWithLayoutAndTime()
	{
		Game.Open("level1");
		Game.Run("down " + Game.At(-1, -3), "drag " + Game.At(0, -2), "wait 0.5", "up 0 0", "move start/bball -6 3", "click Canvas/btnStart");
		Level lev = Game.Lev;
		Assert.True(lev.isStarted);
		Assert.NotEqual("", PlayerPrefs.GetString("lastState"));
		// Starting puts the ball back at (-7, 3.5), even though it was moved to (-6, 3).
		Assert.Equal(new Vector2(-7, 3.5f), Pos("start/bball"));
		Assert.Equal(0, Game.Get<Image>("Canvas/btnStart/istart").color.a);
		Assert.Equal(1, Game.Get<Image>("Canvas/btnStart/istop").color.a);
		Game.Run("wait 0.3");
		Assert.Null(GameObject.Find("start/zaslonka"));
		Game.Run("wait 3", "click Canvas/btnStart");
		// The second press gives a new Level component that keeps box1 at x 0; the waits add up to
		// 3.8 s and the timer shows 04:56, so elapsed time is carried over and not reset to 05:00.
		Assert.NotSame(lev, Game.Lev);
		Assert.False(Game.Lev.isStarted);
		Assert.Equal(0, Pos("elements/box1").x, 1);
		Assert.Equal("04:56", Game.Get<Text>("Canvas/timer").text);
	}

	[Fact]
	public void HintButtonTogglesHintsKeptAcrossRestart()
	{
		Game.Open("level1");
		Game.Run("click Canvas/btnHint");
		Assert.Equal(1, Alpha("hints/hint2"));
		// Start followed by restart must keep the hints shown.
		Game.Run("click Canvas/btnStart", "click Canvas/btnStart");
		Assert.Equal(1, Alpha("hints/hint2"));
		Game.Run("click Canvas/btnHint");
		Assert.Equal(0, Alpha("hints/hint2"));
	}

	[Fact]
	public void CountdownTicksAndFailsAtZero()
	{
		Game.Open("level1");
		Game.Run("wait 1");
		Assert.Equal("04:59", Game.Get<Text>("Canvas/timer").text);
		Game.Run("click Canvas/btnHint");
		// With levelTimeLive set to 2, two more seconds bring the countdown to 00:00, and the
		// later basket contact must not turn the failure into a win.
		Game.Lev.levelTimeLive = 2;
		Game.Run("wait 2", "contact korzina start/bball", "wait 1");
		Assert.Equal("00:00", Game.Get<Text>("Canvas/timer").text);
		Assert.True(Game.Lev.isFailed);
		// The failure dialog slides to y 0 while the success dialog stays at 740, and the saved
		// layout is cleared.
		Assert.Equal(0, GameObject.Find("Canvas/dialog2").transform.position.y, 3);
		Assert.Equal(740, GameObject.Find("Canvas/dialog").transform.position.y, 3);
		Assert.Equal("", PlayerPrefs.GetString("lastState"));
		Game.Run("down " + Game.At(-1, -3), "drag " + Game.At(0, -2), "wait 0.3", "up 0 0");
		// After failure, dragging must leave box1 where it was.
		Assert.Equal(new Vector2(-1, -3), Pos("elements/box1"));
		Game.Run("click Canvas/dialog2/btnRestart", "wait 0.5");
		Assert.False(Game.Lev.isFailed);
		Assert.Equal("05:00", Game.Get<Text>("Canvas/timer").text);
		Game.Run("click Canvas/dialog2/btnLevels", "wait 0.5");
		Assert.NotNull(GameObject.Find("levels/lev01"));
	}

	[Fact]
	public void BallInBasketCompletesWithCoinStarsStoredAndNextLevelOpen()
	{
		Game.Open("levels");
		Game.Run("click levels/lev01", "wait 0.5", "click Canvas/btnStart");
		// moneta1 is touched twice, yet the expected count is 2, so the repeated contact must not
		// raise it.
		Game.Run("contact moneta1 start/bball", "contact moneta1 start/bball", "contact moneta2 start/bball", "contact korzina start/bball", "wait 1");
		Assert.Equal(2, Game.Lev.starsCount);
		Assert.Equal(0, GameObject.Find("Canvas/dialog").transform.position.y, 3);
		Assert.Equal(1, Game.Get<Image>("Canvas/dialog/star2/star1_1").color.a);
		Assert.Equal(0, Game.Get<Image>("Canvas/dialog/star3/star1_1").color.a);
		// The LevelsData pref holds JSON whose levels list keeps stars per level and a locked flag
		// of 0 for an opened level.
		JSONObject cfg = new JSONObject(PlayerPrefs.GetString("LevelsData"));
		Assert.Equal(2, cfg.GetField("levels").list[0].GetField("starsCnt").i);
		Assert.Equal(0, cfg.GetField("levels").list[1].GetField("locked").i);
		Game.Run("click Canvas/dialog/btnNext", "wait 0.5");
		Assert.Equal("2", Game.Get<Text>("Canvas/sticker/n").text);
		Game.Run("click Canvas/dialog/btnRestart", "wait 0.5");
		Assert.Equal("2", Game.Get<Text>("Canvas/sticker/n").text);
		Game.Run("click Canvas/dialog/btnLevels", "wait 0.5");
		Assert.Equal(0, Game.Get<Image>("levels/lev02/lock").color.a);
	}

	[Fact]
	public void LastLevelCompletedStoresItsStars()
	{
		Game.Open("levels");
		// btnUnlock is pressed first so that lev03 can be opened; the contacts name the ball first
		// here and must still count.
		Game.Run("click btnUnlock", "click levels/lev03", "wait 0.5", "click Canvas/btnStart");
		Game.Run("contact start/bball moneta1", "contact start/bball moneta2", "contact korzina start/bball", "wait 1");
		JSONObject cfg = new JSONObject(PlayerPrefs.GetString("LevelsData"));
		Assert.Equal(2, cfg.GetField("levels").list[2].GetField("starsCnt").i);
	}

	[Fact]
	public void OutOfViewBallRestartsPartIsDestroyedMarkerKept()
	{
		Game.Open("level1");
		Game.Tap(-1, -3);
		// Moving the selected box1 to y -7 must destroy it while the marker stays, reparented
		// under elements.
		Game.Run("move elements/box1 0 -7");
		Assert.Null(GameObject.Find("elements/box1"));
		Assert.Equal("elements", GameObject.Find("marker").transform.parent.name);
		Level lev = Game.Lev;
		// The ball at y 7 must keep the same level, while x -10 must restart it.
		Game.Run("move start/bball 0 7");
		Assert.Same(lev, Game.Lev);
		Game.Run("move start/bball 0 0", "move start/bball -10 0");
		Assert.NotSame(lev, Game.Lev);
	}

	[Fact]
	public void EscapeInLevelGoesToLevels()
	{
		Game.Open("level1");
		Game.Run("key Escape", "wait 0.5");
		Assert.NotNull(GameObject.Find("levels/lev01"));
	}

	[Fact]
	public void HelpSlidesInAndOutWithLocalizedTitle()
	{
		Game.Open("level1", "ru-RU");
		// After 1.1 s the help panel must rest at local y 0 with the Russian title, and after OK
		// it must be back at 740.
		Game.Run("click Canvas/btnHelp", "wait 1.1");
		Assert.Equal(0, GameObject.Find("Canvas/help").transform.localPosition.y, 3);
		Assert.Equal(0, Game.Get<Image>("Canvas/help/title/en_title").color.a);
		Game.Run("click Canvas/help/btnOk", "wait 1.1");
		Assert.Equal(740, GameObject.Find("Canvas/help").transform.localPosition.y, 3);
	}
}
