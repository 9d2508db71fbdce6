/*
 * Drives the settings panel. On start it shows the title and two labels in the language that
 * LevelsData reports, and it loads the stored music and sfx volumes into two sliders. Each slider
 * move packs both current values into a JSONObject under "Settings.music" and "Settings.sfx" and
 * raises onSettingsChanged, but stores nothing. Only the OK button writes both values through
 * LevelsData.setSettingsKey and then hides the panel. Showing and hiding slide the panel on local
 * Y after a half-second pause, and isVisible takes the requested state at once, before the tween
 * ends.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
  

    public delegate void MethodOnSettingsChanged(JSONObject json);
    public Slider musSlider;
    public Slider sfxSlider;

    public bool isVisible;
    public Level lev;
    /// <summary>
    /// Local Y of the panel while hidden; while shown it sits at local Y 0.
    /// </summary>
    public float topYPos = 740f;
    /// <summary>
    /// Raised on every slider change with both values. The handlers check for null, so nothing
    /// happens when there are no subscribers.
    /// </summary>
    public event MethodOnSettingsChanged onSettingsChanged;

    void Start()
    {
        changeLocalization();

        // Falls back to 1 when no value has been stored for the key.
        musSlider.value = LevelsData.getSettingsKey("music", 1f);
        sfxSlider.value = LevelsData.getSettingsKey("sfx", 1f);
    }

    public void changeLocalization()
    {
        Debug.Log("changeLocalization");
        String lng = LevelsData.getSysLang();

        GameObject title = GameObject.Find("Settings/title");
        // Each pair is switched by alpha only: the ru image is opaque when the language is "ru"
        // and the en image in every other case, so one of the pair shows.
        title.transform.FindChild("ru_title").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng == "ru" ? 1 : 0));
        title.transform.FindChild("en_title").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng != "ru" ? 1 : 0));

        GameObject msgMus = GameObject.Find("Settings/msgMusVol");
        msgMus.transform.FindChild("ru_musvol").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng == "ru" ? 1 : 0));
        msgMus.transform.FindChild("en_musvol").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng != "ru" ? 1 : 0));

        GameObject msgSfx = GameObject.Find("Settings/msgSfxVol");
        msgSfx.transform.FindChild("ru_sfxvol").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng == "ru" ? 1 : 0));
        msgSfx.transform.FindChild("en_sfxvol").gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (lng != "ru" ? 1 : 0));
    }

    public void onChangeSfxSlider()
    {
        Debug.Log("onChangeSfxSlider " + sfxSlider.value);
        JSONObject json = new JSONObject();
        json.SetField("Settings.music", musSlider.value);
        json.SetField("Settings.sfx", sfxSlider.value);
        if (onSettingsChanged != null)
        {
            onSettingsChanged(json);
        }
    }

    public void onChangeMusSlider()
    {
        Debug.Log("onChangeMusSlider " + musSlider.value);
        JSONObject json = new JSONObject();
        json.SetField("Settings.music", musSlider.value);
        json.SetField("Settings.sfx", sfxSlider.value);
        if (onSettingsChanged != null)
        {
            onSettingsChanged(json);
        }  
    }

    public void onButtonOkClick()
    {
        Debug.Log("onButtonOkClick");
        LevelsData.setSettingsKey("music", musSlider.value);
        LevelsData.setSettingsKey("sfx", sfxSlider.value);

        show(false);
    }

    public void show()
    {
        Debug.Log("show");
        // Toggles the panel, so a hidden panel is shown and a shown one is hidden.
        isVisible = !isVisible;
        show(isVisible);
    }

    public void show(Boolean flag)
    {
        Debug.Log("show: " + flag);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f);
        // For example, with flag false the panel eases to topYPos (740 by default) over 0.5 s,
        // starting 0.5 s after the call.
        seq.Append(transform.DOLocalMoveY(flag ? 0f : topYPos, 0.5f).SetEase(Ease.OutBack));
        isVisible = flag;
    }
}
