// Stand-in for DOTween (DG.Tweening): tweens of a transform's position or scale and of a
// RectTransform's anchored position, run by the engine stand-in each frame on scaled time.
// Every ease is played as linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InBack, OutBack, InOutBack }

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal bool relative, from, started, done;
        internal Ease ease = Ease.OutSine;
        internal TweenCallback onComplete;

        // Called once the delay is over: takes the start value.
        internal virtual void Begin() { }
        internal virtual void Apply(float t) { }
    }

    // Tweens a Vector3 read by get and written by set.
    public class Tweener : Tween
    {
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 value, start, end;

        internal override void Begin()
        {
            var now = get();
            var given = relative ? now + value : value;
            if (from) { start = given; end = now; }
            else { start = now; end = given; }
        }

        internal override void Apply(float t) => set(Vector3.LerpUnclamped(start, end, t));
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Does nothing in this stub and returns nothing, while DOTween's Init sets up its settings
        /// and returns an object for further setup.
        /// </summary>
        public static void Init() { }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null) { t.done = true; continue; }
                t.elapsed += dt;
                if (t.elapsed < t.delay) continue;
                if (!t.started) { t.started = true; t.Begin(); }
                float p = t.duration <= 0f ? 1f : Mathf.Clamp01((t.elapsed - t.delay) / t.duration);
                t.Apply(p);
                if (p >= 1f) Finish(t);
            }
            tweens.RemoveAll(t => t.done);
        }

        internal static void Finish(Tween t)
        {
            t.done = true;
            if (t.onComplete == null) return;
            try { t.onComplete(); }
            catch (Exception e) { Host.Log.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        }

        internal static Tweener Add(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 value, float duration)
        {
            var t = new Tweener { target = target, get = get, set = set, value = value, duration = duration };
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => DOTween.Add(target, () => new Vector3(target.position.x, 0f, 0f),
                v => target.position = new Vector3(v.x, target.position.y, target.position.z), new Vector3(endValue, 0f, 0f), duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => DOTween.Add(target, () => new Vector3(0f, target.position.y, 0f),
                v => target.position = new Vector3(target.position.x, v.y, target.position.z), new Vector3(0f, endValue, 0f), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => DOTween.Add(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        // Ends the target's tweens at once, at their end values, firing OnComplete.
        public static int DOComplete(this Component target)
        {
            var mine = DOTween.tweens.Where(t => t.target == target && !t.done).ToList();
            foreach (var t in mine)
            {
                if (!t.started) { t.started = true; t.Begin(); }
                t.Apply(1f);
                DOTween.Finish(t);
            }
            DOTween.tweens.RemoveAll(t => t.done);
            return mine.Count;
        }

        public static bool IsTweening(this Component target) => DOTween.tweens.Any(t => t.target == target && !t.done);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Only marks the tween here, so the target keeps its value until the delay is over and
        /// Begin runs in a later Update, which then jumps it to the from value; DOTween's From
        /// sends the target to the from value at once.
        /// </summary>
        public static T From<T>(this T t) where T : Tweener { t.from = true; return t; }
    }
}
