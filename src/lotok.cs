/*
 * Level element with no behavior beyond the base element's Start.
 */
using UnityEngine;

public class lotok : element {
	
	void Start () {
        base.Start();
	}
	
	void Update () {
	
	}

}
