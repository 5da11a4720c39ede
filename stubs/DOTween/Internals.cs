// Stand-in for DOTween's inner parts: the component that runs the tweens, the value tweener and its maths.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner current;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) => EngineLoop.Runner(ref current, "[DOTween]").tweens.Add(t);

        internal static int Kill(object target, bool complete)
        {
            if (current == null || target == null) return 0;
            int n = 0;
            foreach (Tween t in current.tweens.ToArray())
            {
                if (t.killed || t.nested || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.nested) continue;
                if (t.TargetGone) t.killed = true;
                else t.Advance(dt);
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }
    }
}

namespace DG.Tweening.Plugins
{
    // Moves one value from its start (read when the delay ends) to its end; x is the eased progress plus finished loops.
    internal sealed class ValueTween<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> endFromStart;
        T start, end;
        bool isFrom;

        internal ValueTween(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp,
            Func<T, T, T> endFromStart = null)
        {
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.endFromStart = endFromStart;
        }

        internal override void Startup()
        {
            if (isFrom) return;
            start = get();
            if (endFromStart != null) end = endFromStart(start, end);
        }

        internal override void Apply(float x) => set(lerp(start, end, x));

        internal override void MakeFrom()
        {
            T from = end;
            end = get();
            start = from;
            isFrom = true;
            set(start);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal static class Interp
    {
        internal static float Float(float a, float b, float x) => a + (b - a) * x;
        internal static int Int(int a, int b, float x) => (int)MathF.Round(a + (b - a) * x);
        internal static Vector2 V2(Vector2 a, Vector2 b, float x) => a + (b - a) * x;
        internal static Vector3 V3(Vector3 a, Vector3 b, float x) => a + (b - a) * x;

        internal static Color Colour(Color a, Color b, float x)
            => new Color(Float(a.r, b.r, x), Float(a.g, b.g, x), Float(a.b, b.b, x), Float(a.a, b.a, x));

        internal static Color2 Colour2(Color2 a, Color2 b, float x) => new Color2(Colour(a.ca, b.ca, x), Colour(a.cb, b.cb, x));

        internal static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
        internal static Vector3 Snap(Vector3 v, bool snapping) => new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));

        // The end angles moved to lie within half a turn of the start, for the shortest rotation.
        internal static Vector3 Nearest(Vector3 start, Vector3 end)
            => new Vector3(start.x + Wrap(end.x - start.x), start.y + Wrap(end.y - start.y), start.z + Wrap(end.z - start.z));

        static float Wrap(float a)
        {
            a %= 360f;
            return a > 180f ? a - 360f : a < -180f ? a + 360f : a;
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    internal static class PathMath
    {
        // The point at fraction x of the way along start -> points[0] -> ... (straight between points, even speed).
        internal static Vector3 PointAt(Vector3 start, Vector3[] points, float x)
        {
            if (points.Length == 0) return start;
            float total = 0f;
            Vector3 prev = start;
            foreach (Vector3 p in points) { total += Vector3.Distance(prev, p); prev = p; }
            // Straight segments are walked at even speed, so a CatmullRom path comes out here as a
            // polyline through the points, where DOTween draws a smooth curve through them.
            float left = Math.Clamp(x, 0f, 1f) * total;
            prev = start;
            foreach (Vector3 p in points)
            {
                float len = Vector3.Distance(prev, p);
                if (len > 0f && left <= len) return prev + (p - prev) * (left / len);
                left -= len;
                prev = p;
            }
            return points[points.Length - 1];
        }
    }
}
