/*
 * Base of an entry of an endless scrolling list: mData is the item the entry shows, and
 * OnRenderer redraws the entry from it.
 */
using UnityEngine;

public class DynamicInfinityItem : MonoBehaviour
{
    public object mData;

    protected virtual void OnRenderer()
    {
    }
}
