// Stand-in for DOTween (DG.Tweening), written from the project's calls; it is not the library.
// Tweens advance in UnityPlayer.LateTick by Time.deltaTime; a tween whose target is destroyed stops without callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InQuad, InOutSine, OutSine, InExpo, OutExpo, InOutExpo }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween
	{
		internal object target;
		internal float delay, duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		/// <summary>
		/// When SetEase is never called, this is Linear, unlike DOTween, whose default ease is
		/// OutQuad.
		/// </summary>
		internal Ease ease;
		internal TweenCallback onComplete;
		internal bool active = true, complete;

		internal Tween(object gTarget, float gDuration)
		{
			target = gTarget;
			duration = gDuration;
			DOTween.tweens.Add(this);
		}

		internal float Length { get { return delay + duration * loops; } }

		internal void Step(float gDelta)
		{
			if (target is UnityEngine.Object obj && obj == null)
			{
				Stop();
				return;
			}
			elapsed += gDelta;
			if (elapsed < delay)
			{
				return;
			}
			float time = elapsed - delay;
			bool end = loops >= 0 && time >= duration * loops;
			Render(end ? duration * loops : time, end);
			if (end)
			{
				Stop();
				complete = true;
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		internal void Stop()
		{
			active = false;
			DOTween.tweens.Remove(this);
		}

		internal abstract void Render(float gTime, bool gEnd);
	}

	public class Tweener : Tween
	{
		Action begin, makeFrom;
		Action<float> apply;
		bool started;

		Tweener(object gTarget, float gDuration) : base(gTarget, gDuration)
		{
		}

		internal static Tweener Create<T>(object gTarget, DOGetter<T> gGetter, DOSetter<T> gSetter, T gEnd, float gDuration, Func<T, T, float, T> gLerp)
		{
			T start = default(T), end = gEnd;
			bool fixedStart = false;
			Tweener tweener = new Tweener(gTarget, gDuration);
			tweener.begin = () => { if (!fixedStart) start = gGetter(); };
			tweener.apply = (r) => gSetter(gLerp(start, end, r));
			tweener.makeFrom = () => { start = end; end = gGetter(); fixedStart = true; gSetter(start); };
			return tweener;
		}

		internal void MakeFrom()
		{
			makeFrom();
		}

		internal override void Render(float gTime, bool gEnd)
		{
			if (!started)
			{
				started = true;
				begin();
			}
			int loop = gEnd ? loops - 1 : duration > 0 ? (int)(gTime / duration) : 0;
			float ratio = gEnd || duration <= 0 ? 1 : gTime / duration - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
			{
				ratio = 1 - ratio;
			}
			apply(DOTween.Evaluate(ease, ratio));
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		internal Sequence() : base(null, 0)
		{
		}

		/// <summary>
		/// Items are stepped by plain elapsed time, and the Sequence's own ease is not applied. An
		/// item that has finished is never stepped again, so a looped Sequence does not replay its
		/// items, unlike DOTween, which replays them on each loop.
		/// </summary>
		internal override void Render(float gTime, bool gEnd)
		{
			for (int i = 0; i < items.Count && gTime >= items[i].Key; i++)
			{
				Tween tween = items[i].Value;
				if (tween.active)
				{
					tween.Step(gTime - items[i].Key - tween.elapsed);
				}
			}
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			UnityPlayer.LateTick += () =>
			{
				foreach (Tween tween in tweens.ToArray())
				{
					if (tween.active)
					{
						tween.Step(Time.deltaTime);
					}
				}
			};
			UnityPlayer.Resetting += () => KillAll();
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Tweener.Create(null, () => startValue, setter, endValue, duration, Lerp);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Create(null, getter, setter, endValue, duration, Lerp);
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.active && tween.target == targetOrId)
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		public static int KillAll(bool complete = false)
		{
			int count = tweens.Count;
			foreach (Tween tween in tweens.ToArray())
			{
				tween.Kill(complete);
			}
			return count;
		}

		internal static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return a + (b - a) * t;
		}

		internal static float Snap(float gValue, bool gSnapping)
		{
			return gSnapping ? MathF.Round(gValue) : gValue;
		}

		internal static float Evaluate(Ease gEase, float t)
		{
			switch (gEase)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
				case Ease.InOutSine: return (1 - MathF.Cos(t * MathF.PI)) / 2;
				case Ease.InExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
				case Ease.InOutExpo: return t <= 0 || t >= 1 ? t : t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, 10 - 20 * t)) / 2;
				default: return t;
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.tweens.Remove(t);
			s.items.Add(new KeyValuePair<float, Tween>(s.duration, t));
			s.duration += t.Length;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			return s.Append(DOTween.To((x) => { }, 0, 0, 0).OnComplete(callback));
		}

		public static T From<T>(this T t) where T : Tweener
		{
			t.MakeFrom();
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}

	public static class TweenExtensions
	{
		public static bool IsActive(this Tween t)
		{
			return t.active;
		}

		public static bool IsComplete(this Tween t)
		{
			return t.complete;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.active)
			{
				return;
			}
			if (complete && t.loops >= 0)
			{
				t.Step(float.PositiveInfinity);
			}
			t.Stop();
		}

		public static T Play<T>(this T t) where T : Tween
		{
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(target, () => target.localPosition.x, (x) => { Vector3 p = target.localPosition; p.x = DOTween.Snap(x, snapping); target.localPosition = p; }, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(target, () => target.position, (v) => target.position = new Vector3(DOTween.Snap(v.x, snapping), DOTween.Snap(v.y, snapping), DOTween.Snap(v.z, snapping)), endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(target, () => target.position.x, (x) => { Vector3 p = target.position; p.x = DOTween.Snap(x, snapping); target.position = p; }, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// This stub ignores mode and lerps the Euler angles component by component, so going
			// from 350 to 10 degrees turns 340 degrees backwards. DOTween's Fast mode takes the
			// shortest way round, and FastBeyond360 can turn past 360.
			return Tweener.Create(target, () => target.rotation.eulerAngles, (v) => target.rotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.Create(target, () => target.localScale, (v) => target.localScale = v, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(target, () => target.anchoredPosition, (v) => target.anchoredPosition = new Vector2(DOTween.Snap(v.x, snapping), DOTween.Snap(v.y, snapping)), endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweener.Create(target, () => target.anchoredPosition.x, (x) => target.anchoredPosition = new Vector2(DOTween.Snap(x, snapping), target.anchoredPosition.y), endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Tweener.Create(target, () => target.color.a, (a) => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.Lerp);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweener.Create(target, () => target.alpha, (a) => target.alpha = a, endValue, duration, DOTween.Lerp);
		}
	}

	public static class DOTweenModuleSprite
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Tweener.Create(target, () => target.color.a, (a) => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.Lerp);
		}
	}
}
