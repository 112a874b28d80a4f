// Stand-in for UniRx's Observable factories and operators, Subscribe, AddTo and the Unity UI streams.
// Holds only what src calls. Timers and frame streams really run on the engine's player loop
// (UnityEngine.EngineLoop.Updating): Timer/Interval count Time.deltaTime (Time.unscaledDeltaTime with
// Scheduler.MainThreadIgnoreTimeScale), frame streams count loop steps; a stream starts counting on the
// frame after it was subscribed, as UniRx's coroutines do.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate
    }

    public interface IScheduler
    {
    }

    public static class Scheduler
    {
        internal sealed class MainThreadScheduler : IScheduler
        {
            public readonly bool IgnoreTimeScale;
            public MainThreadScheduler(bool ignoreTimeScale) { IgnoreTimeScale = ignoreTimeScale; }
        }

        internal static readonly IScheduler MainThread = new MainThreadScheduler(false);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new MainThreadScheduler(true);
    }

    public struct TimeInterval<T>
    {
        public T Value { get; }
        public TimeSpan Interval { get; }
        public TimeInterval(T value, TimeSpan interval) { Value = value; Interval = interval; }
    }

    internal sealed class Disposable : IDisposable
    {
        public static readonly IDisposable Empty = new Disposable(null);
        private Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }

        public void Dispose()
        {
            var d = dispose;
            dispose = null;
            d?.Invoke();
        }
    }

    // Holds an upstream subscription that may be disposed before it is known.
    internal sealed class Slot : IDisposable
    {
        private IDisposable inner;
        public bool IsDisposed { get; private set; }

        public void Set(IDisposable d)
        {
            if (IsDisposed) d?.Dispose();
            else inner = d;
        }

        public void Dispose()
        {
            IsDisposed = true;
            var d = inner;
            inner = null;
            d?.Dispose();
        }
    }

    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> next;
        private readonly Action<Exception> error;
        private readonly Action completed;
        private bool stopped;

        public Observer(Action<T> next, Action<Exception> error = null, Action completed = null)
        {
            this.next = next;
            this.error = error;
            this.completed = completed;
        }

        public void OnNext(T value)
        {
            if (!stopped) next(value);
        }

        public void OnError(Exception e)
        {
            if (stopped) return;
            stopped = true;
            if (error == null) throw e;
            error(e);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            completed?.Invoke();
        }
    }

    internal sealed class Stream<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;
        public Stream(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    // Runs steps once per engine frame (EngineLoop.Updating); a step returning false is dropped. A failing
    // step is logged and dropped, as UniRx's dispatcher does.
    internal static class Loop
    {
        private static List<Func<bool>> steps = new List<Func<bool>>();
        private static int generation;

        public static void Add(Func<bool> step)
        {
            EngineLoop.Updating -= Tick;
            EngineLoop.Updating += Tick;
            EngineLoop.Resetting -= Clear;
            EngineLoop.Resetting += Clear;
            steps.Add(step);
        }

        private static void Clear()
        {
            steps = new List<Func<bool>>();
            generation++;
        }

        private static void Tick()
        {
            var run = steps;
            var kept = new List<Func<bool>>();
            var gen = generation;
            steps = new List<Func<bool>>();
            foreach (var step in run)
            {
                bool keep;
                try { keep = step(); }
                catch (Exception e) { Debug.LogException(e); keep = false; }
                if (keep) kept.Add(step);
                if (gen != generation) return;
            }
            kept.AddRange(steps);
            steps = kept;
        }

        // A step that is skipped on the frame it was created in.
        public static void AddNextFrame(Func<bool> step)
        {
            var start = Time.frameCount;
            Add(() => Time.frameCount == start || step());
        }
    }

    public static class Observable
    {
        private static IObservable<long> Timed(double due, double period, IScheduler scheduler)
        {
            var unscaled = (scheduler as Scheduler.MainThreadScheduler)?.IgnoreTimeScale ?? false;
            return new Stream<long>(o =>
            {
                var slot = new Slot();
                double elapsed = 0, wait = due;
                long n = 0;
                Loop.AddNextFrame(() =>
                {
                    if (slot.IsDisposed) return false;
                    elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    if (elapsed + 1e-5 < wait) return true;
                    o.OnNext(n++);
                    if (period < 0) { o.OnCompleted(); return false; }
                    elapsed = 0;
                    wait = period;
                    return !slot.IsDisposed;
                });
                return slot;
            });
        }

        private static IObservable<long> Framed(int due, int period)
        {
            return new Stream<long>(o =>
            {
                var slot = new Slot();
                int frames = 0, wait = Math.Max(due, 1);
                long n = 0;
                Loop.AddNextFrame(() =>
                {
                    if (slot.IsDisposed) return false;
                    if (++frames < wait) return true;
                    o.OnNext(n++);
                    if (period < 0) { o.OnCompleted(); return false; }
                    frames = 0;
                    wait = Math.Max(period, 1);
                    return !slot.IsDisposed;
                });
                return slot;
            });
        }

        public static IObservable<long> Timer(TimeSpan dueTime) => Timed(dueTime.TotalSeconds, -1, Scheduler.MainThread);
        public static IObservable<long> Interval(TimeSpan period) => Timed(period.TotalSeconds, period.TotalSeconds, Scheduler.MainThread);
        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler) => Timed(period.TotalSeconds, period.TotalSeconds, scheduler);
        /// <summary>
        /// frameCountType is ignored here, so FixedUpdate also counts engine loop steps, whereas
        /// UniRx counts physics steps for FixedUpdate.
        /// </summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Framed(dueTimeFrameCount, -1);
        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Framed(intervalFrameCount, intervalFrameCount);
        public static IObservable<long> EveryUpdate() => Framed(1, 1);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            // An exception thrown by predicate goes up to the source's caller here, whereas
            // UniRx's Where catches it and sends it to OnError.
            return new Stream<T>(o => source.Subscribe(new Observer<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return new Stream<T>(o =>
            {
                if (count <= 0) { o.OnCompleted(); return Disposable.Empty; }
                var slot = new Slot();
                var left = count;
                slot.Set(source.Subscribe(new Observer<T>(v =>
                {
                    if (slot.IsDisposed) return;
                    o.OnNext(v);
                    if (--left > 0) return;
                    slot.Dispose();
                    o.OnCompleted();
                }, o.OnError, o.OnCompleted)));
                return slot;
            });
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return new Stream<T>(source.Subscribe);
        }

        public static IObservable<TimeInterval<T>> TimeInterval<T>(this IObservable<T> source)
        {
            return new Stream<TimeInterval<T>>(o =>
            {
                var last = Time.time;
                return source.Subscribe(new Observer<T>(v =>
                {
                    var now = Time.time;
                    var span = TimeSpan.FromSeconds(now - last);
                    last = now;
                    o.OnNext(new TimeInterval<T>(v, span));
                }, o.OnError, o.OnCompleted));
            });
        }

        // Collects the values of a frame and sends them as one list at the end of that frame's loop step.
        public static IObservable<IList<T>> BatchFrame<T>(this IObservable<T> source)
        {
            return new Stream<IList<T>>(o =>
            {
                var slot = new Slot();
                List<T> batch = null;
                slot.Set(source.Subscribe(new Observer<T>(v =>
                {
                    if (batch != null) { batch.Add(v); return; }
                    batch = new List<T> { v };
                    Loop.Add(() =>
                    {
                        var list = batch;
                        batch = null;
                        if (!slot.IsDisposed) o.OnNext(list);
                        return false;
                    });
                }, o.OnError, o.OnCompleted)));
                return slot;
            });
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext));
        }
    }

    public static class ObserveExtensions
    {
        // Polls the value each frame and sends it when it changes (the first value at once); ends when a
        // Unity object source is destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class
        {
            return new Stream<TProperty>(o =>
            {
                var slot = new Slot();
                var last = propertySelector(source);
                o.OnNext(last);
                Loop.AddNextFrame(() =>
                {
                    if (slot.IsDisposed) return false;
                    if (source is UnityEngine.Object u && u == null) { o.OnCompleted(); return false; }
                    var now = propertySelector(source);
                    if (EqualityComparer<TProperty>.Default.Equals(last, now)) return true;
                    last = now;
                    o.OnNext(now);
                    return !slot.IsDisposed;
                });
                return slot;
            });
        }
    }

    /// <summary>
    /// Unlike UniRx's, this class is not IDisposable and has no Dispose, so an item added after
    /// Clear is only disposed by the next Clear; Clear disposes every item and empties the list, as
    /// in UniRx.
    /// </summary>
    public sealed class CompositeDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();

        public void Add(IDisposable item) { items.Add(item); }

        public void Clear()
        {
            foreach (var item in items) item.Dispose();
            items.Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            return AddTo(disposable, gameObjectComponent.gameObject);
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<Triggers.ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
                // An object that was never active gets no OnDestroy; watch it each frame, as UniRx does.
                if (!gameObject.activeInHierarchy) Loop.Add(() => trigger.Watch(gameObject));
            }
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new Stream<Unit>(o =>
            {
                // In this stub and the two streams below, disposing only mutes the listener, which
                // stays on the UI event; UniRx removes the listener when the subscription is
                // disposed.
                var live = true;
                button.onClick.AddListener(() => { if (live) o.OnNext(Unit.Default); });
                return new Disposable(() => live = false);
            });
        }

        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return new Stream<bool>(o =>
            {
                var live = true;
                o.OnNext(toggle.isOn);
                toggle.onValueChanged.AddListener(v => { if (live) o.OnNext(v); });
                return new Disposable(() => live = false);
            });
        }

        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return new Stream<string>(o =>
            {
                var live = true;
                o.OnNext(inputField.text);
                inputField.onValueChanged.AddListener(v => { if (live) o.OnNext(v); });
                return new Disposable(() => live = false);
            });
        }
    }
}
