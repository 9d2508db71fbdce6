using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>Test helper: launches the game at a scene through the player's builders and runs player commands.</summary>
public static class Game
{
	static Game() { Player.Register(); }

	/// <summary>A fresh launch in the given UI culture: prefs cleared, level data and language not loaded yet.</summary>
	public static void Open(string scene, string culture = "")
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		PlayerPrefs.DeleteAll();
		LevelsData.cfg = null;
		typeof(LevelsData).GetField("lang", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Load(scene);
	}

	public static void Load(string scene)
	{
		Engine.Open(scene);
		Engine.Step(1);
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands) Player.Run(c);
	}

	public static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();

	public static Level Lev => Camera.main.GetComponent<Level>();

	/// <summary>The screen pixel of world x,y.</summary>
	public static string At(float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", 640 + 72 * x, 360 + 72 * y);

	public static void Tap(float x, float y) { Run("down " + At(x, y), "up " + At(x, y)); }
}
