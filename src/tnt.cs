/*
 * Explosive element. After the level starts, a collision reveals the explosion child and triggers
 * its animation, and the first such collision plays the sound. Start gives that child a tntParent
 * reference to this object. OnExplFlashFinish enables the PointEffector2D and fades this sprite
 * out before deactivating the whole object. A switch change runs the collision path without a
 * collision.
 */
using UnityEngine;
using DG.Tweening;

public class tnt : element {

    public PointEffector2D pe;
    public SpriteRenderer sp;
    public SpriteRenderer esp;
    public Animator ani;
    public AudioSource snd;
    public bool isExplosed=false;

    public void Start() {
        base.Start();
        pe = GetComponent<PointEffector2D>();
        pe.enabled = false;
        sp = GetComponent<SpriteRenderer>();
        GameObject o = transform.FindChild("explosion").gameObject;
        o.GetComponent<explosion>().tntParent=this;
        esp = o.GetComponent<SpriteRenderer>();
        ani = o.GetComponent<Animator>();
        snd = GetComponent<AudioSource>();
        snd.volume *= LevelsData.getSettingsKey("sfx", 1.0f);
    }

    public override void OnTriggerEnter2D(Collider2D other) {
        base.OnTriggerEnter2D(other);
    }

    public void OnExplFlashFinish() {
        pe.enabled = true;
        sp.DOFade(0.0f, 0.05f).OnComplete(() => gameObject.SetActive(false));
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (lev.isStarted) {
            esp.color = new Color(1, 1, 1, 1);
            ani.SetTrigger("enabled");
            if (isExplosed == false) {
                // The sound is delayed by 5000 samples. isExplosed guards only the sound; the
                // animation trigger is set again on later collisions.
                snd.Play(5000);
                isExplosed = true;
            }
        }
    }

    public override void onSwitchChanged() {
        base.onSwitchChanged();
        // The collision argument is never read, so null is accepted. The explosion still happens
        // only if the level has started.
        OnCollisionEnter2D(null);
    }

}
