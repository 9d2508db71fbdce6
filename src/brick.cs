/*
 * Element that reacts when an object whose name contains "ball" enters its trigger. A Fall brick
 * turns non-kinematic so physics drops it. A Destroyed brick waits 0.8 s, fades out over 0.2 s and
 * then destroys its object.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class brick : element
{
    public BrickType type;
    Rigidbody2D rb;
    SpriteRenderer sr;
    

    public void Start()
    {
        base.Start();
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {

    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        DebugLog("OnTriggerEnter2D " + other.name);

            
        base.OnTriggerEnter2D(other);

        if (type == BrickType.Fall && other.name.Contains("ball"))
        {
            rb.isKinematic = false;
        }

        if (type == BrickType.Destroyed && other.name.Contains("ball"))
        {
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.8f);
            seq.Append(sr.DOFade(0, 0.2f).OnComplete(delegate ()
            {
                Destroy(transform.gameObject);
            }));


            
        }

    }

}
