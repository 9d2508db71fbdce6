/*
 * A static store for level progress and settings in PlayerPrefs. Init, optionally given the
 * level-select canvas, loads cfg once. When nothing is saved, it builds the list from the canvas
 * children. getLevelInfo and levelsCount read cfg, and saveConfig writes it back, adding a .json
 * file in the Windows editor. It also maps the system language through the "langs" resource and
 * stores float settings under "Settings." keys.
 */
using UnityEngine;
using System.IO;

public static class LevelsData
{
	private static GameObject canvas;
	static string configName = "LevelsData";
	private static string lang;
	public static JSONObject cfg;

	public static void Init()
	{
		Init(null);
	}

	public static void Init(GameObject cvs)
	{
		if ( cvs != null )
		{
			canvas = cvs;
		}
		loadConfig();
	}

	public static void loadConfig()
	{
		Debug.Log("loadConfig");
		if ( cfg == null )
		{
			string data = PlayerPrefs.GetString(configName, null);
			// An empty saved string triggers a rebuild, which reads canvas. That needs Init to
			// have been given a canvas.
			if ( data == string.Empty)
			{
				createJsonLevelsList();
			}
			else
			{
				cfg = new JSONObject(data);
			}
		}
	}

	public static void createJsonLevelsList() { createJsonLevelsList(false); }
	public static void createJsonLevelsList(bool unlocked)
	{
		Debug.Log("createJSONlevelsList");
		cfg = new JSONObject();
		cfg.AddField("levels",new JSONObject());

		GameObject go;
		int cnt = canvas.transform.childCount;
		int n = 0;
		for (int i = 0; i < cnt; i++)
		{
			go = canvas.transform.GetChild(i).gameObject;
			// The level number comes from the last two characters of the child's name, so
			// "level07" gives 7. Only the first child is unlocked unless unlocked is true.
			n = int.Parse( go.name.Substring(go.name.Length-2));
			JSONObject lev = new JSONObject();
			lev.AddField("n",n);
			lev.AddField("locked", i <= 0 || unlocked ? 0 : 1);
			lev.AddField("starsCnt", 0);
			lev.AddField("score", 0);
			cfg.GetField("levels").Add(lev);
		}
		saveConfig();
	}

	/// <summary>
	/// A linear search by "n". It returns null when cfg is unset or no entry matches.
	/// </summary>
	public static JSONObject getLevelInfo(int lev_num)
	{
		JSONObject curLevel = null;
		if ( cfg != null )
		{
			foreach (JSONObject fi in cfg.GetField("levels").list) 
			{
				if ( fi.GetField("n").i == lev_num)
				{
					curLevel = fi;
					break;
				}
			}
		}
		return curLevel;
	}

	/// <summary>
	/// This counts entries, not the highest level number.
	/// </summary>
	public static int levelsCount
	{
		get
		{
			int cnt = 0;
			if ( cfg.GetField("levels") != null )
			{
				cnt = cfg.GetField("levels").Count;
			}
			return cnt;
		}
	}


	public static void saveConfig()
	{
		PlayerPrefs.SetString(configName, cfg.ToString() );
		if ( Application.platform == RuntimePlatform.WindowsEditor )
		{
			File.WriteAllText(configName + ".json", cfg.ToString() );
		}
	}

	/// <summary>
	/// An empty name or a missing resource falls back to "{}".
	/// </summary>
	public static JSONObject loadCfgFile( string cfgName)
	{
		Debug.Log ("call loadCfgFile: " + cfgName);
		JSONObject jo=null;
		string s = "{}";
		if ( cfgName != null && cfgName != string.Empty)
		{
			//читаем весь файл
			TextAsset txt = Resources.Load(cfgName, typeof(TextAsset)) as TextAsset;
			if (txt != null) 
			{ 
				s =  txt.text;
			}
		}
		jo = new JSONObject(s);
		return jo;
	}

	public static string getSysLang()
	{
		Debug.Log ("call getSysLang");
		// The result is cached once found. The system language name, such as "Russian", is matched
		// against the keys of "langs". Level compares the mapped value with "ru". With no match,
		// lang stays null and the lookup repeats on the next call.
		if ( lang == null )
		{
			JSONObject jo = loadCfgFile("langs");
			string sysLang = Application.systemLanguage.ToString();
			Debug.Log("systemLanguage: " + sysLang);
			foreach ( string key in jo.GetField("langs").keys ) 
			{
				if ( sysLang == key ) 
				{
					lang = jo.GetField("langs").GetField(key).str;
					break;
				}
			}
		}
		return lang;
	}

	public static float getSettingsKey(string key, float def)
	{
		return PlayerPrefs.GetFloat("Settings." + key, def);
	}

	public static void setSettingsKey(string key, float val)
	{
		PlayerPrefs.SetFloat("Settings." + key, val);
	}
}
