/*
 * End-of-level dialog. After a half-second pause it slides to world Y 0 or back up to topYPos, and
 * it lights the first starsCnt stars.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class dialog : MonoBehaviour {

    CanvasGroup cg;
    public Level lev;
    public int topYPos = 740;
    /// <summary>
    /// Filled from fixed scene paths in Start, so starsCnt passed to show must be 3 or less.
    /// </summary>
    Image[] stars = new Image[3];

	// Use this for initialization
	void Start () {
        cg = this.GetComponent<CanvasGroup>();

        stars[0] = GameObject.Find("Canvas/dialog/star1/star1_1").GetComponent<Image>();
        stars[1] = GameObject.Find("Canvas/dialog/star2/star1_1").GetComponent<Image>();
        stars[2] = GameObject.Find("Canvas/dialog/star3/star1_1").GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public bool isVisible()
    {
        // Visibility is read from the CanvasGroup alpha, not from where the dialog has slid to.
        return cg.alpha > 0;
    }

    public void show(bool flag, int starsCnt)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.5f);
        seq.Append(transform.DOMoveY((flag ? 0 : topYPos), 0.5f).SetEase(Ease.OutBack));

        for (int i = 0; i < starsCnt; i++)
        {
            stars[i].color = new Color(1, 1, 1,1);
        }

    }

}
