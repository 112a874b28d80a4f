/*
 * Shows a localized hover tip for messageId at the pointer position; it closes on pointer exit and
 * also on disable, so the tip does not stay open after the object hides.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class InteratorTip : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public int messageId;
    public void OnPointerEnter(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.ShowContentTip(Localization.Get(messageId), eventData.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.CloseContentTip();
    }

    public void OnDisable()
    {
        FacadeMgr.uiMgr.CloseContentTip();
    }
}
