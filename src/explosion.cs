/*
 * Animation callback target that tells its parent tnt the explosion flash has finished.
 */
using UnityEngine;

public class explosion : MonoBehaviour
{
    public tnt tntParent;

    void Start()
    {
        
    }

    void Update()
    {

    }

    public void onFinishAnimate()
    {
        tntParent.OnExplFlashFinish();
    }
}
