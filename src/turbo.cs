/*
 * Runs a vent that can be switched on and off: on enables the PointEffector2D, spins the child
 * "kril" body and plays start sounds, and it switches itself off after actTimer seconds. Both
 * collisions and switch changes flip the state. Start must run before run, because it fetches the
 * components run uses.
 */
using UnityEngine;
using System.Collections;

public class turbo : element {

	public bool isActive = false;
	public float actTimer = 2f;//in secs
	public float ventForce = 5f;

	GameObject kril;
	IEnumerator coKril;
	Rigidbody2D rbKril;
	PointEffector2D pe;
	bool isStarted = false;

	AudioSource[] snds;

	// Use this for initialization
	void Start () {
		base.Start ();
		pe = GetComponent<PointEffector2D> ();

		snds = GetComponents<AudioSource>();

		foreach(AudioSource snd in snds){
			snd.volume *= LevelsData.getSettingsKey("sfx",1f);
		}

		pe.enabled=false;
		pe.forceMagnitude = ventForce;
		kril = transform.FindChild ("kril").gameObject;
		rbKril = kril.GetComponent<Rigidbody2D> ();
		rbKril.inertia = .08f;
		run (isActive);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public override void onSwitchChanged(){
		base.onSwitchChanged();
		// Cancels the pending auto-stop so an earlier timer cannot switch off the newly toggled
		// state.
		if(coKril!=null) {StopCoroutine(coKril);}
		isActive = !isActive;
		run (isActive);
	}
	public void run(bool f){
		//krilchatka
		rbKril.angularVelocity = 0;
		rbKril.AddTorque (f ? -.5f : 0);
		// An actTimer of zero or less keeps the vent on with no auto-stop.
		if(actTimer>0){
			if(f){
				coKril = stopKrilchatka (actTimer);
				StartCoroutine (coKril);
			}
		}
		//pe
		if(f) {
			snds[0].Play();
			snds[1].Play(5000);
			isStarted=true;}
		else{ 
			// The stop sound plays only after a real start, so the initial run(false) from Start
			// stays silent.
			if(isStarted){
				snds[1].Stop();
				snds[2].Play();
			}
			isStarted=false;	
		}
		pe.enabled=f;
		isActive = f;

	}
	IEnumerator stopKrilchatka(float delay){
		yield return new WaitForSeconds(delay);
		run (false);
	}
	void OnCollisionEnter2D(Collision2D col){
		DebugLog("OnCollisionEnter2D "+col.gameObject.name);
		onSwitchChanged ();
	}

}
