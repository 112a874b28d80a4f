// Stand-in for DOTween's core: Tween/Tweener/Sequence/TweenerCore, DOTween.To/Sequence, the settings
// (SetDelay/SetEase/SetLoops/SetUpdate/OnComplete/OnUpdate/SetLink/SetOptions) and controls
// (Play/PlayForward/Kill/Complete/WaitForCompletion). Holds only what src calls. Real behaviour: tweens
// run on the engine's player loop (UnityEngine.EngineLoop.Updating), starting on the frame after they are
// created, with Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)); the start value is read
// when the tween starts (after its delay). A tween whose target object was destroyed, or whose setter or
// callback throws, is killed and the error logged (DOTween's safe mode).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        object m_target;
        bool hasTarget;
        internal object target { get => m_target; set { m_target = value; hasTarget = true; } }
        internal float delay, duration, delayElapsed, elapsed;
        internal int loops = 1, createdFrame;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, active = true, started, isComplete;
        internal Sequence parent;
        internal TweenCallback onComplete, onUpdate;
        internal GameObject link;

        internal Tween() { TweenManager.Add(this); }

        internal float FullDuration => delay + duration * Math.Max(loops, 1);

        internal abstract void Startup();
        internal abstract void Evaluate(float position);

        // As DOTween's safe mode: a shortcut tween whose target is missing or destroyed is killed quietly.
        internal bool TargetGone => hasTarget && (m_target == null || m_target is UnityEngine.Object o && o == null)
            || link is not null && link == null;

        internal void Start()
        {
            if (started) return;
            started = true;
            Startup();
        }

        // One step of a top-level tween.
        internal void Advance(float dt)
        {
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                Start();
            }
            elapsed += dt;
            GotoTotal(elapsed);
        }

        // Goes to a time after the delay, counting loops.
        internal void GotoTotal(float total)
        {
            if (duration <= 0 || (loops >= 0 && total + 1e-5f >= duration * loops))
            {
                Apply(duration, Math.Max(loops, 1) - 1);
                onUpdate?.Invoke();
                isComplete = true;
                onComplete?.Invoke();
                if (parent == null) DoKill(false);
                return;
            }
            var index = (int)(total / duration);
            Apply(total - index * duration, index);
            onUpdate?.Invoke();
        }

        private void Apply(float position, int loopIndex)
        {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) position = duration - position;
            Evaluate(position);
        }

        // Goes to a time inside a sequence, delay included.
        internal void SeqGoto(float local)
        {
            if (!started && local < delay) return;
            Start();
            GotoTotal(Math.Max(0, local - delay));
        }

        internal void Rewind()
        {
            if (started) Evaluate(0);
            isComplete = false;
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete) TweenExtensions.Complete(this);
            if (!active) return;
            active = false;
            OnKilled();
        }

        internal virtual void OnKilled() { }
    }

    public abstract class Tweener : Tween
    {
        internal override void Evaluate(float position)
        {
            Set(duration <= 0 ? 1 : EaseManager.Evaluate(ease, position / duration));
        }

        internal abstract void Set(float t);
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        private float last = -1, lastTweenAt;

        internal Sequence() { }

        internal Sequence Insert(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                if (!tween.active) return this;
                tween.parent = this;
                lastTweenAt = at;
                duration = Math.Max(duration, at + tween.FullDuration);
            }
            items.Add((at, tween, callback));
            return this;
        }

        internal void AddInterval(float interval) => duration += interval;
        internal float LastTweenAt => lastTweenAt;

        internal override void Startup() { }

        internal override void Evaluate(float position)
        {
            if (position < last)
            {
                for (var i = items.Count - 1; i >= 0; i--) items[i].tween?.Rewind();
                last = -1;
            }
            for (var i = 0; i < items.Count && active; i++)
            {
                var (at, tween, callback) = items[i];
                if (callback != null)
                {
                    if (at > last && at <= position) callback();
                }
                else if (tween.active && !tween.TargetGone && (position >= at || tween.started))
                {
                    var local = Math.Clamp(position - at, 0, tween.FullDuration);
                    if (!(tween.isComplete && local >= tween.FullDuration)) tween.SeqGoto(local);
                }
            }
            last = position;
        }

        internal override void OnKilled()
        {
            foreach (var item in items) if (item.tween != null) item.tween.active = false;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float, float, NoOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new TweenerCore<Vector3, Vector3, NoOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static TweenerCore<string, string, StringOptions> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
        {
            TweenerCore<string, string, StringOptions> tween = null;
            tween = new TweenerCore<string, string, StringOptions>(getter, setter, endValue, duration,
                (a, b, t) => StringOptions.Blend(a ?? "", b ?? "", t, tween.plugOptions.richTextEnabled));
            return tween;
        }
    }

    // Runs every top-level tween once per engine frame.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static void Add(Tween tween)
        {
            EngineLoop.Updating -= Tick;
            EngineLoop.Updating += Tick;
            EngineLoop.Resetting -= Clear;
            EngineLoop.Resetting += Clear;
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
        }

        private static void Clear() => tweens.Clear();

        internal static void Kill(object target)
        {
            foreach (var t in tweens.FindAll(t => t.active && t.parent == null && t.target == target)) t.Kill();
        }

        private static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.isComplete || t.createdFrame == Time.frameCount) continue;
                if (t.TargetGone) { t.Kill(); continue; }
                try { t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    // What `yield return tween.WaitForCompletion()` waits on.
    internal sealed class WaitForTween : CustomYieldInstruction
    {
        private readonly Tween tween;
        public WaitForTween(Tween tween) { this.tween = tween; }
        public override bool keepWaiting => tween.active && !tween.isComplete;
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            if (!t.active || t.loops < 0 || t.isComplete) return;
            t.Start();
            t.elapsed = t.duration * t.loops;
            t.GotoTotal(t.elapsed);
        }

        // As DOTween, killing a tween that was never made (null) does nothing.
        public static void Kill(this Tween t, bool complete = false) => t?.DoKill(complete);

        // Tweens play as soon as they are made (DOTween's autoplay) and nothing here pauses them.
        public static T Play<T>(this T t) where T : Tween => t;
        public static void PlayForward(this Tween t) { }

        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        // As DOTween's default LinkBehaviour.KillOnDestroy: the tween is killed once the object is destroyed.
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.LastTweenAt, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Insert(s.duration, null, callback);

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Tweener SetOptions(this TweenerCore<string, string, StringOptions> t, bool richTextEnabled)
        {
            t.plugOptions.richTextEnabled = richTextEnabled;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // A tween of one value from its getter's value at start to an end value, written through the setter.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly T2 endValue;
        private readonly Func<T1, T2, float, T1> blend;
        private T1 startValue;
        internal TPlugOptions plugOptions;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> blend)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.blend = blend;
        }

        internal override void Startup() => startValue = getter();
        internal override void Set(float t) => setter(blend(startValue, endValue, t));
    }
}

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                default: return -t * (t - 2);
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal struct NoOptions
    {
    }

    public struct StringOptions
    {
        internal bool richTextEnabled;

        // The end text replaces the start text char by char; with rich text, tags count as no chars.
        internal static string Blend(string from, string to, float t, bool rich)
        {
            var toLength = Visible(to, rich);
            var n = (int)Math.Round(Math.Max(toLength, from.Length) * t);
            var head = Prefix(to, Math.Min(n, toLength), rich);
            return n < from.Length ? head + from.Substring(n) : head;
        }

        private static int Visible(string s, bool rich) => rich ? Prefix(s, int.MaxValue, true, count: true).Length : s.Length;

        private static string Prefix(string s, int chars, bool rich, bool count = false)
        {
            if (!rich) return s.Substring(0, Math.Min(chars, s.Length));
            var b = new System.Text.StringBuilder();
            var seen = 0;
            for (var i = 0; i < s.Length; i++)
            {
                var close = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (close > 0)
                {
                    if (!count) b.Append(s, i, close - i + 1);
                    i = close;
                    continue;
                }
                if (seen == chars) break;
                seen++;
                b.Append(s[i]);
            }
            return b.ToString();
        }
    }
}
