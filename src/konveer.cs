/*
 * Drives three hinge-jointed children named rolik1 to rolik3 with a shared motor speed, and keeps
 * its sound running while they turn. The on flag is the only switch. Start, a qualifying trigger
 * contact and a switch change each set or flip it, then call updateRoliksMotors, which writes
 * speed and on into every roller's motor and starts or stops the sound to match.
 */
using UnityEngine;

public class konveer : element {

	public bool on=false;
    public bool enableTrigger=true;
    public float speed=200.0f;

    private bool isReady = false;
    /// <summary>
    /// Counts physics steps since this object woke. The trigger check needs counter&gt;1, so
    /// contacts reported before the second fixed step are ignored.
    /// </summary>
    private int counter=0;
    private AudioSource snd;

	public void Start() {
        base.Start();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1.0f);
        updateRoliksMotors();
	}

	public void FixedUpdate() {
	    counter++;
	}

    public void updateRoliksMotors() {
        DebugLog("updateRoliksMotors");
        JointMotor2D motor;
        for (int i = 1; i <= 3; i++) {
            GameObject o = transform.FindChild("rolik" + i).gameObject;
            DebugLog("name: " + o.name);
            HingeJoint2D hj = o.GetComponent<HingeJoint2D>();
            // JointMotor2D is a struct, so the motor is copied, changed and assigned back. Writing
            // hj.motor.motorSpeed directly would not compile.
            motor = hj.motor;
            motor.motorSpeed = speed;
            hj.motor = motor;
            hj.useMotor = on;
        }

        // A conveyor that already plays keeps its sound going.
        if (!on)
            snd.Stop();
        else if (!snd.isPlaying)
            snd.Play();
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        DebugLog("OnTriggerEnter2D "+other.gameObject.name+" counter:"+counter);
        // The belt starts only after onLevelStart, past the first physics steps, with
        // enableTrigger set and for objects whose name lacks "chain". It is only ever switched on
        // here, never off.
        if (isReady && counter>1 && enableTrigger && !other.gameObject.name.Contains("chain")) {
            on = true;
           updateRoliksMotors();
        }
    }

    public override void onLevelStart() {
        base.onLevelStart();
        isReady = true;
    }

    public override void onSwitchChanged() {
        base.onSwitchChanged();
        // A SWITCHER-tagged conveyor toggles on each switch change; any other conveyor is only
        // ever turned on.
        if (tag.Contains("SWITCHER"))
            on = !on;
        else
            on = true;

        updateRoliksMotors();
    }

}
