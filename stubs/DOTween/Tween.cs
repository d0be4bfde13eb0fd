// Stand-in for DOTween's core (DG.Tweening): tweens and sequences really move their values over
// their duration from the stand-in's frame loop (linear easing), then run their callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, InElastic, OutElastic, InOutElastic, Flash, INTERNAL_Custom }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public abstract class Tween
    {
        public object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool playing = true, started, killed, autoKill = true, independent, backwards, inSequence, completed;
        internal AnimationCurve curve;
        internal TweenCallback onComplete, onUpdate, onStart, onKill, onStepComplete;
        public float timeScale = 1;

        internal Tween() => DOTween.Add(this);

        // Puts the tween at a position of one loop (0..duration); "forward" tells which way it runs.
        internal abstract void Apply(float t);

        internal virtual void Begin() { }

        internal float Eased(float t)
        {
            if (duration <= 0) return 1;
            float x = Mathf.Clamp01(t / duration);
            return curve != null ? curve.Evaluate(x) : x;
        }

        // Moves the tween on by dt seconds; returns true once it has ended.
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (!playing || completed) return false;
            dt *= timeScale;
            if (!started)
            {
                if (delay > 0)
                {
                    delay -= dt;
                    if (delay > 0) return false;
                    dt = -delay;
                    delay = 0;
                }
                started = true;
                Begin();
                onStart?.Invoke();
            }
            elapsed += backwards ? -dt : dt;
            if (backwards && elapsed <= 0)
            {
                elapsed = 0;
                Apply(0);
                playing = false;
                onUpdate?.Invoke();
                return false;
            }
            while (!backwards && elapsed >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    elapsed = duration;
                    Apply(LoopPos(duration));
                    onUpdate?.Invoke();
                    completed = true;
                    onStepComplete?.Invoke();
                    onComplete?.Invoke();
                    if (autoKill && !inSequence) Kill();
                    return true;
                }
                elapsed -= duration;
                onStepComplete?.Invoke();
                if (duration <= 0) break;
            }
            Apply(LoopPos(elapsed));
            onUpdate?.Invoke();
            return false;
        }

        /// <summary>
        /// Only Yoyo changes the position; Incremental runs as Restart here, while DOTween adds
        /// each loop's change onto the previous end.
        /// </summary>
        float LoopPos(float t) => loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? duration - t : t;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !completed) Complete();
            killed = true;
            onKill?.Invoke();
        }

        public void Complete()
        {
            if (completed || killed) return;
            if (!started) { started = true; Begin(); }
            elapsed = duration;
            Apply(duration);
            completed = true;
            onComplete?.Invoke();
            if (autoKill && !inSequence) Kill();
        }

        public void Rewind(bool includeDelay = true)
        {
            if (started) Apply(0);
            elapsed = 0;
            loopsDone = 0;
            completed = false;
            playing = false;
        }

        /// <summary>
        /// includeDelay is ignored, and delay, already counted down to zero in Advance, is not
        /// reset, so a restarted tween plays without its delay; DOTween plays the delay again when
        /// includeDelay is true.
        /// </summary>
        public void Restart(bool includeDelay = true)
        {
            Rewind();
            started = false;
            playing = true;
            backwards = false;
        }

        public void PlayForward()
        {
            backwards = false;
            completed = false;
            playing = true;
        }

        public void PlayBackwards()
        {
            if (!started) { started = true; Begin(); elapsed = duration; }
            backwards = true;
            completed = false;
            playing = true;
        }

        public bool IsActive() => !killed;
        public bool IsPlaying() => playing && !completed && !killed;
        public bool IsComplete() => completed;
        /// <summary>
        /// includeLoops is ignored, so Duration and Elapsed give one loop's figures for a plain
        /// tween; DOTween adds in the loops when it is true.
        /// </summary>
        public float Duration(bool includeLoops = true) => duration;
        public float Elapsed(bool includeLoops = true) => elapsed;
        public void Goto(float to, bool andPlay = false)
        {
            if (!started) { started = true; Begin(); }
            elapsed = Mathf.Clamp(to, 0, duration);
            Apply(elapsed);
            playing = andPlay;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
        internal Action begin;
        internal Action<float> apply;
        internal override void Begin() => begin?.Invoke();
        internal override void Apply(float t) => apply?.Invoke(Eased(t));
        /// <summary>
        /// ChangeEndValue returns the tween unchanged here; DOTween sets the new end value.
        /// </summary>
        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false) => this;
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        float lastStart;
        readonly HashSet<int> fired = new HashSet<int>();

        internal Sequence() { }

        void Put(float at, Tween t)
        {
            DOTween.Remove(t);
            t.inSequence = true;
            items.Add((at, t, null));
            duration = Math.Max(duration, at + t.delay + t.duration * Math.Max(1, t.loops));
        }

        public Sequence Append(Tween t) { lastStart = duration; Put(duration, t); return this; }
        public Sequence Join(Tween t) { Put(lastStart, t); return this; }
        public Sequence Insert(float at, Tween t) { Put(at, t); return this; }
        public Sequence Prepend(Tween t)
        {
            float shift = t.delay + t.duration;
            for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + shift, items[i].tween, items[i].call);
            duration += shift;
            Put(0, t);
            return this;
        }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + interval, items[i].tween, items[i].call);
            duration += interval;
            return this;
        }
        public Sequence AppendCallback(TweenCallback cb) { items.Add((duration, null, cb)); return this; }
        public Sequence InsertCallback(float at, TweenCallback cb) { items.Add((at, null, cb)); duration = Math.Max(duration, at); return this; }
        public Sequence PrependCallback(TweenCallback cb) { items.Insert(0, (0, null, cb)); return this; }

        internal override void Apply(float t)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var (at, tw, cb) = items[i];
                if (t < at)
                {
                    if (tw != null && tw.started && t <= at) { tw.elapsed = 0; tw.Apply(0); }
                    continue;
                }
                if (cb != null)
                {
                    if (fired.Add(i)) cb();
                    continue;
                }
                if (!tw.started) { tw.started = true; tw.Begin(); tw.onStart?.Invoke(); }
                float local = Math.Min(t - at - tw.delay, tw.duration * Math.Max(1, tw.loops));
                if (local < 0) continue;
                float inLoop = tw.duration > 0 ? local % tw.duration : 0;
                int loop = tw.duration > 0 ? (int)(local / tw.duration) : 0;
                if (local >= tw.duration * Math.Max(1, tw.loops)) { inLoop = tw.duration; loop = Math.Max(1, tw.loops) - 1; }
                tw.Apply(tw.loopType == LoopType.Yoyo && loop % 2 == 1 ? tw.duration - inLoop : inLoop);
                tw.onUpdate?.Invoke();
                if (!tw.completed && local >= tw.duration * Math.Max(1, tw.loops))
                {
                    tw.completed = true;
                    tw.onComplete?.Invoke();
                }
            }
        }

        internal override void Begin() => fired.Clear();
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.BeforeUpdate += Update;
            Engine.OnReset += () => tweens.Clear();
        }

        internal static void Add(Tween t) => tweens.Add(t);
        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) { tweens.Remove(t); continue; }
                // A callback that throws is logged and its tween dropped, as DOTween's safe mode does.
                try { t.Advance(t.independent ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); t.killed = true; }
                if (t.killed) tweens.Remove(t);
            }
        }

        internal static IEnumerable<Tween> Of(object target) => tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// The arguments are ignored and a fresh settings object is returned, whose SetCapacity
        /// also does nothing; DOTween applies these settings.
        /// </summary>
        public static DOTweenSettings Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new DOTweenSettings();

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToList();
            foreach (var t in all) t.Kill(complete);
            tweens.Clear();
            return all.Count;
        }

        public static int Kill(object target, bool complete = false)
        {
            var list = Of(target).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }

        public static int PauseAll() { foreach (var t in tweens) t.playing = false; return tweens.Count; }
        public static int PlayAll() { foreach (var t in tweens) t.playing = true; return tweens.Count; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Make(duration, () => start = getter(), k => setter(start + (endValue - start) * k));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return Make(duration, () => start = getter(), k => setter((int)Math.Round(start + (endValue - start) * k)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return Make(duration, () => start = getter(), k => setter(Vector3.LerpUnclamped(start, endValue, k)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 start = default;
            return Make(duration, () => start = getter(), k => setter(Vector3.LerpUnclamped(start, endValue, k)));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = default;
            return Make(duration, () => start = getter(), k => setter(new Color(
                start.r + (endValue.r - start.r) * k, start.g + (endValue.g - start.g) * k, start.b + (endValue.b - start.b) * k, start.a + (endValue.a - start.a) * k)));
        }

        internal static Tweener Make(float duration, Action begin, Action<float> apply, object target = null) =>
            new Tweener { duration = duration, begin = begin, apply = apply, target = target };
    }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public class DOTweenSettings
    {
        public DOTweenSettings SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
    }
}
