// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
// Holds only what src calls. Persistent (inspector-set) listeners are added by the host as a scene or view
// would hold them (AddPersistentListener: target, method name and, as the inspector may set, one constant
// argument); Invoke calls them first, then the runtime ones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
        internal void Remove(Delegate d) { int i = m_Calls.LastIndexOf(d); if (i >= 0) m_Calls.RemoveAt(i); }
        public void RemoveAllListeners() => m_Calls.Clear();
        // A class, not a tuple, so that Instantiate maps its target into the copy (as Unity does).
        [Serializable]
        class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }

        readonly List<PersistentCall> m_Persistent = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string methodName) => AddPersistentListener(target, methodName, null);
        public void AddPersistentListener(Object target, string methodName, object argument) =>
            m_Persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument });
        public int GetPersistentEventCount() => m_Persistent.Count;
        public string GetPersistentMethodName(int index) => m_Persistent[index].method;

        // A persistent call with a constant argument takes it; else the event's arguments when its method has
        // them, else none.
        internal void InvokePersistent(object[] args, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var p in m_Persistent.ToArray())
            {
                if (p.target == null) continue;
                Type t = p.target.GetType();
                if (p.argument != null)
                {
                    t.GetMethod(p.method, flags, null, new[] { p.argument.GetType() }, null)?.Invoke(p.target, new[] { p.argument });
                    continue;
                }
                var m = t.GetMethod(p.method, flags, null, types, null);
                if (m != null) m.Invoke(p.target, args);
                else t.GetMethod(p.method, flags, null, Type.EmptyTypes, null)?.Invoke(p.target, null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke()
        {
            InvokePersistent(null, Type.EmptyTypes);
            foreach (UnityAction a in m_Calls.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 }, new[] { typeof(T0) });
            foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0);
        }
    }
}
