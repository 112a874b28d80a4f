/*
 * Filter toggle for the rune withdraw view, set up through SetValue with a prop id or the special
 * id all. Turning the toggle on broadcasts a change for that prop, or a show-all message for all.
 * A prop button loads its icon and stays active only while the amount outside equipment is above
 * zero. The all button is always active and has no icon or config.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuneGroupWithDrawBtn : MonoBehaviour
{
    public string propId;
    public Toggle toggle;
    public Image img;
    PropConfig data;

    public void SetValue(string propId)
    {
        this.propId = propId;
        toggle.onValueChanged.AddListener(flag =>
        {
            if (flag)
            {
                if (!propId.Equals("all"))
                    FacadeMgr.BoardMessage(Commands.OnRuneGroupWithDrawChange, this, propId);
                else
                    FacadeMgr.BoardMessage(Commands.OnRuneGroupWithDrawShowAll, this);
            }
        });

        // The all entry stops here, so img and data stay unset for it.
        if (propId.Equals("all"))
        {
            return;
        }
        if (img == null)
        {
            img = Utility.FindChild<Image>(transform, "img");
        }
        data = ConfigInfo.GetProp(propId);
        img.sprite = data.Icon;

        RefreshAmount();
    }

    public void RefreshAmount()
    {
        if (propId.Equals("all"))
        {
            gameObject.SetActive(true);
            return;
        }
        // Example: an amount of 0 deactivates the whole GameObject, hiding the toggle until a
        // later RefreshAmount finds a positive amount.
        gameObject.SetActive(FacadeMgr.gameData.GetPropAmountWithOutEquip(propId) > 0);
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        // data is null for the all entry, so hovering it shows neither the arrow nor a tip.
        if (data == null) { return; }
        Utility.CreateSelectArrowing(transform);
        if (!propId.Equals("all"))
        {
            FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data, transform.position);
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
