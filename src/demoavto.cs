/*
 * avto variant for demo scenes. When it falls below y -6 or tips over, it tweens its rotation back
 * to zero. When it leaves the view, it jumps back to its start, but only after 2 s have passed
 * since start or since the last jump back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class demoavto : avto
{
    Vector2 startPos;
    bool flag = false;

    public void Start()
    {
        base.Start();

        startPos = transform.position;
        StartCoroutine(distTimer());
    }

    public void FixedUpdate()
    {
        Debug.Log("transform.rotation.eulerAngles: " + transform.rotation.eulerAngles);
        // Tipped means z between 100 and 350 degrees, so a tilt of up to 100 one way or 10 the
        // other is left alone.
        if (transform.position.y < -6f || ((transform.rotation.eulerAngles.z > 100) && (transform.rotation.eulerAngles.z < 350)))
        {
            transform.DOLocalRotate(new Vector3(0, 0, 0), 0.2f);
        }
    }

    IEnumerator distTimer()
    {
        yield return new WaitForSeconds(2);
        flag = true;
    }

    public override void OnBecameInvisible()
    {
        DebugLog("OnBecameInvisible");

        if (flag)
        {
            flag = false;
            transform.position = startPos;
            transform.rotation = Quaternion.identity;

            StartCoroutine(distTimer());
        }
    }

}
