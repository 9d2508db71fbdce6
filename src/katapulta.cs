/*
 * Element subclass whose Start and Update are both empty.
 */
using UnityEngine;

public class katapulta : element
{
    void Start()
    {

    }

    void Update()
    {

    }
}
