// Stand-in for Behavior Designer's tasks: Task (OnAwake/OnStart/OnUpdate/OnEnd, Owner, gameObject, transform,
// GetComponent), Action, Conditional, the composites Sequence and Selector (ParentTask.Children) to build a tree in
// code, TaskStatus and the task attributes src uses. Holds only what src calls. A tick runs a task (OnStart when it
// begins, then OnUpdate) until it reports Success or Failure (then OnEnd); a composite runs its children in order
// within the same tick until one is Running, a Sequence stopping at the first Failure, a Selector at the first
// Success.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure = 1,
        Success = 2,
        Running = 3
    }

    public abstract class Task
    {
        bool running;

        public Behavior Owner { get; internal set; }
        protected GameObject gameObject => Owner != null ? Owner.gameObject : null;
        protected Transform transform => Owner != null ? Owner.transform : null;

        protected T GetComponent<T>() where T : Component => Owner.GetComponent<T>();

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }

        internal virtual TaskStatus Execute() => OnUpdate();

        internal static TaskStatus Run(Task task)
        {
            if (!task.running)
            {
                task.running = true;
                task.OnStart();
            }
            TaskStatus status = task.Execute();
            if (status != TaskStatus.Running)
            {
                task.running = false;
                task.OnEnd();
            }
            return status;
        }

        // Ends a stopped tree: running tasks get OnEnd, composites start over next time.
        internal virtual void Abort()
        {
            if (!running) return;
            running = false;
            OnEnd();
        }

        internal virtual void Collect(List<Task> all) => all.Add(this);

        // A copy of this tree; a shared variable held by several tasks stays one (copied) variable.
        internal virtual Task CloneTree(Dictionary<SharedVariable, SharedVariable> shared)
        {
            var c = (Task)MemberwiseClone();
            c.Owner = null;
            c.running = false;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = GetType(); t != typeof(Task); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if (f.GetValue(c) is SharedVariable v)
                    {
                        if (!shared.TryGetValue(v, out var nv)) shared[v] = nv = v.Clone();
                        f.SetValue(c, nv);
                    }
            return c;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    public abstract class ParentTask : Task
    {
        int current;

        public List<Task> Children { get; set; } = new List<Task>();

        internal abstract TaskStatus StopsOn { get; }

        internal override TaskStatus Execute()
        {
            while (current < Children.Count)
            {
                TaskStatus s = Run(Children[current]);
                if (s == TaskStatus.Running) return s;
                if (s == StopsOn)
                {
                    current = 0;
                    return s;
                }
                current++;
            }
            current = 0;
            return StopsOn == TaskStatus.Failure ? TaskStatus.Success : TaskStatus.Failure;
        }

        internal override void Abort()
        {
            if (current < Children.Count) Children[current].Abort();
            current = 0;
            base.Abort();
        }

        internal override void Collect(List<Task> all)
        {
            base.Collect(all);
            foreach (var child in Children) child.Collect(all);
        }

        internal override Task CloneTree(Dictionary<SharedVariable, SharedVariable> shared)
        {
            var c = (ParentTask)base.CloneTree(shared);
            c.current = 0;
            c.Children = Children.ConvertAll(child => child.CloneTree(shared));
            return c;
        }
    }

    public abstract class Composite : ParentTask
    {
    }

    public class Sequence : Composite
    {
        internal override TaskStatus StopsOn => TaskStatus.Failure;
    }

    public class Selector : Composite
    {
        internal override TaskStatus StopsOn => TaskStatus.Success;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityParticleSystem
{
    // src imports this namespace but uses no type of it.
    internal static class NamespaceAnchor
    {
    }
}
