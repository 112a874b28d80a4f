// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
// Holds only what src calls; the lifecycle itself runs in EngineLoop/Lifecycle (the stand-in's own).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public string name
        {
            get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
            set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value ?? ""; }
        }

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        internal virtual Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.m_Destroyed = false;
            return o;
        }

        public static void Destroy(Object obj, float t = 0f) => Lifecycle.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A target that is not a root object is skipped silently in this stub, while Unity
            // logs a warning instead of marking it.
            if (go != null && go.transform.parent == null) go.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Lifecycle.FindAll(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Lifecycle.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();

        public static Object Instantiate(Object original) => Lifecycle.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Lifecycle.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Lifecycle.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Lifecycle.Instantiate(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Lifecycle.Instantiate(original, null, false, position, rotation);
    }

    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_Template, m_DontDestroy;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, typeof(Transform)) { }

        internal GameObject(string name, bool template, Type transformType)
        {
            this.name = name;
            m_Template = template;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template) Lifecycle.objects.Add(this);
        }

        internal bool Live => !m_Template && !m_Destroyed;
        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        /// <summary>
        /// This is internal in the stub, while Unity's GameObject.activeInHierarchy is public.
        /// </summary>
        internal bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public int layer
        {
            get => m_Layer;
            set
            {
                if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                else m_Layer = value;
            }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            var before = Lifecycle.ActiveStates(this);
            m_ActiveSelf = value;
            Lifecycle.ApplyActiveStates(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type) => Lifecycle.AddComponent(this, type, true);

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        // As Unity: the object called on is always searched, inactive children only with includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (var ch in m_Transform.m_Children)
            {
                if (!includeInactive && !ch.m_GameObject.activeInHierarchy) continue;
                t = ch.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var ch in m_Transform.m_Children) ch.m_GameObject.CollectInChildren(list, includeInactive);
        }

        /// <summary>
        /// This is internal here, while Unity's GameObject.GetComponentInParent is public.
        /// </summary>
        internal T GetComponentInParent<T>()
        {
            for (Transform p = m_Transform; p != null; p = p.m_Parent)
            {
                if (!p.m_GameObject.activeInHierarchy) continue;
                T t = p.m_GameObject.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (var go in Lifecycle.objects.ToArray())
            {
                if (!go.Live || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rooted && go.m_Transform.m_Parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (var go in Lifecycle.objects) if (go.Live && go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Lifecycle.objects.FindAll(go => go.Live && go.m_Tag == tag && go.activeInHierarchy).ToArray();

        /// <summary>
        /// This stub makes only an empty GameObject named after the type, while Unity's
        /// CreatePrimitive also adds a mesh filter, a mesh renderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }

        /// <summary>
        /// This is internal here, while Unity exposes isActiveAndEnabled as a public property.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.Live && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Coroutines.CancelInvokes(this);
    }

    /// <summary>
    /// This is empty in the stub, while Unity's ScriptableObject also offers CreateInstance.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
