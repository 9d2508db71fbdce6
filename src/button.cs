/*
 * Element with a "button_push" plunger child. When the plunger enters the button's trigger, it
 * calls onSwitchChanged on the element of the executor object, except on the first contact.
 */
using UnityEngine;

public class button : element
{
    
    public GameObject executor;
    GameObject push;
    /// <summary>
    /// Starts at -1, so the first plunger contact only raises it to 0 and fires nothing; every
    /// later contact fires.
    /// </summary>
    int counter = -1;

    void Start()
    {
        base.Start();
        push = transform.FindChild("button_push").gameObject;

        float z = Mathf.Round(transform.rotation.eulerAngles.z);
        Rigidbody2D rb = push.GetComponent<Rigidbody2D>();

        // The plunger may slide only along the button's axis. At 90 or 270 degrees, rounded to
        // whole degrees, it moves horizontally, at any other angle vertically.
        rb.constraints = (z == 90 || z == 270) ?
            RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation :
            RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
    }

    void Update()
    {

    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        base.OnTriggerEnter2D(other);

        DebugLog("BUTTON TRIGGER " + other.name);

        // Acts only while collision counting is off; with counting on, contacts are tracked as
        // blocking overlaps by element instead.
        if (!enableCollisionCount && other.name == "button_push")
        {
            if (counter++ >= 0)
            {
                DebugLog("!!!!!!!!!!!!!!!!!!!!! " + counter);
                if (executor != null)
                {
                    element e = executor.GetComponent<element>();
                    e.onSwitchChanged();
                }
                
            }


        }
    }
}
