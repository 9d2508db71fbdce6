// Stand-in for Unity's drawing, sound and UI (UnityEngine, UnityEngine.UI): nothing is drawn or
// heard; the state the scripts set is kept.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal Component owner;
		public Color color = new Color(1, 1, 1);
		internal override bool alive => owner;
	}

	public class SpriteRenderer : Behaviour
	{
		Material mat;
		internal bool wasVisible;
		public Color color = new Color(1, 1, 1);
		public Material material => mat ?? (mat = new Material { owner = this });
		public Bounds bounds => new Bounds(transform.position, Vector3.one);
	}

	/// <summary>A trigger plays the clip given for it: after its length the clip's event method is sent to the object.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, (float, string)> clips = new Dictionary<string, (float, string)>();

		/// <summary>Stand-in only: what the scene's animator controller would hold.</summary>
		public void Clip(string trigger, float length, string eventMethod) { clips[trigger] = (length, eventMethod); }

		public void SetTrigger(string name)
		{
			if (clips.TryGetValue(name, out var c)) Engine.StartCoroutine(this, Play(c.Item1, c.Item2));
		}

		IEnumerator Play(float length, string eventMethod)
		{
			yield return new WaitForSeconds(length);
			Engine.Send(gameObject, eventMethod);
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Play(ulong delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	/// <summary>As in Unity, a change of isOn, by the user or by a script, runs onValueChanged.</summary>
	public class Toggle : Behaviour
	{
		bool on;
		public System.Action onValueChanged;
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged?.Invoke(); } }
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
