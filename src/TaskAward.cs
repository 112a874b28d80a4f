/*
 * Reward slot: SetDataView fills the quality color, icon and count from a prop config. Hovering
 * the slot broadcasts tip enter and exit messages that carry that config and the slot position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TaskAward : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image icon;
    private Image quality;
    private Text num;
    private PropConfig _propConfig;
    private void Awake()
    {
        // The quality frame and count text are children named quality and num, and the icon is
        // this object's own Image.
        quality = Utility.FindChild<Image>(transform, "quality");
        num = Utility.FindChild<Text>(transform, "num");
        icon = GetComponent<Image>();
        }
    public void SetDataView(PropConfig propConfig,int awardNum )
    {
        _propConfig = propConfig;
        if (quality == null) Awake(); // created under an inactive layout, Awake has not run yet
        quality.color = ColorMgr.GetPropQuality(propConfig.quality);
        icon.sprite =propConfig.Icon;
        num.text = awardNum.ToString();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            // The tips prefab is created under the UI canvas whenever no PropTips instance exists,
            // before the enter message is sent.
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, _propConfig, (Vector2)transform.position);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
