/*
 * Ball for demo scenes that is launched again and again from its start position. reset holds it
 * kinematic at the start and runs push, which after delay seconds releases it with a random
 * impulse toward dir and schedules restarter. restarter pushes again delay + 7 s later. Falling
 * below y -6 or leaving past the screen edges stops the pending restarter held in co before
 * resetting.
 */
using System.Collections;
using UnityEngine;

public class demoball : element
{
    Vector2 v;
    Vector2 startPos;
    Vector3 corner;
    Rigidbody2D rb;
    bool needRestart = false;
    IEnumerator co;

    public float delay = 0;
    public int dir = 1; // 1 - right, -1 - left

    void Start()
    {
        base.Start();

        v = transform.position;
        startPos = transform.position;
        corner = new Vector3(Screen.width, Screen.height, 0);
        corner = Camera.main.ScreenToWorldPoint(corner);
        rb = GetComponent<Rigidbody2D>();
        reset();
    }

    public void FixedUpdate()
    {
        if (transform.position.y < -6f)
        {
            // Cancels the pending relaunch before reset, as OnBecameInvisible does.
            if (co != null)
            {
                StopCoroutine(co);
            }
            reset();
        }
    }

    public void reset()
    {
        transform.position = startPos;

        rb.isKinematic = true;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
        rb.rotation = 0;
        StartCoroutine(push());
    }

    public IEnumerator restarter()
    {
        yield return new WaitForSeconds(delay+7);
        StartCoroutine(push());
    }

    public IEnumerator push()
    {
        yield return new WaitForSeconds(delay);
        rb.isKinematic = false;
        // Integer Random.Range excludes the upper bound, so |x| runs from 5 to 11 and y from 3 to
        // 5; with dir -1, x is between -11 and -5.
        Vector2 v = new Vector2(dir* UnityEngine.Random.Range(5, 12), UnityEngine.Random.Range(3, 6));
        rb.AddForce(v, ForceMode2D.Impulse);
        co = restarter();
        StartCoroutine(co);
    }

    public override void OnBecameInvisible()
    {
        DebugLog("OnBecameInvisible");
        Vector3 p = transform.position;
        if (Mathf.Abs(p.x) > corner.x || transform.position.y < -corner.y)
        {
            if (co != null)
            {
                StopCoroutine(co);
            }
            
            reset();
        }
    }
}
