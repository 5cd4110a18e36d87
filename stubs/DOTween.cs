// Stand-in for the DOTween tweening plug-in: the tweens, sequences, eases and shortcut
// extension methods the game calls, run on the engine's frame loop (UnityEngine.Engine.Frame).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only these four eases, while DOTween's Ease enum has many more; any other ease
    /// a caller needs has to be added here and to Evaluate.
    /// </summary>
    public enum Ease { Linear, OutQuad, InCubic, OutBack }

    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>A timed animation. Starts when made; advanced once per frame by Time.deltaTime.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Sequence owner;          // set when driven by a sequence instead of the frame loop
        internal bool killed;
        internal bool completed;
        float waited;
        float elapsed;

        internal Tween()
        {
            DOTween.Add(this);
        }

        // Top-level advance: waits out the delay, then moves on by what is left of dt.
        internal void Advance(float dt)
        {
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
            }
            GoTo(elapsed + dt);
        }

        // Moves to a time position (after the delay); completes at or past the duration.
        internal void GoTo(float position)
        {
            if (killed || completed) return;
            elapsed = Math.Min(position, duration);
            bool atEnd = elapsed >= duration;
            float eased = atEnd ? 1f : DOTween.Evaluate(ease, elapsed / duration);
            if (!Apply(eased, atEnd))
            {
                Stop();             // target gone: dropped quietly, no OnComplete
                return;
            }
            if (killed || !atEnd) return;
            completed = true;
            if (onComplete != null) onComplete();
        }

        internal virtual void Stop()
        {
            killed = true;
        }

        // Applies the eased progress (0..1); false when the target no longer exists.
        internal abstract bool Apply(float eased, bool atEnd);
    }

    /// <summary>A tween of one value of one target.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> startup;   // reads the start value, returns the setter
        Action<float> setter;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        internal override bool Apply(float eased, bool atEnd)
        {
            if (target == null) return false;
            if (setter == null) setter = startup();
            setter(eased);
            return true;
        }
    }

    /// <summary>A group of tweens placed on one timeline.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float appendEnd;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void InsertAt(float start, Tween t)
        {
            DOTween.Remove(t);
            t.owner = this;
            children.Add(t);
            starts.Add(start);
            duration = Math.Max(duration, start + t.delay + t.duration);
        }

        internal void AppendAfterLast(Tween t)
        {
            // An appended tween starts where the last appended one ends, so a tween placed with
            // Insert that runs past that point does not push later appends back. DOTween instead
            // appends at the end of the whole sequence, inserted tweens included.
            float start = appendEnd;
            appendEnd = start + t.delay + t.duration;
            InsertAt(start, t);
        }

        internal override bool Apply(float eased, bool atEnd)
        {
            float position = eased * duration;
            for (int i = 0; i < children.Count && !killed; i++)
            {
                Tween child = children[i];
                float local = atEnd ? float.PositiveInfinity : position - starts[i] - child.delay;
                if (local < 0) continue;
                child.GoTo(local);
                // a child dropped (its target is gone) drops the whole sequence
                if (child.killed && !child.completed && !killed) return false;
            }
            return true;
        }

        internal override void Stop()
        {
            base.Stop();
            foreach (Tween child in children) child.Stop();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Engine.Frame += Update;
            Engine.Reset += KillAll;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween t)
        {
            running.Add(t);
        }

        internal static void Remove(Tween t)
        {
            running.Remove(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in running.ToArray())
            {
                if (t.owner == null) t.Advance(dt);
            }
            running.RemoveAll(t => t.killed || t.completed || t.owner != null);
        }

        static void KillAll()
        {
            foreach (Tween t in running) t.Stop();
            running.Clear();
        }

        internal static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InCubic: return x * x * x;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = x - 1;
                    return 1 + (s + 1) * u * u * u + s * u * u;
                default: return 1 - (1 - x) * (1 - x);   // OutQuad
            }
        }

        // Shared makers for the shortcut methods.
        internal static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set,
                                      float end, float duration, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return e => set(Lerp(from, end, e, snapping));
            });
        }

        internal static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set,
                                       Vector3 end, float duration, bool snapping)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get();
                return e => set(new Vector3(Lerp(from.x, end.x, e, snapping),
                                            Lerp(from.y, end.y, e, snapping),
                                            Lerp(from.z, end.z, e, snapping)));
            });
        }

        static float Lerp(float a, float b, float e, bool snapping)
        {
            float v = a + (b - a) * e;
            return snapping ? MathF.Round(v) : v;
        }
    }

    public static class TweenShortcuts
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.x,
                v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.y,
                v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.localPosition.y,
                v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        // Fast turns each axis the shortest way; FastBeyond360 goes from the current angles to the
        // given ones as written, so (0, 2000, 0) from zero turns 2000 degrees around y.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 to = mode == RotateMode.FastBeyond360 ? endValue
                    : new Vector3(from.x + DeltaAngle(from.x, endValue.x),
                                  from.y + DeltaAngle(from.y, endValue.y),
                                  from.z + DeltaAngle(from.z, endValue.z));
                return e => target.eulerAngles = new Vector3(from.x + (to.x - from.x) * e,
                                                             from.y + (to.y - from.y) * e,
                                                             from.z + (to.z - from.z) * e);
            });
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            return DOTween.Float(target, () => target.GetColor(property).a,
                v => { Color c = target.GetColor(property); c.a = v; target.SetColor(property, c); }, endValue, duration, false);
        }
    }

    public static class UITweenShortcuts
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.anchoredPosition.x,
                v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.anchoredPosition.y,
                v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, false);
        }
    }

    public static class TweenSettings
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && t != null) s.AppendAfterLast(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && t != null) s.InsertAt(atPosition, t);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }
    }

    public static class TweenControl
    {
        // Tweens play as soon as they are made, so there is nothing to resume.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        // Stops the tween; with complete it first jumps to the end and fires OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.GoTo(float.PositiveInfinity);
            t.Stop();
        }
    }
}
