// Stand-in for DOTween (DG.Tweening): tweens advance with StubRuntime.Frame's dt, interpolate with
// the named ease, repeat their loops (Yoyo ones back and forth) and call OnComplete after the last one;
// a tween whose target was destroyed is dropped silently. Includes DOVirtual.DelayedCall and the
// shortcuts the game uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's many eases exist here.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad, OutExpo }

    public enum RotateMode { Fast }

    /// <summary>
    /// DOTween's third type, Incremental, is absent.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action start;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, killed;
        internal int bornFrame;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        /// <summary>-1 repeats for ever; a Yoyo loop runs back from the end to the start.</summary>
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }

        /// <summary>Drops the tween without completing it.</summary>
        public void Kill() => killed = true;
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            ShortcutExtensions.Float(null, getter, setter, endValue, duration);

        /// <summary>Drops every tween without completing it.</summary>
        public static int KillAll(bool complete = false)
        {
            // complete is ignored, so KillAll(true) runs no tween to its end value or OnComplete
            // as DOTween would; the count includes tweens already killed but not yet removed by
            // Step.
            int n = tweens.Count;
            ResetAll();
            return n;
        }

        /// <summary>Drops every tween without completing it.</summary>
        public static void Clear(bool destroy = false) => ResetAll();

        internal static Tween Add(Tween t, UnityEngine.Object target)
        {
            t.target = target;
            t.hasTarget = !(target is null);
            t.bornFrame = StubRuntime.FrameNumber;
            tweens.Add(t);
            return t;
        }

        internal static void ResetAll()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
        }

        /// <summary>One frame: tweens made during this frame start on the next one.</summary>
        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.bornFrame >= StubRuntime.FrameNumber) continue;
                if (t.hasTarget && t.target == null) { t.killed = true; continue; }
                try
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.start?.Invoke();
                    }
                    bool finished = t.duration <= 0;
                    if (!finished)
                    {
                        t.elapsed += dt;
                        while (t.elapsed >= t.duration)
                        {
                            t.loopsDone++;
                            if (t.loops >= 0 && t.loopsDone >= Math.Max(1, t.loops)) { finished = true; break; }
                            t.elapsed -= t.duration;
                        }
                    }
                    bool yoyo = t.loopType == LoopType.Yoyo;
                    if (finished)
                    {
                        t.apply?.Invoke(yoyo && t.loops % 2 == 0 ? 0f : 1f);
                        t.killed = true;
                        t.onComplete?.Invoke();
                    }
                    else t.apply?.Invoke(Eased(t.ease, yoyo && t.loopsDone % 2 == 1 ? 1 - t.elapsed / t.duration : t.elapsed / t.duration));
                }
                catch (Exception e)
                {
                    t.killed = true;
                    StubRuntime.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        static float Eased(Ease ease, float k)
        {
            const float PI = (float)Math.PI;
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.OutSine: return (float)Math.Sin(k * PI / 2);
                case Ease.OutExpo: return k >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * k);
                default: return k * (2 - k); // OutQuad, DOTween's default
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored: the wait is measured in the dt passed to Step, while DOTween
        /// times the call in unscaled time when it is true.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(new Tween { duration = delay, onComplete = callback }, null);
    }

    public static class ShortcutExtensions
    {
        internal static Tween Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float from = 0;
            return DOTween.Add(new Tween
            {
                duration = duration,
                start = () => from = get(),
                apply = k => set(from + (end - from) * k),
            }, target);
        }

        static Tween Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = default, to = default;
            return DOTween.Add(new Tween
            {
                duration = duration,
                start = () => { from = get(); to = end(from); },
                apply = k => set(from + (to - from) * k),
            }, target);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Add(new Tween
            {
                duration = duration,
                start = () => from = target.color,
                apply = k => target.color = new Color(from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                    from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k),
            }, target);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.position, v => target.position = v, _ => endValue, duration);

        public static Tween DOMoveX(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration);

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, _ => new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Turns each angle the short way round (RotateMode.Fast).</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Vector(target, () => target.rotation.eulerAngles, v => target.rotation = Quaternion.Euler(v),
                from => from + new Vector3(Shortest(from.x, endValue.x), Shortest(from.y, endValue.y), Shortest(from.z, endValue.z)), duration);

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Float(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
    }
}
