// Stand-in for Unity's platform services (UnityEngine, UnityEngine.SceneManagement): prefs kept in a
// file, application, log, screen, time, input, camera, scenes and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Kept in PlayerPrefs.json in the working directory, so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.json";
		static Dictionary<string, string> prefs = File.Exists(file)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
			: new Dictionary<string, string>();

		static string Get(string key, char type) => prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until PlayerPrefs.Save or a normal quit.
		/// </summary>
		static void Set(string key, char type, string v) { prefs[key] = type + ":" + v; Save(); }
		static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }

		public static int GetInt(string key, int def = 0) => Get(key, 'i') is string v ? int.Parse(v) : def;
		public static float GetFloat(string key, float def = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : def;
		public static string GetString(string key, string def = "") => Get(key, 's') ?? def ?? "";
		public static void SetInt(string key, int v) { Set(key, 'i', v.ToString()); }
		public static void SetFloat(string key, float v) { Set(key, 'f', v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, 's', v); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		/// <summary>Stand-in only: every key with its stored value, for the player's prefs command.</summary>
		public static IEnumerable<string> Dump() => prefs.Select(p => p.Key + " = " + p.Value.Substring(2));
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void Quit() { Engine.quit = true; }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

		/// <summary>From the OS UI culture: LANG=ru_RU.UTF-8 gives Russian.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
				return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Does nothing here; in Unity it draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true) { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, unlike Unity, which reports the real window size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Time
	{
		public static float deltaTime => Engine.frameTime;
		/// <summary>
		/// Same as deltaTime here, while Unity keeps its own fixed step, 0.02 seconds unless set
		/// otherwise.
		/// </summary>
		public static float fixedDeltaTime => Engine.frameTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition => Engine.mouse;
		public static int touchCount => 0;
		public static Touch GetTouch(int i) => new Touch();
		public static bool GetMouseButtonDown(int b) => b == 0 && Engine.pointer == EventType.MouseDown;
		public static bool GetMouseButtonUp(int b) => b == 0 && Engine.pointer == EventType.MouseUp;
		public static bool GetKeyDown(KeyCode k) => Engine.key == k;
	}

	public class Event
	{
		public EventType type;
		public static Event current => new Event { type = Engine.pointer };
	}

	/// <summary>Orthographic, 10 world units high (72 pixels a unit), centred on its object.</summary>
	public class Camera : Behaviour
	{
		public static Camera main => Engine.Objects().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / 72, c.y + (p.y - Screen.height / 2f) / 72, c.z + p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A prefab that the player registered, or null.</summary>
		public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out Object o) ? o : null;

		/// <summary>A TextAsset read from Resources/path.json beside the program, or null.</summary>
		public static Object Load(string path, Type type)
		{
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			return type == typeof(TextAsset) && File.Exists(f) ? new TextAsset { text = File.ReadAllText(f) } : null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene(string name) { Engine.sceneToLoad = name; }
	}
}
