/*
 * Drives whole screens through scene loads and Game.Run commands: splash timing and its volume
 * defaults, the start menu, the settings panel, the start screen's demo parts and the levels list.
 * State passes between scenes in PlayerPrefs and LevelsData. Several tests change that state and
 * reload a scene with Game.Load to see the effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
	[Fact]
	public void SplashSeedsVolumesOnceThenLoadsStart()
	{
		Game.Open("splash");
		// Splash seeds music 0.1 and sfx 1, then brings the screen holding Settings between 1.9 s
		// and 2.2 s. A stored music value of 0.5 survives a reload, so the seed does not overwrite
		// it.
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("Settings.music"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Settings.sfx"));
		Game.Run("wait 1.9");
		Assert.Null(GameObject.Find("Settings"));
		Game.Run("wait 0.3");
		Assert.NotNull(GameObject.Find("Settings"));
		PlayerPrefs.SetFloat("Settings.music", 0.5f);
		Game.Load("splash");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Settings.music"));
	}

	[Fact]
	public void StartGoesToLevelsAndEscapeQuits()
	{
		Game.Open("start");
		Game.Run("click btnStart", "wait 0.5");
		Assert.NotNull(GameObject.Find("levels/lev01"));
		Game.Load("start");
		Game.Run("key Escape");
		// Escape on the start screen must set Engine.quit.
		Assert.True(Engine.quit);
	}

	[Fact]
	public void SettingsSlideInLocalizedChangeVolumesAndStoreOnOk()
	{
		Game.Open("splash", "ru-RU");
		PlayerPrefs.SetFloat("Settings.sfx", 0.5f);
		Game.Load("start");
		Game.Run("click btnOptions", "wait 1.1");
		// After 1.1 s the panel sits at y 0, and the ru-RU culture shows the ru title and hides
		// the en sfx label.
		Assert.Equal(0, GameObject.Find("Settings").transform.localPosition.y, 3);
		Assert.Equal(1, Game.Get<Image>("Settings/title/ru_title").color.a);
		Assert.Equal(0, Game.Get<Image>("Settings/msgSfxVol/en_sfxvol").color.a);
		Game.Run("set Settings/musSlider 0.3", "set Settings/musSlider 0.5");
		Assert.Equal(0.4f, Game.Get<AudioSource>("Main Camera").volume, 3);
		// The demo ball's 0.5 comes from the sfx pref set before loading.
		Assert.Equal(0.5f, Game.Get<AudioSource>("ObjsWithSnd/demoball1").volume, 3);
		Game.Run("set Settings/sfxSlider 0.3", "click Settings/btnOk", "wait 1.1");
		// On Ok the last slider values are stored, music 0.5 and sfx 0.3, and the panel slides
		// back out to y 740.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Settings.music"));
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("Settings.sfx"));
		Assert.Equal(740, GameObject.Find("Settings").transform.localPosition.y, 3);
	}

	[Fact]
	public void DemoBallLaunchesAfterDelayAndPartsComeBackFromOutOfView()
	{
		Game.Open("start");
		Rigidbody2D rb = Game.Get<Rigidbody2D>("ObjsWithSnd/demoball2");
		Assert.True(rb.isKinematic);
		Game.Run("wait 1.1");
		Assert.False(rb.isKinematic);
		Assert.True(rb.velocity.x < 0 && rb.velocity.y > 0);
		// Moving demoball2 out to (20, -2) puts it back at (2, -2) and makes it kinematic again.
		// demoavto moved out returns to (-3, -3.5).
		Game.Run("move ObjsWithSnd/demoball2 20 -2");
		Assert.Equal(new Vector2(2, -2), (Vector2)rb.transform.position);
		Assert.True(rb.isKinematic);
		Game.Run("wait 1", "move ObjsWithSnd/demoavto 20 0");
		Assert.Equal(new Vector2(-3, -3.5f), (Vector2)GameObject.Find("ObjsWithSnd/demoavto").transform.position);
		rb = Game.Get<Rigidbody2D>("ObjsWithSnd/demoball1");
		Game.Run("move ObjsWithSnd/demoball1 -2 -7", "wait 0.1");
		Vector2 v = rb.velocity;
		// demoball1's velocity taken right after its move must stay unchanged over the next 5 s.
		Game.Run("wait 5");
		Assert.Equal(v, rb.velocity);
	}

	[Fact]
	public void LevelsListOpensFirstShowsStarsAndGoesHome()
	{
		Game.Open("levels");
		Assert.Equal(0, LevelsData.getLevelInfo(1).GetField("locked").i);
		Assert.Equal(1, LevelsData.getLevelInfo(2).GetField("locked").i);
		Assert.Equal(1, Game.Get<Image>("levels/lev02/lock").color.a);
		LevelsData.getLevelInfo(1).SetField("starsCnt", 2);
		LevelsData.saveConfig();
		// Clearing cfg after saving makes the reload read the stored two stars, so s2 shows and s3
		// stays hidden.
		LevelsData.cfg = null;
		Game.Load("levels");
		Assert.Equal(0, Game.Get<Image>("levels/lev01/lock").color.a);
		Assert.Equal(1, Game.Get<CanvasGroup>("levels/lev01/info").alpha);
		Assert.Equal("1", Game.Get<Text>("levels/lev01/info/n").text);
		Assert.Equal(1, Game.Get<Image>("levels/lev01/info/s2").color.a);
		Assert.Equal(0, Game.Get<Image>("levels/lev01/info/s3").color.a);
		Game.Run("click btnHome", "wait 0.5");
		Assert.NotNull(GameObject.Find("Settings"));
		Game.Load("levels");
		// Both btnHome and Escape lead back to the screen holding Settings.
		Game.Run("key Escape", "wait 0.5");
		Assert.NotNull(GameObject.Find("Settings"));
	}

	[Fact]
	public void OpenLevelLoadsWithItsNumberLockedDoesNothing()
	{
		Game.Open("levels");
		// Clicking locked lev02 keeps the list open. lev01 stores CurrentLevel 1 and shows 1 on
		// the sticker.
		Game.Run("click levels/lev02", "wait 0.5");
		Assert.NotNull(GameObject.Find("levels/lev02"));
		Game.Run("click levels/lev01", "wait 0.5");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal("1", Game.Get<Text>("Canvas/sticker/n").text);
	}

	[Fact]
	public void UnlockOpensAllLevelsAndWipesPrefs()
	{
		Game.Open("levels");
		PlayerPrefs.SetFloat("Settings.music", 0.5f);
		// After btnUnlock, lev03 opens and the music pref is gone, read back as the default -1.
		Game.Run("click btnUnlock", "click levels/lev03", "wait 0.5");
		Assert.Equal("3", Game.Get<Text>("Canvas/sticker/n").text);
		Assert.Equal(-1, PlayerPrefs.GetFloat("Settings.music", -1));
	}

	[Fact]
	public void PartsOverviewAndEditorOpenFromLevels()
	{
		Game.Open("levels");
		Game.Run("click btnElements", "wait 0.5");
		// btnElements opens a level in demo mode holding elements/tnt, and btnEditor opens one in
		// edit mode.
		Assert.True(Game.Lev.isDemoMode);
		Assert.NotNull(GameObject.Find("elements/tnt"));
		Game.Load("levels");
		Game.Run("click btnEditor", "wait 0.5");
		Assert.True(Game.Lev.isEditMode);
	}
}
