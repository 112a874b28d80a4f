/*
 * Shows a localized hint in the top-level tip layer while hovered.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TopLevelInteratorTip : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public int messageId;

    public void OnPointerEnter(PointerEventData eventData)
    {
        var content = Localization.Get(messageId);
        FacadeMgr.uiMgr.ShowHighestContentTip(content, eventData.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.CloseHighestContentTip();
    }
    public void OnDisable()
    {
        // Also closes the tip when this object is disabled, so a hint does not stay open after its
        // target is hidden while hovered.
        FacadeMgr.uiMgr.CloseHighestContentTip();
    }
}
