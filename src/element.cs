/*
 * Base for level elements. Start records z, shows the iLamp icon for DRAGGED, ROTATED or SWITCHER
 * tags, and takes the Level from the main camera if none is set. With enableCollisionCount on, it
 * tracks objects inside its trigger, except names containing "moneta", and holds lev.isBlocked
 * true until none remain. setSwitchValue calls the virtual onSwitchChanged. Leaving the view
 * detaches the marker and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class element : MonoBehaviour
{
    public Level lev;
    public int colisionsCount = 0;
    public float origZ;
    public float markerAngle;
    bool isBlocked = false;
    public bool enableCollisionCount;
    public bool enableDebug = true;
    bool switchVal = false;

    /// <summary>
    /// Objects currently inside the trigger; only the number of keys is read here.
    /// </summary>
    public Hashtable colList = new Hashtable();

    public virtual void Start()
    {
        DebugLog("Start");
        origZ = transform.position.z;
        showIcons();
        if (lev == null)
        {
            lev = Camera.main.GetComponent<Level>();
        }
    }

    public void FixedUpdate()
    {
      
    }

    public virtual void onLevelStart()
    {
        DebugLog("onLevelStart");
    }

    public void DebugLog(String s)
    {
        if (enableDebug)
        {
            // Prefixes each message with the UTC time to the millisecond, for example
            // "14:03:07.250 brick.Start".
            String t = DateTime.UtcNow.ToString("HH:mm:ss.fff ");
            Debug.Log(t + name + "." +s);
        }
    }

    public void showIcons()
    {
        Transform tr = transform.Find("iLamp");
        if (tr != null)
        {
            SpriteRenderer sr = tr.GetComponent<SpriteRenderer>();
            Color c = sr.color;
            // Tags are matched with Contains, so any tag that includes one of the three words
            // shows the icon.
            c.a = (this.tag.Contains("DRAGGED") || this.tag.Contains("ROTATED") || this.tag.Contains("SWITCHER")) ? 1f : 0;
            sr.color = c;
        }
    }


    public void changeSwitchState()
    {
        setSwitchValue(!switchVal);
    }

    public void setSwitchValue(Boolean f)
    {
        switchVal = f;
        onSwitchChanged();
    }

    public virtual void onSwitchChanged()
    {
        DebugLog("onSwitchChanged");
    }

    public Boolean setCollisionMode(Boolean f)
    {
        enableCollisionCount = f;
        return f;
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (enableCollisionCount && !other.gameObject.name.Contains("moneta"))
        {
            DebugLog("OnTriggerEnter2D " + other.gameObject.name);
            // Keyed by the other object itself, so two objects with the same name count twice.
            colList[other.gameObject] = GetInstanceID();
            colisionsCount = colList.Count;
            lev.isBlocked = true;
            DebugLog("Level blocked!!!");
        }
    }

    public virtual void OnTriggerExit2D(Collider2D other)
    {
        if (enableCollisionCount && !other.gameObject.name.Contains("moneta"))
        {
            DebugLog("OnTriggerExit2D " + other.gameObject.name);
            colList.Remove(other.gameObject);
            colisionsCount = colList.Count;
            // Unblocks only when the last tracked object leaves. Removing an object that was never
            // added leaves the count unchanged.
            if (colisionsCount == 0)
            {
                lev.isBlocked = false;
                DebugLog("Level UNblocked!!!");
            }
        }
    }

    public void OnTriggerStay2D(Collider2D other)
    {
    }

    public virtual void OnBecameInvisible()
    {
        DebugLog("OnBecameInvisible");
        // If the level is not closed, the marker child is moved under "elements", when that object
        // exists, so it is not destroyed along with this object. It is then hidden and its bad
        // state cleared.
        Transform t = transform.FindChild("marker");
        if (t != null && lev != null && !lev.isClosed)
        {
            GameObject g = GameObject.Find("elements");
            if (g != null)
            {
                t.SetParent(g.transform);
            }
            
            marker m = t.GetComponent<marker>();
            m.hide();
            m.setIsBadState(false);
        }

        Destroy(transform.gameObject);
    }

    

}
