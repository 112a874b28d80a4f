/*
 * Base for MonoBehaviour managers whose Initialize keeps the object across scene loads when
 * dontDestroyOnLoad is true and names its GameObject after the concrete type.
 */
using UnityEngine;

public class MonoManagerBase : MonoBehaviour,IManager, System.IDisposable
{
    public bool dontDestroyOnLoad=true;

    public virtual void Dispose()
    {
    }

    public virtual void Initialize()
    {
        if (dontDestroyOnLoad)
        {
            Object.DontDestroyOnLoad(this);
        }
        gameObject.name = GetType().ToString();
    }
}
