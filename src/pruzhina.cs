/*
 * Spring element that, on any collision, plays a squash animation and a sound and pushes the
 * colliding body along its own up direction. Start applies angle as a z rotation only when its
 * magnitude is at most 360, so a larger value keeps the rotation set in the scene.
 */
using UnityEngine;
using DG.Tweening;

public class pruzhina : element {

    public float angle=-45.0f;
    public float force = 1000.0f;

    private AudioSource snd;

    public void Start() {
        base.Start();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1.0f);
        if(Mathf.Abs(angle)<=360.0f)
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public void Update() {
    
    }

    void OnCollisionEnter2D(Collision2D col) {
        DebugLog("OnCollisionEnter2D "+col.gameObject.name);
        animatePush();
        Vector3 v = new Vector3(0, force, 0);
        // Example: angle -45 turns up into about (0.707, 0.707), so force 1000 pushes with about
        // (707, 707).
        v = transform.up * force;
        // The colliding object must have a Rigidbody2D, or AddForce throws.
        Rigidbody2D o = col.gameObject.GetComponent<Rigidbody2D>();
        o.AddForce(v);
        snd.Play();
        
    }

    void animatePush() {
        // The two sequences run in parallel: the scale dips to 0.8 and back while the position
        // moves 0.1 down and back up, each taking 0.4 s in all.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScaleY(0.8f, 0.2f));
        mySequence.Append(transform.DOScaleY(1.0f, 0.2f));

        Sequence myPos = DOTween.Sequence();
        myPos.Append(transform.DOLocalMoveY(-0.1f, 0.2f).SetRelative());
        myPos.Append(transform.DOLocalMoveY(0.1f, 0.2f).SetRelative());
    }

}
