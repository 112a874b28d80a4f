/*
 * Toggle button for one rune prop id. SetValue loads the prop's icon and wires the toggle to
 * broadcast OnRuneGroupChange when it turns on. RefreshAmount enables the UIEffect and colours the
 * icon green when the character has at least one that can be equipped, and red otherwise. Hovering
 * broadcasts the prop config as a tip.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuneGroupBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string propId;
    public Toggle toggle;
    public Image img;
    public UIEffect effect;
    PropConfig data;

    Color no;
    Color has;
    private void Awake()
    {
        no = Color.red;
        has = Color.green;
    }

    public  void SetValue(string propId)
    {
        this.propId = propId;
        // Broadcasts only when the toggle switches on, not when it switches off.
        toggle.onValueChanged.AddListener(flag =>{
            if (flag)
            {
                FacadeMgr.BoardMessage(Commands.OnRuneGroupChange, this, propId);
            }
        });
        if (img == null)
        {
            img = Utility.FindChild<Image>(transform, "img");
        }
        data = ConfigInfo.GetProp(propId);
        img.sprite = data.Icon;

        // The colour follows the effect's current enabled state until RefreshAmount recomputes it.
        img.color = effect.enabled ? has : no;
    }

    public void RefreshAmount(long cid)
    {
        // cid goes straight to the amount query; any amount above 0 counts as available.
        effect.enabled = (FacadeMgr.gameData.GetPropAmountOnlyCanEquip(propId, cid) > 0);
        img.color = effect.enabled ? has : no;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        if (data == null) { return; }
        Utility.CreateSelectArrowing(transform);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, transform.position);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
