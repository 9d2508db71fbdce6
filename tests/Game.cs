using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>Test helper: a fresh launch of the game in the given UI culture.</summary>
public static class Game
{
	public static void Reset(string culture = "")
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		PlayerPrefs.DeleteAll();
		LevelsData.cfg = null;
		typeof(LevelsData).GetField("lang", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
