/*
 * Ball element that traces its path with debug lines and, once the level has started, plays a hit
 * sound whose volume follows impact speed.
 */
using UnityEngine;

public class sball : element {

    private Vector2 v;
    private Rigidbody2D rb;
    private AudioSource snd;
    private float lastVelocity = 0f;
    private float startVol = 1.0f;

	void Start () {
        base.Start();
        rb = GetComponent<Rigidbody2D>();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1.0f);
        startVol = snd.volume;
	}
	
	void FixedUpdate () {
	    // Draws a yellow line, kept for 10 s, from the previous fixed-step position to the current
	    // one; the first line starts at the origin.
	    Debug.DrawLine(v, transform.position, Color.yellow, 10.0f);
        v=transform.position;
	}

    void OnCollisionEnter2D(Collision2D collision) {
        DebugLog("OnCollisionEnter2D "+collision.gameObject.name);
        if (lev.isStarted) {

            // lastVelocity holds the highest speed seen at any collision, and volume is the speed
            // divided by that peak, times startVol. For a peak of 8, a speed of 4 and startVol
            // 0.6, the volume is 0.3.
            if (lastVelocity < rb.velocity.magnitude)
                lastVelocity = rb.velocity.magnitude;

            float v = (rb.velocity.magnitude / lastVelocity) * startVol;
            DebugLog("velocity: " + rb.velocity.magnitude + " vol: " + v);
            // Speeds below 0.1 are silent; this also covers the 0/0 result when the first contact
            // happens at rest.
            if (rb.velocity.magnitude < 0.1)
                v = 0.0f;
            snd.volume = v;
            snd.Play();
        }
    }
}
