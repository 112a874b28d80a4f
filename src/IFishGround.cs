/*
 * Click handler for ground surfaces. A right click spawns a click effect at the hit point, removes
 * it after 1.5 seconds, and sends the player there by setting Destation. Left clicks go to
 * OnLeftClick, which is empty here and virtual.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IFishGround : MonoBehaviour ,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            OnLeftClick(eventData);
        }

        if (eventData.button == PointerEventData.InputButton.Right)
        {
            OnRightClick(eventData);
        }
    }

    public virtual void OnRightClick(PointerEventData eventData)
    {
        // The effect prefab path is built from this enum member's name under the Effects folder.
        var obj = ResourceMgr.CreateObj("Effects/"+MessageEnum.鼠标点击.ToString(),eventData.pointerCurrentRaycast.worldPosition);
        MonoSingleton<NormalSearchSystem>.Instance.player.Destation = eventData.pointerCurrentRaycast.worldPosition;
        Destroy(obj,1.5f);
    }
    public virtual void OnLeftClick(PointerEventData eventData)
    {
    
    }
}
