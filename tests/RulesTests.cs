/*
 * Checks rules kept by static helpers: language detection in LevelsData, Level's vector parsing,
 * timer text and object paths, the level list built from child names and reloaded from prefs, and
 * Cache key removal. The assembly attribute turns off parallel runs, because these tests change
 * shared static state such as CultureInfo.CurrentUICulture, LevelsData.cfg and the Cache contents.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void SysLangFromUiCultureOnlyAMatchIsKept()
	{
		Game.Open("splash", "de-DE");
		// de-DE gives null. ru-RU gives "ru", which is kept even after switching to en-US, so only
		// a match is remembered.
		Assert.Null(LevelsData.getSysLang());
		CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
		Assert.Equal("ru", LevelsData.getSysLang());
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Assert.Equal("ru", LevelsData.getSysLang());
	}

	[Fact]
	public void LevelParsesVectorsFormatsTimerAndBuildsPaths()
	{
		Level lev = new GameObject().AddComponent<Level>();
		Assert.Equal(new Vector2(1.5f, -2), lev.parseStringToVector2("1.5,-2"));
		Assert.Equal(new Vector2(1.5f, -2), lev.parseStringToVector2("(1.5, -2)"));
		lev.lbTimer = lev.gameObject.AddComponent<Text>();
		// 125.7 s shows as 02:05, since 125 s is 2 min 5 s and the fraction is dropped.
		lev.showTimer(125.7f);
		Assert.Equal("02:05", lev.lbTimer.text);
		GameObject a = new GameObject("elements"), b = new GameObject("box1");
		b.transform.SetParent(a.transform);
		Assert.Equal("elements/box1", lev.getObgectPath(b.transform));
	}

	[Fact]
	public void LevelListNumbersFromNamesFirstOpenAndReloadedFromPrefs()
	{
		Game.Open("splash");
		GameObject list = new GameObject("list");
		// Level numbers come from the digits in the names, 7 and 12. Level 7 starts open and 12
		// locked.
		foreach (string n in new[] { "level07", "lev12" }) new GameObject(n).transform.SetParent(list.transform);
		LevelsData.Init(list);
		Assert.Equal(2, LevelsData.levelsCount);
		Assert.Equal(0, LevelsData.getLevelInfo(7).GetField("locked").i);
		Assert.Equal(1, LevelsData.getLevelInfo(12).GetField("locked").i);
		LevelsData.createJsonLevelsList(true);
		// Clearing cfg makes Init() rebuild from stored data, where level 12 reads as open after
		// createJsonLevelsList(true).
		LevelsData.cfg = null;
		LevelsData.Init();
		Assert.Equal(0, LevelsData.getLevelInfo(12).GetField("locked").i);
		Assert.Null(LevelsData.getLevelInfo(1));
	}

	[Fact]
	public void CacheRemoveDropsEveryKeyHoldingTheName()
	{
		Game.Open("splash");
		GameObject help = new GameObject("help"), panel = new GameObject("panel");
		panel.transform.SetParent(help.transform);
		Image real = panel.AddComponent<Image>(), stale = new GameObject().AddComponent<Image>();
		Cache.Clear();
		Cache.AddComponent("help/panel.Image", stale);
		Cache.AddComponent("mypanel.Image", stale);
		Assert.Same(stale, Cache.GetImage(help, "panel"));
		// Removing "panel" drops both keys holding it, including "mypanel.Image", so later lookups
		// reach the real Image under help.
		Cache.Remove("panel");
		Assert.Same(real, Cache.GetImage(help, "panel"));
		Assert.Same(real, Cache.GetComponent("help/panel", "Image"));
		Assert.NotSame(stale, Cache.GetComponent("mypanel", "Image"));
		Assert.Null(Cache.GetImage(help, "title"));
		GameObject gone = new GameObject("gone");
		gone.SetActive(false);
		Assert.Null(Cache.GetImage(gone, "panel"));
	}
}
