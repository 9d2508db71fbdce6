/*
 * Plays a sound and tells the level it is completed when an object whose name contains "ball"
 * enters its trigger; other objects are ignored.
 */
using UnityEngine;

public class korzina : element {
	
    private AudioSource snd;

	void Start () {
        base.Start();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1.0f);
	}
	
	void Update () {
	
	}

    public override void OnTriggerEnter2D(Collider2D other) {
        DebugLog("OnTriggerEnter2D "+other.gameObject.name);
        if (other.gameObject.name.Contains("ball")) {
            snd.Play();
            lev.levelCompleted();
        }
    }

}
