// Small working replacement of the DOTween tween library (DG.Tweening), with only the members the
// scripts call. Tweens run on the Unity stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, OutBack }
	public delegate void TweenCallback();

	public class Tween
	{
		internal Ease ease;
		internal bool relative, started;
		internal float duration, elapsed;
		internal TweenCallback onComplete;

		/// <summary>Advances by dt; returns the time left over once it is complete, or -1.</summary>
		internal virtual float Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < duration) return -1;
			onComplete?.Invoke();
			return elapsed - duration;
		}
	}

	/// <summary>From the value at its start to its end value over its duration; stops when its target is destroyed.</summary>
	public class Tweener : Tween
	{
		internal Func<bool> targetAlive;
		internal Func<Action<float>> begin;
		Action<float> apply;

		internal override float Advance(float dt)
		{
			if (!targetAlive()) return float.NaN;
			if (!started) { started = true; apply = begin(); }
			float t = duration <= 0 ? 1 : Math.Min(1, (elapsed + dt) / duration);
			if (ease == Ease.OutBack) { t -= 1; t = t * t * (2.70158f * t + 1.70158f) + 1; }
			apply(t);
			return base.Advance(dt);
		}
	}

	/// <summary>Plays its parts in order.</summary>
	public class Sequence : Tween
	{
		Queue<Tween> parts = new Queue<Tween>();

		public Sequence Append(Tween t)
		{
			DOTween.tweens.Remove(t);
			parts.Enqueue(t);
			return this;
		}

		public Sequence AppendInterval(float interval) => Append(new Tween { duration = interval });

		internal override float Advance(float dt)
		{
			while (parts.Count > 0)
			{
				dt = parts.Peek().Advance(dt);
				if (float.IsNaN(dt)) return dt;
				if (dt < 0) return -1;
				parts.Dequeue();
			}
			onComplete?.Invoke();
			return 0;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence() => Add(new Sequence());

		internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

		internal static void Update(float dt)
		{
			foreach (Tween t in tweens.ToArray())
				if (tweens.Contains(t) && !(t.Advance(dt) < 0)) tweens.Remove(t);
		}

		internal static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
		{
			Tweener t = new Tweener { duration = duration, targetAlive = () => target };
			t.begin = () =>
			{
				float s = get(), e = t.relative ? s + end : end;
				return p => set(s + (e - s) * p);
			};
			// A zero duration applies at once.
			if (duration <= 0) t.begin()(1);
			return Add(t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveY(this Transform t, float y, float duration, bool snapping = false) =>
			DOTween.To(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), y, duration);

		public static Tweener DOMoveY(this Transform t, float y, float duration, bool snapping = false) =>
			DOTween.To(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), y, duration);

		public static Tweener DOMoveZ(this Transform t, float z, float duration, bool snapping = false) =>
			DOTween.To(t, () => t.position.z, v => t.position = new Vector3(t.position.x, t.position.y, v), z, duration);

		public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false)
		{
			Vector3 from = t.position;
			return DOTween.To(t, () => { from = t.position; return 0; }, p => t.position = from + (to - from) * p, 1, duration);
		}

		public static Tweener DORotate(this Transform t, Vector3 to, float duration) =>
			Turn(t, () => t.rotation, q => t.rotation = q, to.z, duration);

		public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration) =>
			Turn(t, () => t.localRotation, q => t.localRotation = q, to.z, duration);

		public static Tweener DOScaleY(this Transform t, float y, float duration) =>
			DOTween.To(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), y, duration);

		public static Tweener DOFade(this SpriteRenderer r, float alpha, float duration) =>
			DOTween.To(r, () => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), alpha, duration);

		public static Tweener DOFade(this Material m, float alpha, float duration) =>
			DOTween.To(m, () => m.color.a, v => m.color = new Color(m.color.r, m.color.g, m.color.b, v), alpha, duration);

		/// <summary>Turns about z the short way round.</summary>
		static Tweener Turn(Transform t, Func<Quaternion> get, Action<Quaternion> set, float z, float duration)
		{
			float from = 0, delta = 0;
			return DOTween.To(t, () =>
			{
				from = get().eulerAngles.z;
				delta = Mathf.Repeat(z - from + 180, 360) - 180;
				return 0;
			}, p => set(Quaternion.Euler(0, 0, from + delta * p)), 1, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}
}
