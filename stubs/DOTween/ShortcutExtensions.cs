// Stand-in for DOTween's shortcut methods on transforms, UI, renderers and materials (each tween targets the receiver).
using System;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener On<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> endFromStart = null)
            => new ValueTween<T>(get, set, end, duration, lerp, endFromStart) { target = target, hasTarget = true };

        static Color Alpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => On(target, () => target.localScale, v => target.localScale = v, endValue, duration, Interp.V3);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => On(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z),
                endValue, duration, Interp.Float);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => On(target, () => target.position, v => target.position = Interp.Snap(v, snapping), endValue, duration, Interp.V3);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => On(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Interp.V3);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
                return On(target, () => target.rotation, q => target.rotation = q, Quaternion.identity, duration,
                    (start, _, x) => start * Quaternion.Euler(endValue * x));
            return On(target, () => target.rotation.eulerAngles, e => target.rotation = Quaternion.Euler(e), endValue, duration,
                Interp.V3, mode == RotateMode.Fast ? Interp.Nearest : null);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => On(target, () => target.localEulerAngles, e => target.localEulerAngles = e, endValue, duration, Interp.V3, Interp.Nearest);

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored in this stub. The target
            // moves along straight lines from its position at start through the points, not on
            // DOTween's curved CatmullRom path.
            Vector3[] points = (Vector3[])path.Clone();
            return On(target, () => target.position, v => target.position = v, Vector3.zero, duration,
                (start, _, x) => PathMath.PointAt(start, points, x));
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType)
        {
            // As in DOPath, pathType is ignored here, and the path is straight segments in local
            // space.
            Vector3[] points = (Vector3[])path.Clone();
            return On(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration,
                (start, _, x) => PathMath.PointAt(start, points, x));
        }

        // Swings about the start rotation vibrato half-waves, dying away, and ends where it began.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10)
            => On(target, () => target.localEulerAngles, e => target.localEulerAngles = e, punch, duration,
                (start, p, x) => x >= 1f ? start : start + p * (MathF.Sin(x * vibrato * MathF.PI) * (1f - x)));

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
            => On(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration, Interp.Float);

        public static Tweener DOColor(this Material target, Color endValue, float duration)
            => On(target, () => target.color, c => target.color = c, endValue, duration, Interp.Colour);

        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
            => On(target, () => startValue, c => { target.startColor = c.ca; target.endColor = c.cb; }, endValue, duration, Interp.Colour2);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => On(target, () => target.color, c => target.color = c, endValue, duration, Interp.Colour);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => On(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration, Interp.Float);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => On(target, () => target.alpha, a => target.alpha = a, endValue, duration, Interp.Float);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => On(target, () => target.color.a, a => target.color = Alpha(target.color, a), endValue, duration, Interp.Float);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => On(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Interp.V2);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => On(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y),
                endValue, duration, Interp.Float);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => On(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Interp.Snap(y, snapping)), endValue, duration, Interp.Float);

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
            => On(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, Interp.V3);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => On(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Interp.V2);

        // Jumps vibrato times a second to an offset roughly opposite the last; ends back at the start.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato,
            float randomness, bool snapping, bool fadeOut)
        {
            int shake = -1;
            float angle = UnityEngine.Random.Range(0f, 360f);
            Vector2 offset = Vector2.zero;
            return On(target, () => target.anchoredPosition, v => target.anchoredPosition = Interp.Snap(v, snapping), Vector2.zero, duration,
                (start, _, x) =>
                {
                    if (x <= 0f || x >= 1f) return start;
                    int k = (int)(x * vibrato * duration);
                    if (k != shake)
                    {
                        shake = k;
                        angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                        offset = new Vector2(MathF.Cos(angle * Mathf.Deg2Rad), MathF.Sin(angle * Mathf.Deg2Rad)) * strength;
                    }
                    return start + offset * (fadeOut ? 1f - x : 1f);
                });
        }
    }
}
