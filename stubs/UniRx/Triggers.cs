// Stand-in for UniRx.Triggers: the hidden components behind AddTo (disposes when the GameObject is
// destroyed), OnPointerClickAsObservable and FixedUpdateAsObservable. Holds only what src calls; the
// engine stand-in calls OnDestroy/FixedUpdate/OnPointerClick on these components as on any other.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Diagnostics
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();
        private bool destroyed;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (destroyed) disposable.Dispose();
            else disposables.Add(disposable);
        }

        /// <summary>
        /// UniRx's trigger has no such member. Given an owner that compares equal to null, it runs
        /// the destroy disposal at once. Otherwise it returns true only while the trigger is not
        /// destroyed and the owner exists but is inactive in the hierarchy.
        /// </summary>
        internal bool Watch(GameObject owner)
        {
            if (owner == null) OnDestroy();
            return !destroyed && owner != null && !owner.activeInHierarchy;
        }

        private void OnDestroy()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (var d in disposables.ToArray()) d.Dispose();
            disposables.Clear();
        }
    }

    public class ObservablePointerClickTrigger : MonoBehaviour, IPointerClickHandler
    {
        internal readonly Subject<PointerEventData> Clicked = new Subject<PointerEventData>();
        public void OnPointerClick(PointerEventData eventData) => Clicked.OnNext(eventData);
        private void OnDestroy() => Clicked.OnCompleted();
    }

    public class ObservableFixedUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> Ticked = new Subject<Unit>();
        private void FixedUpdate() => Ticked.OnNext(Unit.Default);
        private void OnDestroy() => Ticked.OnCompleted();
    }

    public static class ObservableTriggerExtensions
    {
        private static T Get<T>(GameObject go) where T : Component
        {
            var t = go.GetComponent<T>();
            return t != null ? t : go.AddComponent<T>();
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component)
        {
            if (component == null) return new Stream<PointerEventData>(o => { o.OnCompleted(); return Disposable.Empty; });
            return Get<ObservablePointerClickTrigger>(component.gameObject).Clicked;
        }

        public static IObservable<Unit> FixedUpdateAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return new Stream<Unit>(o => { o.OnCompleted(); return Disposable.Empty; });
            return Get<ObservableFixedUpdateTrigger>(gameObject).Ticked;
        }
    }
}
