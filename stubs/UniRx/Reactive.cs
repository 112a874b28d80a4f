// Stand-in for UniRx's reactive values: ReactiveProperty (+ IntReactiveProperty), ReactiveCollection,
// ReactiveDictionary, Unit and the event structs. Holds only what src calls. Real behaviour: a property
// pushes its current value to each new subscriber and every change after that; collections raise their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    [Serializable]
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct CollectionAddEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionAddEvent(int index, T value) { Index = index; Value = value; }
    }

    public struct DictionaryAddEvent<TKey, TValue>
    {
        public TKey Key { get; }
        public TValue Value { get; }
        public DictionaryAddEvent(TKey key, TValue value) { Key = key; Value = value; }
    }

    public struct DictionaryRemoveEvent<TKey, TValue>
    {
        public TKey Key { get; }
        public TValue Value { get; }
        public DictionaryRemoveEvent(TKey key, TValue value) { Key = key; Value = value; }
    }

    public struct DictionaryReplaceEvent<TKey, TValue>
    {
        public TKey Key { get; }
        public TValue OldValue { get; }
        public TValue NewValue { get; }
        public DictionaryReplaceEvent(TKey key, TValue oldValue, TValue newValue) { Key = key; OldValue = oldValue; NewValue = newValue; }
    }

    // Multicasts to its current observers; the building block of every reactive value here.
    internal sealed class Subject<T> : IObservable<T>
    {
        private List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool completed;

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (completed) { observer.OnCompleted(); return Disposable.Empty; }
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnCompleted()
        {
            if (completed) return;
            completed = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }
    }

    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        [NonSerialized] private Subject<T> subject;
        private T value;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                subject?.OnNext(value);
            }
        }

        /// <summary>
        /// Unlike UniRx, where a new subscriber after Dispose only gets OnCompleted, this stub
        /// first pushes the current value and then completes it. If Dispose ran before anyone
        /// subscribed, nothing marks the property disposed here, so later subscribers get values
        /// and changes as usual.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (subject == null) subject = new Subject<T>();
            observer.OnNext(value);
            return subject.Subscribe(observer);
        }

        public void Dispose()
        {
            subject?.OnCompleted();
        }

        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
        [NonSerialized] private Subject<CollectionAddEvent<T>> added;
        [NonSerialized] private Subject<int> countChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added?.OnNext(new CollectionAddEvent<T>(index, item));
            countChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            countChanged?.OnNext(Count);
        }

        protected override void ClearItems()
        {
            var before = Count;
            base.ClearItems();
            if (before > 0) countChanged?.OnNext(Count);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => added ?? (added = new Subject<CollectionAddEvent<T>>());

        public IObservable<int> ObserveCountChanged() => countChanged ?? (countChanged = new Subject<int>());

        public void Dispose()
        {
            added?.OnCompleted();
            countChanged?.OnCompleted();
        }
    }

    [Serializable]
    public class ReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, IDisposable
    {
        private readonly Dictionary<TKey, TValue> inner = new Dictionary<TKey, TValue>();
        [NonSerialized] private Subject<DictionaryAddEvent<TKey, TValue>> added;
        [NonSerialized] private Subject<DictionaryRemoveEvent<TKey, TValue>> removed;
        [NonSerialized] private Subject<DictionaryReplaceEvent<TKey, TValue>> replaced;

        public TValue this[TKey key]
        {
            get => inner[key];
            set
            {
                if (inner.TryGetValue(key, out var old))
                {
                    inner[key] = value;
                    replaced?.OnNext(new DictionaryReplaceEvent<TKey, TValue>(key, old, value));
                }
                else
                {
                    inner[key] = value;
                    added?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
                }
            }
        }

        public Dictionary<TKey, TValue>.ValueCollection Values => inner.Values;

        public void Add(TKey key, TValue value)
        {
            inner.Add(key, value);
            added?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
        }

        public bool Remove(TKey key)
        {
            if (!inner.TryGetValue(key, out var old)) return false;
            inner.Remove(key);
            removed?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, old));
            return true;
        }

        /// <summary>
        /// Clear raises no event here, while UniRx's ReactiveDictionary raises its reset and
        /// count-changed events. In both, ObserveRemove subscribers hear nothing for the cleared
        /// items.
        /// </summary>
        public void Clear() => inner.Clear();
        public bool ContainsKey(TKey key) => inner.ContainsKey(key);

        public IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd() => added ?? (added = new Subject<DictionaryAddEvent<TKey, TValue>>());
        public IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove() => removed ?? (removed = new Subject<DictionaryRemoveEvent<TKey, TValue>>());
        public IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace() => replaced ?? (replaced = new Subject<DictionaryReplaceEvent<TKey, TValue>>());

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => inner.GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => inner.GetEnumerator();

        public void Dispose()
        {
            added?.OnCompleted();
            removed?.OnCompleted();
            replaced?.OnCompleted();
        }
    }
}
