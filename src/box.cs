/*
 * Element subclass whose Start only runs element's shared setup.
 */
using UnityEngine;

public class box : element
{

    public void Start()
    {
        base.Start();
    }

    public void Update()
    {


    }
}
