/*
 * When an object whose name contains "ball" first enters this trigger, it reports one star to the
 * main camera's Level and fades its sprite out over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class moneta : element
{
    SpriteRenderer sp;

    public bool isActive = true;

    // Use this for initialization
    void Start()
    {
        lev = Camera.main.GetComponent<Level>();
        sp = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        DebugLog("OnTriggerEnter2D " + other.gameObject);
        if (isActive && other.gameObject.name.Contains("ball"))
        {
            lev.starDone(1);

            showStar(false);
            // Clearing the flag makes later ball contacts do nothing, so each coin counts only
            // once.
            isActive = false;
        }
    }



    void showStar(bool flag)
    {
        sp.material.DOFade(0f, 0.5f);
    }

}
