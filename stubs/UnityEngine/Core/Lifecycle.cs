// The engine stand-in's own lifecycle machinery (no Unity type): component registration, Awake/OnEnable/Start/
// Update/OnDisable/OnDestroy found by name on the runtime type (private too, most-derived declaration only),
// activation over the hierarchy, deferred Destroy, and Instantiate (hierarchy clone with reference remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, FixedUpdate = 5, OnDisable = 6, OnDestroy = 7;
        static readonly string[] names = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "FixedUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(All))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        static MethodInfo[] Callbacks(Type t)
        {
            if (!cache.TryGetValue(t, out var arr))
            {
                arr = new MethodInfo[names.Length];
                for (int i = 0; i < names.Length; i++) arr[i] = FindMethod(t, names[i]);
                cache[t] = arr;
            }
            return arr;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static object Call(MonoBehaviour mb, int which)
        {
            var m = Callbacks(mb.GetType())[which];
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static bool Has(MonoBehaviour mb, int which) => Callbacks(mb.GetType())[which] != null;

        // ---- components and activation ----

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (type == null || go == null) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type != go.m_Transform.GetType()) SwapTransform(go, type);
                return go.m_Transform;
            }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type.FullName);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null) AddComponent(go, req, runLifecycle);
            var c = (Component)New(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            InitSerializedFields(c);
            if (c is MonoBehaviour mb && go.Live)
            {
                behaviours.Add(mb);
                if (runLifecycle && go.activeInHierarchy) Activate(mb);
            }
            return c;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static void SwapTransform(GameObject go, Type type)
        {
            var old = go.m_Transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.CopyFrom(old);
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (var ch in old.m_Children) { ch.m_Parent = t; t.m_Children.Add(ch); }
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
        }

        // Serialized List/array fields (of elements Unity serializes) of a new component are non-null (and AnimationCurve, UnityEvents), as Unity's serializer leaves them.
        static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray && ft.GetArrayRank() == 1 && SerializedElement(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && SerializedElement(ft.GetGenericArguments()[0]) || ft == typeof(AnimationCurve)
                             || typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        // Unity serializes list/array elements of plain, enum, string, engine and [Serializable] types only.
        static bool SerializedElement(Type e) =>
            e.IsPrimitive || e.IsEnum || e == typeof(string) || typeof(Object).IsAssignableFrom(e) ||
            e.Assembly == typeof(Object).Assembly && e.IsValueType || e.IsSerializable && !e.IsGenericType && !e.IsAbstract && !e.IsArray;

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, Awake);
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, OnEnable);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, OnDisable);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_GameObject.Live || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Activate(mb);
            else Disable(mb);
        }

        static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var ch in go.m_Transform.m_Children) Subtree(ch.m_GameObject, list);
        }

        static void ChildrenFirst(GameObject go, List<GameObject> list)
        {
            foreach (var ch in go.m_Transform.m_Children) ChildrenFirst(ch.m_GameObject, list);
            list.Add(go);
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject root)
        {
            var list = new List<GameObject>();
            Subtree(root, list);
            return list.ConvertAll(g => (g, g.activeInHierarchy));
        }

        internal static void ApplyActiveStates(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                if (!go.Live || was == go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    if (was) { Disable(mb); Coroutines.StopAll(mb); }
                    else if (go.activeInHierarchy) Activate(mb);
                }
            }
        }

        // ---- frame phases ----

        internal static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                if (Call(mb, Start) is IEnumerator e) mb.StartCoroutine(e);
            }
        }

        internal static void RunPhase(int which)
        {
            // Behaviours run in the order they were added to the list; a [DefaultExecutionOrder]
            // attribute is never read here, while Unity orders its callbacks by it.
            foreach (var mb in behaviours.ToArray())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled && Has(mb, which)) Call(mb, which);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        internal static void RunDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                var (obj, due) = destroyQueue[i];
                if (due > Time.time) continue;
                destroyQueue.RemoveAt(i--);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb) { Disable(mb); Coroutines.StopAll(mb); }
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = false; Call(mb, OnDestroy); }
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    objects.Remove(g);
                }
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                    if (mb.m_Awoken) { mb.m_Awoken = false; Call(mb, OnDestroy); }
                }
                c.m_GameObject?.m_Components.Remove(c);
                Forget(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                Coroutines.CancelInvokes(mb);
            }
        }

        internal static List<Object> FindAll(Type type)
        {
            var list = new List<Object>();
            foreach (var go in objects)
            {
                if (!go.Live || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        internal static void ResetState()
        {
            foreach (var go in objects.ToArray()) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.m_Transform.SetParent(parent, worldPositionStays);
            if (pos.HasValue) clone.m_Transform.position = pos.Value;
            if (rot.HasValue) clone.m_Transform.rotation = rot.Value;
            foreach (var kv in map)
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)kv.Value, map);
            StartTree(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.m_Transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_Transform.CopyFrom(src.m_Transform);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)New(c.GetType());
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                if (nc is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var ch in src.m_Transform.m_Children)
            {
                var cc = CloneTree(ch.m_GameObject, map);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // Awake/OnEnable for every active object of a new tree, children before their parent: Unity leaves the order
        // between objects open, and screens reach into their child slots from their own Awake (TeamSystem.OnAwake).
        internal static void StartTree(GameObject root)
        {
            var all = new List<GameObject>();
            ChildrenFirst(root, all);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && g.Live && g.activeInHierarchy) Activate(mb);
        }

        // Game types copy their serialized fields (as Unity); stand-in types copy all their state but delegates.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) => CopyObject(from, to, map, 0);

        static void CopyObject(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == stubs;
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsStatic || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType) || IsDelegateList(f.FieldType)) continue;
                    if (!stub && !IsSerialized(f)) continue;
                    object v = f.GetValue(from);
                    if (CloneValue(v, map, depth, stub, out object nv)) f.SetValue(to, nv);
                }
            }
        }

        static bool IsDelegateList(Type t) =>
            t.IsGenericType && t.GetGenericArguments().Length == 1 && typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]);

        static bool CloneValue(object v, Dictionary<Object, Object> map, int depth, bool keepOther, out object result)
        {
            result = v;
            // A null reference is copied as null, so a null serialized field of a [Serializable]
            // class type stays null in the clone, where Unity's serialization-based copy would
            // create a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object uo)
            {
                if (map.TryGetValue(uo, out var m)) result = m;
                return true;
            }
            if (depth > 7) return keepOther;
            Type t = v.GetType();
            if (v is Array arr && t.GetArrayRank() == 1)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (CloneValue(arr.GetValue(i), map, depth + 1, true, out var e)) na.SetValue(e, i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v)
                    nl.Add(CloneValue(item, map, depth + 1, true, out var e) ? e : null);
                result = nl;
                return true;
            }
            if ((t.IsSerializable || t.Assembly == typeof(Object).Assembly) && t.Assembly != typeof(object).Assembly && !(v is Delegate) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object n = Activator.CreateInstance(t, true);
                CopyObject(v, n, map, depth + 1);
                result = n;
                return true;
            }
            return keepOther;
        }
    }
}
