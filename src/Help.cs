/*
 * Help panel that shows the Russian or English title by system language and slides in or out with
 * a DOTween sequence.
 */
using UnityEngine;
using DG.Tweening;

public class Help : MonoBehaviour {
	public float topYPos = 740;

	public Help() {
	}

	// Use this for initialization
	void Start () {
		string lang = LevelsData.getSysLang ();
		GameObject title = GameObject.Find ("help/title");
		// Alpha 1 shows a title and 0 hides it; any language other than "ru" shows the English
		// one.
		title.transform.FindChild ("ru_title").gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color(1.0f, 1.0f, 1.0f, (lang=="ru") ? 1 : 0);
		title.transform.FindChild ("en_title").gameObject.GetComponent<UnityEngine.UI.Image> ().color = new Color(1.0f, 1.0f, 1.0f, (lang=="ru") ? 0 : 1);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void onButtonOkClick(){
		Debug.Log ("onButtonOkClick");
		show (false);
	}

	public void show(bool flag){
		Debug.Log ("show: "+flag);
		Sequence s = DOTween.Sequence ();
		s.AppendInterval(0.5f);
		// Waits 0.5 s, then moves to local y 0 to show or to topYPos to hide.
		s.Append (transform.DOLocalMoveY (flag ? 0 : topYPos, 0.5f).SetEase (Ease.OutBack));
	}
}
