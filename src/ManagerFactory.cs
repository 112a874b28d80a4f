/*
 * Builds plain managers with new T(), and MonoBehaviour managers on a fresh GameObject that is
 * initialized before it is returned.
 */
using UnityEngine;

public class ManagerFactory
{
    public static T CreateManager<T>() where T : ManagerBase, new()
    {
        var pn = new T();
        return pn;
    }
    
    public static  T CreateMonoManager<T>(bool onloadDontDestroy=false) where T : MonoManagerBase
    {
        GameObject go = new GameObject();
        T mono = go.AddComponent<T>();
        mono.Initialize();
        return mono;
    }
}
