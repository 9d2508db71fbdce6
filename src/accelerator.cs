/*
 * Element that multiplies the velocity of a body entering its trigger by acceleration; with the
 * default 5, a speed of 2 becomes 10.
 */
using UnityEngine;

public class accelerator : element
{
    public float acceleration = 5;

    public void Start()
    {
        base.Start();
    }

    void Update()
    {

    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("ACCEL " + other.gameObject.name);
        base.OnTriggerEnter2D(other);

            Rigidbody2D rb = other.gameObject.GetComponent<Rigidbody2D>();

                rb.velocity = rb.velocity*acceleration;

 
    }

}
