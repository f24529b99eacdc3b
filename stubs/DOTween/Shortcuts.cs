// Stand-in for DOTween's shortcut extensions (DOMove, DORotate, DOScale, DOFade, DOColor...) on Transform, UI, Material and AudioSource.
using System;
using UnityEngine;
using UnityEngine.UI;
using N4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static N4 V(Vector3 v) { return new N4(v.x, v.y, v.z, 0f); }
        static Vector3 V3(N4 v) { return new Vector3(v.X, v.Y, v.Z); }
        static N4 F(float f) { return new N4(f, 0f, 0f, 0f); }
        static N4 C(Color c) { return new N4(c.r, c.g, c.b, c.a); }

        static Tweener Axis(Transform t, bool local, int axis, float end, float duration, bool snapping = false)
        {
            return DOTween.Make(t, () => { var p = local ? t.localPosition : t.position; return F(axis == 0 ? p.x : axis == 1 ? p.y : p.z); }, v =>
            {
                var p = local ? t.localPosition : t.position;
                float x = snapping ? Mathf.Round(v.X) : v.X;
                if (axis == 0) p.x = x; else if (axis == 1) p.y = x; else p.z = x;
                if (local) t.localPosition = p; else t.position = p;
            }, F(end), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) { return DOTween.Make(target, () => V(target.position), v => target.position = V3(v), V(endValue), duration); }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Axis(target, false, 0, endValue, duration, snapping); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) { return Axis(target, true, 1, endValue, duration); }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) { return Axis(target, true, 2, endValue, duration); }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { return DOTween.Make(target, () => V(target.localScale), v => target.localScale = V3(v), V(endValue), duration); }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        // Fast takes the shortest way to the end angles; FastBeyond360 turns through every degree between them.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(target, () => V(target.eulerAngles), v => target.eulerAngles = V3(v), V(endValue), duration);
            t.angles = mode == RotateMode.Fast;
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.Make(target, () => V(target.localEulerAngles), v => target.localEulerAngles = V3(v), V(endValue), duration);
            t.angles = mode == RotateMode.Fast;
            return t;
        }

        // Scale swings about its start, vibrato times a second, each swing smaller, the backswing scaled by elasticity.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = DOTween.Make(target, () => V(target.localScale), v => target.localScale = V3(v), N4.Zero, duration);
            t.makePath = () =>
            {
                // Each swing here gets an equal share of the duration, while DOTween's own punch
                // gives each later swing a longer share in proportion to its place in the count,
                // so the motion there slows towards its end.
                int n = Math.Max(2, (int)(vibrato * duration));
                var path = new N4[n + 1];
                for (int i = 1; i < n; i++) path[i] = V(punch) * ((n - i + 1) / (float)n) * (i % 2 == 1 ? 1f : -Mathf.Clamp01(elasticity));
                return path;
            };
            return t;
        }

        // Position jumps between random offsets fading to nothing, each direction at most randomness degrees off the reverse of the last.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
        {
            var t = DOTween.Make(target, () => V(target.localPosition), v => target.localPosition = V3(v), N4.Zero, duration);
            t.makePath = () =>
            {
                // As with the punch, each jump here takes an equal time, while DOTween's shake
                // with its default fade-out gives each later jump a longer share of the duration.
                int n = Math.Max(2, (int)(vibrato * duration));
                var path = new N4[n + 1];
                var dir = Quaternion.Euler(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), 0f) * Vector3.forward;
                for (int i = 1; i < n; i++)
                {
                    path[i] = V(dir) * (strength * (n - i + 1) / n);
                    dir = Quaternion.Euler(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Random.Range(-randomness, randomness), 0f) * -dir;
                }
                return path;
            };
            return t;
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) { return DOTween.Make(target, () => C(target.color), v => target.color = new Color(v.X, v.Y, v.Z, v.W), C(endValue), duration); }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(target, () => F(target.color.a), v => { var c = target.color; c.a = v.X; target.color = c; }, F(endValue), duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) { return DOTween.Make(target, () => F(target.alpha), v => target.alpha = v.X, F(endValue), duration); }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) { return DOTween.Make(target, () => F(target.volume), v => target.volume = v.X, F(Mathf.Clamp01(endValue)), duration); }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) { return DOTween.Make(target, () => F(target.fillAmount), v => target.fillAmount = v.X, F(Mathf.Clamp01(endValue)), duration); }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return DOTween.Make(target, () => F(target.GetFloat(property)), v => target.SetFloat(property, v.X), F(endValue), duration);
        }
    }
}
