/*
 * Base for slots that hold an untyped value in a lazily created ReactiveProperty; pointer clicks
 * go to a single-click or a double-click hook, and then a selection marker is shown.
 */
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class InteratorSlot : MonoBehaviour, IPointerClickHandler
{
    ReactiveProperty<object> mdata;
    /// <summary>
    /// The getter creates the property on first use, so data reads as null only right after the
    /// setter stored null.
    /// </summary>
    protected ReactiveProperty<object> data
    {
        get
        {
            if (mdata == null)
            {
                mdata = new ReactiveProperty<object>();
            }
            return mdata;
        }
        set { mdata = value; }
    }
    public abstract void SetView(object data);
    public abstract void RefreshItem();
    protected abstract void OnPointerClick();
    public void OnPointerClick(PointerEventData eventData) 
    {
        // A clickCount of 2 or more goes only to the double-click hook; the single-click hook does
        // not run for it.
        if (eventData.clickCount > 1)
        {
            OnDoublePointerClick();
        }
        else
        {
            OnPointerClick();
        }
        Utility.CreateSelecting(transform);
    }
    protected virtual void OnDoublePointerClick() { }

    public EquipData GetEquipData()
    {
        if(data == null) { return null; }
        // Returns null when the value is not an EquipData, such as a string key.
        return data.Value as EquipData;
    }
}
