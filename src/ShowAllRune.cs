/*
 * Shows the selection arrow over this object while the pointer hovers it and hides it on exit.
 */
using UnityEngine;
using MOBA;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 所有符石加成
/// </summary>
public class ShowAllRune : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        Utility.CreateSelectArrowing(transform);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
    }
}
