// Stand-in for DOTween (DG.Tweening): tweens, sequences and their settings, run on the frame loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutExpo, OutBack, InBack, InOutBack, InOutCirc }
    public enum LoopType { Restart, Incremental }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public delegate void TweenCallback();

    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal bool hasTarget, started, killed, nested;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal AnimationCurve curve;
        internal float curveLength = 1f;
        internal TweenCallback onComplete;

        internal Tween() { TweenRunner.Add(this); }

        internal bool TargetGone => hasTarget && target == null;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops > 0 && Goto(float.MaxValue)) Finish();
            killed = true;
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (Goto(elapsed) && !killed) Finish();
        }

        internal void Finish()
        {
            killed = true;
            Call(onComplete);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Places the tween at time t (its delay included); true once every loop has run.
        internal virtual bool Goto(float t)
        {
            if (t < delay) return false;
            if (!started) { started = true; Startup(); }
            float local = t - delay;
            int steps = loopType == LoopType.Incremental ? 1 : 0;
            if (loops > 0 && local >= duration * loops) { Apply(Eased(1f) + steps * (loops - 1)); return true; }
            if (duration <= 0f) { Apply(Eased(1f)); return false; }
            int loop = (int)(local / duration);
            Apply(Eased(local / duration - loop) + steps * loop);
            return false;
        }

        // Named eases run linear; an AnimationCurve is evaluated over its own time span.
        float Eased(float p) => curve != null ? curve.Evaluate(p * curveLength) : p;

        internal virtual void Startup() { }
        internal virtual void Apply(float x) { }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }

        public Tweener From()
        {
            if (!TargetGone) MakeFrom();
            return this;
        }

        internal abstract void MakeFrom();
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();

        internal Sequence() { }

        public Sequence Append(Tween t)
        {
            t.nested = true;
            Add(new Item { at = duration, tween = t });
            duration += t.delay + t.duration * Math.Max(t.loops, 1);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > item.at) i--;
            items.Insert(i, item);
        }

        /// <summary>
        /// Items are played once from start to end, and any loops, ease or curve set on a Sequence
        /// are ignored in this stub; DOTween loops and eases sequences as well.
        /// </summary>
        internal override bool Goto(float t)
        {
            if (t < delay) return false;
            started = true;
            float local = t - delay;
            for (int i = 0; i < items.Count && items[i].at <= local && !killed; i++)
            {
                Item it = items[i];
                if (it.callback != null)
                {
                    TweenCallback cb = it.callback;
                    it.callback = null;
                    Call(cb);
                }
                else if (it.tween != null && !it.tween.killed)
                {
                    if (it.tween.TargetGone) it.tween.killed = true;
                    else if (it.tween.Goto(local - it.at)) it.tween.Finish();
                }
            }
            return local >= duration;
        }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
            => new ValueTween<float>(getter, setter, endValue, duration, Interp.Float);

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
            => new ValueTween<int>(getter, setter, endValue, duration, Interp.Int);

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false) => TweenRunner.Kill(targetOrId, complete);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The named ease is dropped and any curve cleared, so the tween runs linear in this stub.
        /// DOTween applies the named ease, and its default without SetEase is OutQuad rather than
        /// linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.curve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            Keyframe[] keys = animCurve?.keys;
            t.curveLength = keys != null && keys.Length > 0 ? keys[keys.Length - 1].time : 1f;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
