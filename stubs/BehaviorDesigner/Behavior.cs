// Stand-in for Behavior Designer's runtime side: Behavior (the MonoBehaviour that runs a task tree; src's
// BehaviorTree derives it), ExternalBehavior (a ScriptableObject holding a tree; src's ExternalBehaviorTree derives
// it), BehaviorSource (holds the root task) and SharedVariable/SharedVariable<T> (src's Shared* derive it). Holds only
// what src calls, plus BehaviorSource/GetBehaviorSource to build a tree in code. The tree starts at Start (and on
// EnableBehavior, or OnEnable once Start has run), is ticked every Update, stops (OnEnd of running tasks) when
// disabled, and on completion raises OnBehaviorEnd and restarts if RestartWhenComplete. An ExternalBehavior's
// tree is copied per Behavior (tasks cloned, shared variables copied keeping which tasks share one). Tree assets are
// editor assets and are not written: one loaded from Resources is blank.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        public delegate void BehaviorHandler(Behavior behavior);

        public event BehaviorHandler OnBehaviorEnd;

        BehaviorSource behaviorSource = new BehaviorSource();
        ExternalBehavior externalBehavior;
        Task root;
        bool running, startRan;

        public bool RestartWhenComplete { get; set; }

        public ExternalBehavior ExternalBehavior
        {
            get => externalBehavior;
            set
            {
                Stop();
                root = null;
                externalBehavior = value;
                if (startRan && isActiveAndEnabled) EnableBehavior();
            }
        }

        // The tree this Behavior runs when it has no ExternalBehavior.
        public BehaviorSource GetBehaviorSource() => behaviorSource;

        public void EnableBehavior()
        {
            if (running) return;
            if (root == null) Load();
            running = root != null;
        }

        // An Instantiate copy arrives with the original's run state and a half-shared tree: start it afresh.
        void Awake()
        {
            startRan = running = false;
            root = null;
            Task own = behaviorSource.RootTask;
            if (own != null && own.Owner != null) behaviorSource.RootTask = own.CloneTree(new Dictionary<SharedVariable, SharedVariable>());
        }

        public void Start()
        {
            startRan = true;
            EnableBehavior();
        }

        void OnEnable()
        {
            if (startRan) EnableBehavior();
        }

        void OnDisable() => Stop();

        void Update()
        {
            if (!running || root == null) return;
            if (Task.Run(root) == TaskStatus.Running) return;
            running = RestartWhenComplete;
            OnBehaviorEnd?.Invoke(this);
        }

        void Load()
        {
            Task source = externalBehavior != null ? externalBehavior.BehaviorSource.RootTask : behaviorSource.RootTask;
            if (source == null) return;
            bool copy = externalBehavior != null || (source.Owner != null && source.Owner != this);
            root = copy ? source.CloneTree(new Dictionary<SharedVariable, SharedVariable>()) : source;
            var all = new List<Task>();
            root.Collect(all);
            foreach (var t in all) t.Owner = this;
            foreach (var t in all) t.OnAwake();
        }

        void Stop()
        {
            if (running && root != null) root.Abort();
            running = false;
        }
    }

    public abstract class ExternalBehavior : ScriptableObject
    {
        public BehaviorSource BehaviorSource { get; set; } = new BehaviorSource();
    }

    public class BehaviorSource
    {
        public Task RootTask { get; set; }
    }

    public abstract class SharedVariable
    {
        public abstract void SetValue(object value);
        internal SharedVariable Clone() => (SharedVariable)MemberwiseClone();
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        protected T mValue;

        public T Value { get => mValue; set => mValue = value; }

        public override void SetValue(object value) => mValue = value is T t ? t : default;
    }
}

namespace BehaviorDesigner.Runtime.Tactical.Unity
{
    // src imports this namespace but uses no type of it.
    internal static class NamespaceAnchor
    {
    }
}
