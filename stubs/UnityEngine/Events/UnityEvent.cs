// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
// Holds only what src calls. Persistent (inspector-set) listeners are added by the host as a scene or view
// would hold them (AddPersistentListener: target and method name); Invoke calls them first, then the runtime ones.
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
        readonly List<KeyValuePair<Object, string>> m_Persistent = new List<KeyValuePair<Object, string>>();

        public void AddPersistentListener(Object target, string methodName) =>
            m_Persistent.Add(new KeyValuePair<Object, string>(target, methodName));
        public int GetPersistentEventCount() => m_Persistent.Count;
        public string GetPersistentMethodName(int index) => m_Persistent[index].Value;

        // A persistent call takes the event's arguments when its method has them, else none.
        internal void InvokePersistent(object[] args, Type[] types)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var p in m_Persistent.ToArray())
            {
                if (p.Key == null) continue;
                var m = p.Key.GetType().GetMethod(p.Value, flags, null, types, null);
                if (m != null) m.Invoke(p.Key, args);
                else p.Key.GetType().GetMethod(p.Value, flags, null, Type.EmptyTypes, null)?.Invoke(p.Key, null);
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
