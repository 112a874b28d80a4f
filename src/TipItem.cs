/*
 * Opens the ContentTip with data and the pointer position while the pointer is over this object,
 * and closes it on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TipItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public object data;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.ContentTip, data, eventData.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.uiMgr.CloseUI(SystemType.ContentTip, data);
    }
}
