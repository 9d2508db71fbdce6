/*
 * Holds the splash scene for two seconds and then fades to the "start" scene; on the first run it
 * also seeds the default volume settings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

    public static Splash Instance { get; private set; }

    public void Awake()
    {
        Debug.Log("call Awake");
        Instance = this;
    }

    void Start () {
        StartCoroutine(WaitASec(2));

        // A missing key reads as -1 and marks the first run, so music 0.1 and sfx 1.0 are written
        // once and later runs skip this.
        int count = PlayerPrefs.GetInt("Microbasket", -1);
        if (count < 0)
        {
            PlayerPrefs.SetInt("Microbasket", 1);
            PlayerPrefs.SetFloat("Settings.music", 0.1f);
            PlayerPrefs.SetFloat("Settings.sfx", 1.0f);
        }
    }

    IEnumerator WaitASec(float waitTime)
    {
        Debug.Log("call WaitASec");
        yield return new WaitForSeconds(waitTime);
        string sceneName = "start";
        Initiate.Fade(sceneName, Color.black, 10);
    }
}
