/*
 * Element for a ball that remembers its start position, traces its path in yellow debug lines and
 * plays an impact sound whose volume follows its speed. When it leaves the view, the main ball
 * restarts the level if it is past either side edge or below the bottom. Any other ball uses
 * element's handling, which destroys it.
 */
using UnityEngine;

public class ball : element
{
    Vector2 v;
    Vector2 startPos;
    Vector3 corner;
    Rigidbody2D rb;
    AudioSource snd;
    float lastVelocity;
    float startVol = 1.0f;

    public bool isMain;
    

    void Start()
    {
        base.Start();
        v = transform.position;
        startPos = transform.position;
        // Top-right corner of the screen in world space; the off-screen checks compare the
        // position against ±corner.x and -corner.y.
        corner = new Vector3(Screen.width, Screen.height, 0);
        corner = Camera.main.ScreenToWorldPoint(corner);
        rb = GetComponent<Rigidbody2D>();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1f);
        startVol = snd.volume;
    }

    void FixedUpdate()
    {
        Debug.DrawLine(v, transform.position, Color.yellow, 10, false);
        v = transform.position;
    }

    public void reset()
    {
        transform.position = startPos;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
        rb.rotation = 0;
    }

    public override void OnBecameInvisible()
    {
        DebugLog("OnBecameInvisible");

        if (isMain)
        {
            Vector3 p = transform.position;
            if (Mathf.Abs(p.x) > corner.x || transform.position.y < -corner.y)
            {
                lev.restartScene();
            }
        }
        else
        {
            base.OnBecameInvisible();
        }
        

    }

	void OnCollisionEnter2D (Collision2D collision) {
        DebugLog("OnCollisionEnter2D " +collision.gameObject.name);

        if (lev.isStarted)
        {
            // lastVelocity keeps the highest collision speed seen so far, and the volume is the
            // current speed's share of it. For example, a hit at 3 after a peak of 6 with startVol
            // 0.5 gives 0.25.
            if (lastVelocity < rb.velocity.magnitude)
            {
                lastVelocity = rb.velocity.magnitude;
            }

            float vol = (rb.velocity.magnitude / lastVelocity) * startVol;
            DebugLog("velocity: " + rb.velocity.magnitude + " vol: " + vol);

            // Below 0.1 the ball is almost at rest, so the sound still plays but at volume 0.
            if (rb.velocity.magnitude < 0.1)
            {
                vol = 0;
            }

            snd.volume = vol;

            snd.Play();
        }
	}
    
}
