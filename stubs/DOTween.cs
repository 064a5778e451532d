// Stand-in for DOTween (DG.Tweening): a small tween engine advanced by Engine.Step with scaled
// time. A tween reads its start value when it starts (after its delay); a sequence drives its
// own tweens on its timeline.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, OutQuad }
	public enum LoopType { Restart, Yoyo }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public abstract class Tween
	{
		internal float delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, autoKill = true, started, complete;
		internal TweenCallback onComplete;
		internal object target;

		internal abstract float Length();
		internal abstract void Begin();
		internal abstract void Apply(float position);

		public float Duration() => loops < 0 ? float.PositiveInfinity : Length() * loops;

		public void Kill(bool complete = false)
		{
			if (complete) {
				Goto(Duration());
				onComplete?.Invoke();
			}
			DOTween.tweens.Remove(this);
		}

		// Moves to a time past the delay; true once the last loop has ended.
		internal bool Goto(float t)
		{
			if (t < 0) return false;
			if (!started) {
				started = true;
				Begin();
			}
			float length = Length();
			bool done = loops >= 0 && t >= length * loops;
			int loop = length <= 0 ? 0 : done ? loops - 1 : (int)(t / length);
			float position = done ? length : t - loop * length;
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? length - position : position);
			return done;
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Func<bool, Action<float>> setup;
		Action<float> setter;

		internal override float Length() => duration;
		internal override void Begin() => setter = setup(relative);

		internal override void Apply(float position)
		{
			float p = duration <= 0 ? 1 : position / duration;
			setter(ease == Ease.Linear ? p : p * (2 - p));
		}
	}

	public class Sequence : Tween
	{
		List<(float at, Tween tween)> items = new List<(float, Tween)>();
		float lastAt;

		internal override float Length() => items.Select(i => i.at + i.tween.delay + i.tween.Duration()).DefaultIfEmpty(0).Max();
		internal override void Begin() { }

		internal override void Apply(float position)
		{
			foreach (var (at, tween) in items) {
				float t = position - at - tween.delay;
				if (t >= 0 || tween.started) tween.Goto(Math.Clamp(t, 0, tween.Duration()));
			}
		}

		public Sequence Append(Tween t) => Insert(Length(), t);

		public Sequence Join(Tween t) => Insert(lastAt, t);

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.tweens.Remove(t);
			items.Add((atPosition, t));
			lastAt = atPosition;
			return this;
		}
	}

	/// <summary>
	/// Init ignores its three arguments in this stub; DOTween uses them to set recycling, safe mode
	/// and logging.
	/// </summary>
	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		// Nothing to set up: the engine is ready as it is.
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

		internal static void Update(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray()) {
				if (t.complete || !tweens.Contains(t)) continue;
				t.elapsed += deltaTime;
				if (t.Goto(t.elapsed - t.delay)) {
					t.complete = true;
					if (t.autoKill) tweens.Remove(t);
					t.onComplete?.Invoke();
				}
			}
		}

		internal static Tweener Add(float duration, object target, Func<bool, Action<float>> setup)
		{
			Tweener t = new Tweener { duration = duration, target = target, setup = setup };
			tweens.Add(t);
			return t;
		}

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return Add(duration, null, relative => {
				float start = getter(), end = relative ? start + endValue : endValue;
				return p => setter(start + (end - start) * p);
			});
		}

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(duration, null, relative => {
				Vector3 start = getter(), end = relative ? start + endValue : endValue;
				return p => setter(start + (end - start) * p);
			});
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			tweens.Add(s);
			return s;
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// Here the delay runs on the stub's scaled time; DOTween's DelayedCall ignores the time
		/// scale unless told otherwise.
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			return DOTween.Add(delay, null, relative => p => { }).OnComplete(callback);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener On(Component target, Tweener t) { t.target = target; return t; }

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
			On(target, DOTween.To(() => target.position, x => target.position = x, endValue, duration));

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
			On(target, DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration));

		public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
			On(target, DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration));

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
			On(target, DOTween.To(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration));

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			On(target, DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration));

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
			On(target, DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration));

		public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
			On(target, DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration));

		public static int DOKill(this Component target, bool complete = false)
		{
			Tween[] found = DOTween.tweens.Where(t => t.target == (object)target).ToArray();
			foreach (Tween t in found) t.Kill(complete);
			return found.Length;
		}
	}
}
