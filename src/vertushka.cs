using UnityEngine;

public class vertushka : element {
	public HingeJoint2D hj;
	public Rigidbody2D rb;

	public bool enableTrigger = true;
	
	void Start () {
		base.Start ();
		hj = GetComponent<HingeJoint2D> ();
		rb = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void  onSwitchChanged(){
		base.onSwitchChanged();
		hj.useMotor = !hj.useMotor;
		resetRigidbody ();

	}

	public void resetRigidbody ()
	{
		rb.velocity = Vector2.zero;
		rb.angularVelocity = 0;
		// The rotor is kinematic while the motor is off, so it holds still instead of spinning
		// freely.
		rb.isKinematic = !hj.useMotor;
	}

	public override void  OnTriggerEnter2D(Collider2D other){
		DebugLog("OnTriggerEnter2D "+other.gameObject.name);
		if (enableTrigger) {
			// Entry starts the motor and frees the rotor, which is kinematic while the motor is off.
			hj.useMotor=true;
			rb.isKinematic = false;
		}
	}
}
