/*
 * Controller of the level-selection screen. Start initializes LevelsData from the levels
 * container, unlocks the icons of levels whose data has locked equal to 0, clears the saved
 * lastState and scales its music by the music setting. Click handlers take the level number from
 * the last two characters of an object name, store it as CurrentLevel and fade to the matching
 * scene; other handlers fade to fixed scenes or wipe all saved preferences.
 */
using UnityEngine;

public class levels : MonoBehaviour {

    JSONObject levs;
    private AudioSource snd;
    /// <summary>
    /// Keeps the unscaled volume so it is multiplied by the music setting once, not compounded.
    /// </summary>
    private float startMusVol;

	void Start () {
        Debug.Log("levels.Start");
        LevelsData.Init(GameObject.Find("levels"));
		showLevelsData();

        // чистим последнее состояние
        PlayerPrefs.DeleteKey("lastState");

        snd = GetComponent<AudioSource>();
        startMusVol = snd.volume;
        snd.volume = startMusVol * LevelsData.getSettingsKey("music", 1.0f);
	}

    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            onHomeClick();
        }
    }

    public void onLevelClick(GameObject o) {
        Debug.Log("onLevelClick " + o.name);

        // For "level12" this gives 12 and loads scene "level12"; for "level05" it gives 5 and
        // loads "level5", since the number is reparsed before building the scene name.
        int n = int.Parse(o.name.Substring(o.name.Length-2, 2));
        JSONObject jlev = LevelsData.getLevelInfo(n);
        // A click on a locked level does nothing.
        if (jlev.GetField("locked").i == 0)
        {
            PlayerPrefs.SetInt("CurrentLevel", n);
            Debug.Log("start load level " + n);
            Initiate.Fade("level"+n.ToString(), Color.black, 3.0f);
        }
    }

    public void onElementsClick() {
        Initiate.Fade("elements", Color.black, 3.0f);
    }

    public void showLevelsData() {
        Debug.Log("showLevelsData");

        GameObject olevel;
        GameObject go = GameObject.Find("levels");
        int n = go.transform.childCount;
        int levn = 0;
        for (int i = 0; i < n; i++)
        {
            olevel = go.transform.GetChild(i).gameObject;
            // Every child of the levels object must end in two digits and have a levButton
            // component, or this loop throws.
            levn = int.Parse(olevel.name.Substring(olevel.name.Length-2));

            JSONObject js = LevelsData.getLevelInfo(levn);
            if (js.GetField("locked").i == 0)
            {
                levButton lb = olevel.GetComponent<levButton>();
                lb.unlockLevelIcon ((int)js.GetField("starsCnt").i);
            }
        }
    }

    public void startEditor() {
        Debug.Log("startEditor");
        Initiate.Fade("leditor", Color.black, 3.0f);
    }

    public void onUnlockLevels() {
        Debug.Log("onUnlockLevels");
        // DeleteAll removes every PlayerPrefs key, including settings and CurrentLevel, before the
        // level list is rebuilt; the icons already shown are not refreshed by this call.
        PlayerPrefs.DeleteAll();
        LevelsData.createJsonLevelsList(true);
    }

    public void onHomeClick() {
        Debug.Log("onHomeClick");
        Initiate.Fade("start", Color.black, 3.0f);
    }

}
