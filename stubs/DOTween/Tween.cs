// Stand-in for DOTween (DG.Tweening): tweens, settings, callbacks and eases, advanced each frame by a "[DOTween]" runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using N4 = System.Numerics.Vector4;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal float duration, delay, waited, position;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled, started, killed;
        internal object target;
        internal TweenCallback onStart, onComplete, onStepComplete;

        internal Tween() { }

        internal virtual void Startup() { }
        internal virtual void Apply(float t) { }
        internal virtual void NextLoop() { }

        internal float Evaluate(float t) { return curve != null ? curve.Evaluate(t) : Eases.Evaluate(ease, t); }

        // Runs dt seconds of the tween: the delay first, then its loops; on the last loop's end it completes and dies.
        internal void Advance(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null) { Kill(); return; }
            if (!started)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
                started = true;
                Startup();
                onStart?.Invoke();
                if (killed) return;
            }
            position += dt;
            bool done = false;
            while (position >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= Math.Max(loops, 1)) { done = true; break; }
                position = duration > 0f ? position - duration : 0f;
                if (loopType == LoopType.Incremental) NextLoop();
                onStepComplete?.Invoke();
                if (killed || duration <= 0f) break;
            }
            if (killed) return;
            float t = done || duration <= 0f ? 1f : position / duration;
            if (loopType == LoopType.Yoyo && (done ? loopsDone - 1 : loopsDone) % 2 == 1) t = 1f - t;
            Apply(t);
            if (!done) return;
            Kill();
            onStepComplete?.Invoke();
            onComplete?.Invoke();
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Complete();
            killed = true;
            DOTween.tweens.Remove(this);
        }

        public void Complete()
        {
            if (!killed && loops >= 0) Advance(float.MaxValue);
        }

        public bool IsPlaying() { return !killed; }
    }

    // A tween of up to four numbers read and written through a getter and setter; punches and shakes follow a path of offsets.
    public class Tweener : Tween
    {
        internal Func<N4> getter;
        internal Action<N4> setter;
        internal N4 start, end, change;
        internal bool angles;
        internal Func<N4[]> makePath;
        N4[] path;

        internal Tweener() { }

        internal override void Startup()
        {
            start = getter();
            if (angles) end = start + new N4(Mathf.DeltaAngle(start.X, end.X), Mathf.DeltaAngle(start.Y, end.Y), Mathf.DeltaAngle(start.Z, end.Z), 0f);
            change = end - start;
            if (makePath != null) path = makePath();
        }

        internal override void Apply(float t)
        {
            if (path == null) { setter(start + change * Evaluate(t)); return; }
            float p = Mathf.Clamp01(t) * (path.Length - 1);
            int k = Math.Min((int)p, path.Length - 2);
            setter(start + N4.Lerp(path[k], path[k + 1], Evaluate(p - k)));
        }

        internal override void NextLoop() { start += change; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener Make(object target, Func<N4> getter, Action<N4> setter, N4 end, float duration)
        {
            return Add(new Tweener { target = target, getter = getter, setter = setter, end = end, duration = duration });
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, () => { var v = getter(); return new N4(v.x, v.y, 0f, 0f); }, v => setter(new Vector2(v.X, v.Y)), new N4(endValue.x, endValue.y, 0f, 0f), duration);
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToArray();
            foreach (var t in all) t.Kill(complete);
            return all.Length;
        }

        sealed class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToArray())
                {
                    try { t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); t.Kill(); }
                }
            }

            void OnDestroy() { if (runner == this) tweens.Clear(); }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Make(null, () => new N4(from, 0f, 0f, 0f), v => onVirtualUpdate(v.X), new N4(to, 0f, 0f, 0f), duration);
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onStepComplete = callback, unscaled = ignoreTimeScale });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        /// <summary>
        /// The curve is read here at the tween's plain 0..1 progress, while DOTween stretches that
        /// progress over the time of the curve's last key, so a curve whose last key is not at 1
        /// eases differently here.
        /// </summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int i = ease - Ease.InSine, family = i / 3;
            switch (i % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                // In-out eases here put the in curve into each half, so InOutBack overshoots with
                // the plain 1.70158 factor, while DOTween multiplies that factor by 1.525 for this
                // ease.
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        // The "in" curve of each family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce); "out" and "in-out" mirror it.
        static float In(int family, float t)
        {
            double x = t;
            switch (family)
            {
                case 0: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case 1: case 2: case 3: case 4: return (float)Math.Pow(x, family + 1);
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                case 6: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - x * x)));
                case 7: return t <= 0f || t >= 1f ? t : (float)(-Math.Pow(2, 10 * (x - 1)) * Math.Sin((x - 1.075) * 2 * Math.PI / 0.3));
                case 8: return (float)(x * x * (2.70158 * x - 1.70158));
                default: return 1f - OutBounce(1f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
