/*
 * Dialog like dialog but without stars: show slides it to world Y 0 or topYPos after 0.5 s, and
 * isVisible reports whether the CanvasGroup alpha is above zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class dialog2 : MonoBehaviour {

    CanvasGroup cg;
    public Level lev;
    
    public int topYPos = 740;


    // Use this for initialization
    void Start()
    {
        cg = this.GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool isVisible()
    {
        return cg.alpha > 0;
    }

    public void show(bool flag)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f);
        seq.Append( transform.DOMoveY((flag ? 0 : topYPos), 0.5f).SetEase(Ease.OutBack));
    }
}
