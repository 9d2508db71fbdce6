/*
 * Level editor controller: on start it puts the Level on the main camera into edit mode and routes
 * selection events to the Inspector, then spawns elements from the palette, deletes the marked
 * selection, and frees placed balls when the level runs.
 */
using UnityEngine;
using DG.Tweening;

public class LEditor : MonoBehaviour {
	public GameObject panel;
	public GameObject elements;
	public Level lev;
	/// <summary>
	/// Indexed by palette number minus one, e.g. a button named "e3" gives 3 and "pruzhina"; number
	/// 11 is the ball.
	/// </summary>
	private string[] prefabs = new string[]{"brus","brick","pruzhina","konus","vertushka","treshka","ugol","truba","box","katapulta", "ball"};

	public LEditor() {
	}

	// Use this for initialization
	void Start () {
		Inspector ispDlg = GameObject.Find ("Inspector").GetComponent<Inspector> ();
		lev = Camera.main.GetComponent<Level>();
		lev.isEditMode = true;
		lev.onSelect += new Level.MethodOnSelectObject (ispDlg.showObjectProperties);
		lev.onUnselect += new Level.MethodOnSelectObject (ispDlg.hideObjectProperties);
		lev.onStart += new Level.MethodOnStart (OnStartLevel);
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void OnStartLevel(){ 
		Debug.Log ("OnStartLevel");
		GameObject elements = GameObject.Find("elements");
		foreach (Transform r in elements.transform) {
			if(r.name.Contains("ball")){
				Rigidbody2D rb = r.gameObject.GetComponent<Rigidbody2D>();
				// Balls placed in the editor are kinematic so they stay put; starting the level
				// hands them to physics.
				rb.isKinematic = false;
			}
		}
	}

	public void onPanelBtnClick(){
		Debug.Log ("onPanelBtnClick");
		// Toggles the panel between local y 336 and 491, choosing 336 when it sits above 490.
		panel.transform.DOLocalMoveY (panel.transform.localPosition.y > 490 ? 336 : 491, 0.5f).SetEase (Ease.OutBack);
	}

	public void onElementClick(GameObject o){
		Debug.Log ("onElementClick "+o.name);
		int index = int.Parse(o.name.Substring(1));
		if(index<100){
			string pref = prefabs[index-1];
			GameObject n = (GameObject)Instantiate(Resources.Load("prefabs/elements/"+pref));
			n.transform.SetParent(elements.transform);
			n.transform.position = new Vector3(Random.Range(-0.3f,0.3f),Random.Range(-0.3f,0.3f),0.5f);
			n.tag = (index==11) ? "DRAGGED" : "DRAGGED_ROTATED";
			if(index == 11){ //ball
				Rigidbody2D rb = n.GetComponent<Rigidbody2D>();
				rb.isKinematic = true;
			}
		}else if(index == 100){ //delete button
			GameObject markerObj = GameObject.Find("marker");
			marker m = markerObj.GetComponent<marker>();
			if(m.edSelected != null 
			   && m.edSelected.name!="start" 
			   && !m.edSelected.name.Contains("moneta") 
			   && !m.edSelected.name.Contains("korzina")
			){
				// Reparenting first keeps the marker, if it is a child of the selection, from
				// being destroyed along with it.
				markerObj.transform.SetParent(GameObject.Find("elements").transform);
				Destroy(m.edSelected);
				m.edSelected = null;
			}
		}
	}

}
