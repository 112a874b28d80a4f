/*
 * Base for book pages: Open activates the object and refreshes it, and Close deactivates it.
 */
using UnityEngine;


public abstract class SystemPage : MonoBehaviour
{
    public abstract void Refresh();

    public virtual void Open(int type)
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
