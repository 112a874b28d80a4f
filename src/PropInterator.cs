/*
 * Shows one prop as an icon with a quality-colored frame and raises hover tips for it; SetConfig
 * must run first, because the tip messages pass the prop it loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PropInterator : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public Image quality;
    public Image face;
    public PropConfig pc;
    public void SetConfig(string pcId)
    {
        pc = ConfigInfo.GetProp(pcId);
        quality.color = pc.GetQualityColor();
        face.sprite = pc.Icon;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The shared tip panel is created on the first hover, before the enter message goes out,
        // so there is a panel to show the tip.
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);

        Utility.CreateSelectArrowing(transform, "SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, pc, (Vector2)transform.position);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
