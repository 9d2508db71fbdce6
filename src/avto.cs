/*
 * Element driven by motors on the wheel joints of its "mass" child, with two audio sources. Start
 * sets each wheel motor to motorSpeed and applies the initial go state, and each switch change
 * flips go.
 */
using System;
using System.Collections;
using UnityEngine;

public class avto : element
{

    public float motorSpeed = 150;
    ArrayList wheels = new ArrayList(2);
    public bool go;
    AudioSource[] snds;

    public void Start()
    {
        base.Start();

        snds = GetComponents<AudioSource>();

        foreach (AudioSource snd in snds)
        {
            // Scales each source's own volume by the stored sfx setting; for example, 0.8 × 0.5
            // gives 0.4.
            snd.volume *= LevelsData.getSettingsKey("sfx", 1f);
        }

        WheelJoint2D[] joints = this.transform.FindChild("mass").GetComponents<WheelJoint2D>();
        foreach (WheelJoint2D w in joints)
        {
            wheels.Add(w);
            JointMotor2D m = w.motor;
            m.motorSpeed = this.motorSpeed;
            w.motor = m;
        }

        run(go);
    }

    public override void onSwitchChanged()
    {
        base.onSwitchChanged();

        go = !go;
        run(go);
    }

    public void run(Boolean f)
    {
        if (f)
        {
            snds[0].Play();
            // Going plays the first sound and starts the second with delay 5000; stopping halts
            // only the second.
            snds[1].Play(5000);
        }
        else
        {
            snds[1].Stop();
        }

        for (int i = 0; i < wheels.Count; i++)
        {
            ((WheelJoint2D)wheels[i]).useMotor = f;
        }

    }

}
