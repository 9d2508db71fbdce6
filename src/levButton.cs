/*
 * Level-select button that shows its level number and, once unlocked, hides the lock image and
 * lights up to three star images. The number comes from the last two characters of the object
 * name. cacheComponents finds the child images, and unlockLevelIcon calls it itself when ilock is
 * still null, so it works when called before this Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class levButton : MonoBehaviour {

    private CanvasGroup cg;
    private GameObject info;
    private Image ilock;
    private Image[] stars = new Image[3];

	void Start () {
        Debug.Log("levButton start: " + transform.gameObject.name);
        Text nlev = transform.FindChild("info/n").gameObject.GetComponent<Text>();

        // For a name ending "07", Substring gives "07" and the button shows 7. Names shorter than
        // two characters throw here.
        int n = int.Parse(transform.gameObject.name.Substring(transform.gameObject.name.Length-2,2));
        nlev.text = n.ToString();

        cacheComponents();
	}
	
	void Update () {
	
	}

    public void cacheComponents() {
        info = transform.Find("info").gameObject;
        cg = info.GetComponent<CanvasGroup>();
        ilock = transform.Find("lock").gameObject.GetComponent<Image>();

        stars[0] = info.transform.FindChild("s1").gameObject.GetComponent<Image>();
        stars[1] = info.transform.FindChild("s2").gameObject.GetComponent<Image>();
        stars[2] = info.transform.FindChild("s3").gameObject.GetComponent<Image>();
    }

    public void unlockLevelIcon(int starsCnt) {
        if (ilock == null)
            cacheComponents();
        ilock.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        cg.alpha = 1;

        // starsCnt must be 0 to 3; stars past the count keep whatever color they already have.
        for (int i = 0; i < starsCnt; i++)
            stars[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

}
