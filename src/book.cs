/*
 * Element subclass whose Start only runs element's shared setup.
 */
using UnityEngine;

public class book : element
{
    void Start()
    {
        base.Start();
    }

    void Update()
    {

    }
}
