using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Made by Initiate.Fade. Once started, alpha rises by fadeDamp per second to 1, then fadeScene is
/// loaded with this object kept across the load, alpha falls back to 0 and the fader destroys itself.
/// </summary>
public class Fader : MonoBehaviour {
	public bool start = false;
	public float fadeDamp = 0.0f;
	public string fadeScene;
	public Color fadeColor;
	public float alpha = 0.0f;
	bool isFadeIn = false;

	void Start () {
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		if (!start) return;
		if (!isFadeIn) {
			alpha = Mathf.Clamp01(alpha + fadeDamp * Time.deltaTime);
			if (alpha >= 1) {
				Debug.Log("Fader load " + fadeScene);
				isFadeIn = true;
				SceneManager.LoadScene(fadeScene);
			}
		} else {
			alpha = Mathf.Clamp01(alpha - fadeDamp * Time.deltaTime);
			if (alpha <= 0) Destroy(gameObject);
		}
	}
}
