/*
 * Editor panel that mirrors the selected object's physics and tags in toggles and an angle field,
 * and writes user changes back to that object. showObjectProperties stores the selection in obj,
 * which each change handler then edits; the handlers do nothing until an object has been shown.
 * Drag and rotate flags live in the object's tag, joined with an underscore.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Inspector : MonoBehaviour {
	public GameObject obj;
	public Toggle tgStatic;
	public Toggle tgDragged;
	public Toggle tgRotated;
	public Toggle tgSwitcher;
	public InputField inAngle;

	public Inspector() {
		Debug.Log ("Inspector()");
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Start");
	}
	
	public void showObjectProperties(GameObject o) {
		Debug.Log("showObjectProperties o:"+o);
		if (o != null) {
			obj = o;
			Rigidbody2D rb = o.GetComponent<Rigidbody2D> ();
			// The static toggle appears only for objects with a Rigidbody2D other than "start" and
			// "korzina"; kinematic means physics does not move the body.
			if (rb != null && o.name!="start" && o.name!="korzina") {
				tgStatic.gameObject.SetActive (true);
				tgStatic.isOn = rb.isKinematic;
			} else {
				tgStatic.gameObject.SetActive (false);
			}
			tgRotated.gameObject.SetActive(o.name!="start" && !o.name.Contains("ball"));
			tgDragged.isOn = o.tag.Contains("DRAGGED");
			tgRotated.isOn = o.tag.Contains("ROTATED");
			tgSwitcher.isOn = o.tag.Contains("SWITCHER");
			// Formats z with no decimals, e.g. 44.6 becomes "45".
			inAngle.text = string.Format("{0:0}", o.transform.rotation.eulerAngles.z);
		}
	}

	public void hideObjectProperties(GameObject o) {
		Debug.Log("hideObjectProperties o:"+o);
	}

	public void onTgStaticChange(Toggle t){
		Debug.Log ("onTgStaticChange t: "+ t +" state:"+t.isOn);
		if(obj != null){
			Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
			rb.isKinematic = t.isOn;
		}
	}

	public void onTgDraggedChange(Toggle t){
		Debug.Log ("onTgDraggedChange t: "+ t +" state:"+t.isOn);
		if(obj != null){
			string tag = obj.tag;
			if(t.isOn){
				// "Untagged" becomes "DRAGGED"; "ROTATED" becomes "ROTATED_DRAGGED"; a tag that has
				// DRAGGED already stays.
				if(tag == "Untagged"){ tag = "DRAGGED"; }
				else if(!tag.Contains("DRAGGED")){ tag += "_DRAGGED"; }
			}else if(tag == "DRAGGED"){
				tag = "Untagged";
			}else{
				// Removes the flag from either side, e.g. "DRAGGED_ROTATED" and "ROTATED_DRAGGED"
				// both become "ROTATED".
				tag = tag.Replace("_DRAGGED", string.Empty);
				tag = tag.Replace("DRAGGED_", string.Empty);
			}
			Debug.Log("tag: "+tag);
			// Unity accepts only tags defined in the project's tag list, so every combination
			// produced here must be defined there.
			obj.tag = tag;
		}
	}

	public void onTgRotatedChange(Toggle t){
		Debug.Log ("onTgRotatedChange t: "+ t +" state:"+t.isOn);
		if(obj != null){
			string tag = obj.tag;
			if(t.isOn){
				if(tag == "Untagged"){ tag = "ROTATED"; }
				else if(!obj.tag.Contains("ROTATED")){ tag += "_ROTATED"; }
			}else if(tag == "ROTATED"){
				tag = "Untagged";
			}else{
				tag = tag.Replace("_ROTATED", string.Empty);
				tag = tag.Replace("ROTATED_", string.Empty);
			}
			Debug.Log("tag: "+tag);
			obj.tag = tag;
		}
	}

	public void onAngleChange(InputField inp){
		Debug.Log ("onAngleChange inp: "+inp.text);
		// An empty field counts as 0. float.TryParse uses the current culture; non-numeric text
		// leaves the angle as it is.
		if(inp.text == string.Empty){ inp.text = "0"; }
		float angle;
		if(obj != null && float.TryParse(inp.text, out angle)){
			obj.transform.DORotate(new Vector3(0,0,angle), 0.3f);
		}
	}

}
