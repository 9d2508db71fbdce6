/*
 * On-screen handle set for editing one selected level object: a marker sprite for dragging, plus a
 * rotator and a callout sprite for turning it. linkToObject selects an object, records the press
 * offset and angle, shows the handles and picks a mode with isClicked. move then drags or turns
 * the object with short tweens while its solid colliders act as triggers, colors the handles by
 * the element's collision count and saves the object's state only when that count is zero.
 * finishMove and hide undo the collider and depth changes only once no collisions remain.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

public class marker : MonoBehaviour {

    private string cName;
    private Vector2 dpos;
    private float baseAngle;
    /// <summary>
    /// colliders holds the solid colliders turned into triggers for the edit; tcolliders holds the
    /// triggers disabled for it. Both are filled once per edit and emptied by a restore.
    /// </summary>
    private ArrayList colliders = new ArrayList();
    private ArrayList tcolliders = new ArrayList();
    private element e;
    private SpriteRenderer spo;
    private SpriteRenderer spr;
    private SpriteRenderer spv;
    /// <summary>
    /// Depth the object is moved to while dragged; it goes back to the element's origZ when editing
    /// ends.
    /// </summary>
    private float zForDrag = -1.0f;
    /// <summary>
    /// World-space position of the screen's top-right corner. Drag targets must satisfy
    /// |x|&lt;corner.x and |y|&lt;corner.y, a box symmetric about the world origin.
    /// </summary>
    private Vector3 corner;

    public Level lev;
    public GameObject obj;
    public GameObject rotator;
    public GameObject vinoska;
    public GameObject selected;
    public GameObject edSelected;

    public TouchMode mode;


	void Start () {
        cName = GetType().Name;
        selected = null;
        spo = obj.GetComponent<SpriteRenderer>();
        spr = rotator.GetComponent<SpriteRenderer>();
        spv = vinoska.GetComponent<SpriteRenderer>();
        show(false, 0);

        corner = new Vector3(Screen.width, Screen.height, 0);
        corner = Camera.main.ScreenToWorldPoint(corner);
	}
	
	void Update () {
	
	}

    public void disableColliders(bool flag) {
        Debug.Log(cName + ".disableColliders flag:" + flag);
        Collider2D[] cols = selected.GetComponents<Collider2D>();

        // Passing true disables every collider on the selected object; false enables them all.
        foreach (Collider2D col in cols)
            col.enabled = !flag;
       
    }

    public void getObjectColliders(bool restore) {
        Debug.Log(cName + ".getObjectColliders restore:" + restore);
        // Gathering runs only while colliders is empty, so repeated move calls during one drag do
        // not record the same colliders twice.
        if (selected != null && colliders.Count == 0)
        {
            Collider2D[] cols = selected.GetComponents<Collider2D>();
            foreach (Collider2D col in cols)
            {
                // Colliders that are already disabled are left alone and are not re-enabled by a
                // restore.
                if (col.enabled)
                {
                    if (!col.isTrigger)
                    {
                        col.isTrigger = true;
                        colliders.Add(col);
                    }
                    else
                    {
                        tcolliders.Add(col);
                        col.enabled = false;
                    }
                }
            }
        }

        // A restore makes the recorded colliders solid again, re-enables the recorded triggers and
        // empties both lists for the next edit.
        if (restore)
        {
            foreach (Collider2D c in colliders)
                    c.isTrigger = false;
            colliders.Clear();

            foreach (Collider2D c in tcolliders)
                c.enabled = true;

            tcolliders.Clear();
        }
    }

    public bool move(Vector2 pos) {
        Debug.Log(cName + ".move pos:" + pos +" mode:"+mode+" selected:"+selected);
        bool ret = false;

        if (selected != null) {
            if (mode == TouchMode.Drag && selected.tag.Contains("DRAGGED")) {
                Debug.Log("MOVE: DRAG MODE");
                e.setCollisionMode(true);
                getObjectColliders(false);

                // Adding the press offset keeps the grabbed point under the pointer instead of
                // snapping the object's center to it.
                Vector3 to = pos + dpos;
                to.Set(to.x, to.y, zForDrag);

                // A target outside the screen box is not applied, but the call still counts as a
                // move.
                if (Mathf.Abs(to.x) < corner.x && Mathf.Abs(to.y) < corner.y)
                {
                    selected.transform.DOMove(to, 0.1f);
                    showRotator(false, 0.3f);
                }
                ret = true;
            }

            // поворот
            if (mode == TouchMode.Rotate && selected.tag.Contains("ROTATED")) {
                Debug.Log("MOVE: ROTATE MODE");
                e.setCollisionMode(true);
                getObjectColliders(false);

                // Example: baseAngle 30 and the pointer at 92.3 degrees from the object give 62.3,
                // then 63 after Ceil, which is not a multiple of 5, so nothing turns. At 10
                // degrees the result is -20, wrapped to 340, which is applied. The object
                // therefore turns only in 5-degree steps.
                Vector2 diff = pos - (Vector2)selected.transform.position;
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                angle -= baseAngle;
                if (angle < 0)
                    angle += 360;
                angle = Mathf.Ceil(angle);
                Debug.Log("ANGLE: " + angle + " baseAngle: "+baseAngle);
                if (angle % 5 == 0)
                {
                    // Subtracting markerAngle converts the handle angle into the object angle;
                    // posToObject adds it back when placing the marker.
                    angle -= e.markerAngle;
                    Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
                    selected.transform.DORotate(q.eulerAngles, 0.3f);
                }
                showMarker(false, 0.3f);
                ret = true;
            }

            if (ret)
            {
                Debug.Log("COLLISION CHECK " + e.transform.gameObject.name + " colisions:" + e.colisionsCount);
                // setIsBadState returns its argument, so the object's state is saved only when the
                // element reports no collisions.
                if (!setIsBadState(e.colisionsCount > 0))
                {
                    lev.saveObjectState(selected);
                }
            }
        }

        return ret;
    }

    public void finishMove() {
        Debug.Log(cName+".finishMove");
        if (selected != null) {
            showForObject(selected);
            // While the object still overlaps something, it stays in collision mode with trigger
            // colliders and raised depth, and the handles stay visible.
            if (e.colisionsCount == 0) {
                e.setCollisionMode(false);
                getObjectColliders(true);
                if (selected != null) 
                    selected.transform.DOMoveZ(e.origZ, 0);
            }
        }
    }

    public void hide() {
        Debug.Log(cName+".hide");
        if (e != null && e.colisionsCount == 0)
        {
            show(false, 0);
            if (selected != null)
                selected.transform.DOMoveZ(e.origZ, 0);
            selected = null;
            mode = TouchMode.None;
        }
    }

    public TouchMode isClicked(Vector2 v) {
        Debug.Log(cName+".isClicked v:"+v);
        TouchMode ret = TouchMode.None;
        if(obj != null) {
            // A press within 2.6 world units of the marker means drag. A press within 0.75 of the
            // rotator means rotate, but only for a ROTATED object; rotate wins when both match.
            float dw = Vector2.Distance(obj.transform.position, v);
            float r;
            r = spo.bounds.size.x / 2.0f;
            r = 2.6f;
            if (dw < r)
                ret = TouchMode.Drag;
            
            dw = Vector2.Distance(rotator.transform.position, v);
            r = spr.bounds.size.x / 2.0f;
            r=0.75f;
            if (dw < r && selected != null && selected.tag.Contains("ROTATED"))
                ret = TouchMode.Rotate;
        }
        Debug.Log("mode: "+ret);
        return ret;
    }

    public void calcDPos(Vector2 clickPos) {
        Debug.Log(cName+".calcDPos clickPos:"+clickPos);
        if (selected != null)
            calcDPos(selected, clickPos);
    }

    public void calcDPos(GameObject o, Vector2 clickPos) {
        Debug.Log(cName+".calcDPos o:"+o+" clickPos:"+clickPos);
        // baseAngle is the press direction minus the marker's current facing, so a rotation
        // continues from the present orientation instead of jumping to the pointer.
        dpos = (Vector2)o.transform.position - clickPos;

        Vector2 diff = clickPos - (Vector2)o.transform.position;
        baseAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        baseAngle -= Mathf.Atan2(obj.transform.right.y, obj.transform.right.x) * Mathf.Rad2Deg;

        Debug.Log("DPos: "+dpos+" baseAngle: "+baseAngle);
    }

    public void linkToObject(GameObject o, Vector2 clickPos) {
        Debug.Log(cName+".linkToObject o:"+o.name+" clickPos:"+clickPos);

        // Selection changes only when the current element has no collisions; the previous object
        // first gets its depth and colliders restored.
        if (e == null || e.colisionsCount == 0) {
            if (selected != null)
                selected.transform.DOMoveZ(e.origZ, 0);

            if (e != null)
                getObjectColliders(true);

            e = o.GetComponent<element>();
            e.lev = lev;
            calcDPos(o, clickPos);
            showForObject(o);
            // Parenting the marker to the object makes it follow the object's tweens.
            obj.transform.SetParent(o.transform);

            mode=isClicked(clickPos);
        }
    }

    public void showForObject(GameObject o) {
        Debug.Log(cName+".showForObject o:"+o);

        posToObject(o);

        bool flag;
        float tm=0.3f;
        flag=o.tag.Contains("DRAGGED");
        // A handle that does not apply to the object is hidden at once; one that applies fades in
        // over 0.3 s.
        showMarker(flag, flag == false ? 0 : tm);
        flag = o.tag.Contains("ROTATED");
        showRotator(flag, flag == false ? 0 : tm);

        selected = o;
        edSelected = o;
    }

    public void posToObject(GameObject o) {
        Debug.Log(cName+".posToObject o:"+o);
        // The marker is placed at the object's x and y with a fixed z of -0.2.
        obj.transform.position = new Vector3(o.transform.position.x, o.transform.position.y, -0.2f);

        Vector3 v3;
        v3 = o.transform.rotation.eulerAngles;
        // The marker is turned by the object's rotation plus the element's markerAngle, the
        // reverse of the step in move.
        v3.z += e.markerAngle;
        Quaternion q = Quaternion.Euler(v3);
        obj.transform.rotation = q;
    }


    public void show(bool f) {
        Debug.Log(cName+".show f:"+f);
        show(f, 0.3f);
    }

    public void show(bool f, float tm) {
        Debug.Log(cName+".show f:"+f+ " tm:"+tm);

        showMarker(f, tm);
        showRotator(f, tm);
    }

    public void showMarker(bool f) {
        Debug.Log(cName+".showMarker f:"+f);
        showMarker(f, 0.3f);
    }

    public void showMarker(bool f, float tm) {
        Debug.Log(cName+".showMarker f:"+f+ " tm:"+tm);
        // DOFade tweens only the sprite's alpha to 0 or 1.
        spo.DOFade(f==false ? 0 : 1, tm);
    }

    public void showRotator(bool f) {
        Debug.Log(cName+".showRotator f:"+f);
        showRotator(f, 0.3f);
    }

    public void showRotator(bool f, float tm) {
        Debug.Log(cName+".showRotator f:"+f+" tm:"+tm);
        spr.DOFade(f==false ? 0 : 1, tm);
        spv.DOFade(f==false ? 0 : 1, tm);
    }

    public bool setIsBadState(bool f) {
        Debug.Log(cName+".setIsBadStatef:"+f);
        // One color marks a free placement and the other marks a colliding one; all three handle
        // sprites get it.
        string callColor = f==false ? "#4CB4F2FF" : "#F81B4DFF";
        Color c;
        ColorUtility.TryParseHtmlString(callColor, out c);
        spo.color = c;
        spr.color = c;
        spv.color = c;
        return f;
    }

}
