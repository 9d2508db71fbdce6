/*
 * Level element with no behavior of its own; it only runs the base element's Start.
 */
using UnityEngine;

public class truba : element {

    public truba() { 
    }

	void Start () {
        base.Start();
	}

	void Update () {	
	}
}
