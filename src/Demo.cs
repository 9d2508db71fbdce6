/*
 * Menu controller that starts the level scene, opens the settings dialog, and reapplies music and
 * sound-effect volumes whenever the Settings object reports a change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Demo : MonoBehaviour {
	private Settings options;
	private AudioSource snd;
	private float startMusVol;
	private Level lev;
	private Dictionary<AudioSource, float> startSfxVol = new Dictionary<AudioSource, float>();

	public Demo() {
	}

	// Use this for initialization
	public void Start () {
		lev = GetComponent<Level>();
		options = GameObject.Find ("Settings").GetComponent<Settings> ();
		// GameObject.Find returns null if no object is named Settings, and this call then fails
		// with a null reference.
		options.onSettingsChanged += new Settings.MethodOnSettingsChanged (optionsChanged);
	}

	public void onStartClick(){
		Debug.Log ("onStartClick");
		string scene = "levels";
		Initiate.Fade (scene, Color.black, 10.0f);
	}

	public void onOptionsClick(){
		Debug.Log ("onOptionsClick");
		options.show (true);
	}

	public void optionsChanged(JSONObject json){
		Debug.Log ("optionsChanged");
		// Music scales from the level's starting volume, not the current one, e.g. a start of 0.8
		// and a setting of 0.5 give 0.4.
		lev.snd.volume = lev.startMusVol * json.GetField ("Settings.music").f;
		changeObjsSfxVolume();
	}

	public void changeObjsSfxVolume(){
		Debug.Log ("changeObjsSfxVolume");
		GameObject sfxParent = GameObject.Find ("ObjsWithSnd");
		// Only AudioSources on direct children of ObjsWithSnd are scaled, each from its volume at
		// the first change; the sfx setting defaults to 1.
		for (int i = 0; i < sfxParent.transform.childCount; i++){
			AudioSource[] a = sfxParent.transform.GetChild (i).GetComponents<AudioSource>();
			foreach (AudioSource aud in a) {
				if (!startSfxVol.ContainsKey(aud)) { startSfxVol[aud] = aud.volume; }
				aud.volume = startSfxVol[aud] * LevelsData.getSettingsKey("sfx", 1);
			}
		}
	}
}
