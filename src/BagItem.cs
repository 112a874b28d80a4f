/*
 * Shows one equipment entry in the bag and feeds the shared tip system. SetView copies a slot's
 * EquipData into the icon, count and quality colour, and mirrors it into this item's own data.
 * SetHVR later overlays a rune bonus percentage that is read from the owning character's 3-column
 * matrix. The pointer handlers broadcast that same data so one tip window can show it.
 */
using System;
using MOBA;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// 背包道具，背包里的
/// </summary>
public class BagItem : ItemBase<EquipData>
{
    public GameObject mark;
    public override void SetView(UniRx.ReactiveProperty<EquipData> slot)
    {
        // The prop config is looked up from propId and drives the icon, the quality colour and the
        // seal mark below.
        var prop = ConfigInfo.GetProp(slot.Value.propId);
        num.text = slot.Value.num.ToString();
        icon.sprite = prop.Icon;
        Quality.color = ColorMgr.GetPropQuality(prop.quality);
        // Snaps the item back to the centre of its parent slot, which clears any offset left by a
        // drag.
        this.transform.localPosition = Vector3.zero;
        if (data != null)
        {
            data.Value = slot.Value;
        }
        // The seal prefab is created once on the first 神器 prop and then reused; any other prop
        // only hides it.
        if (prop.propfuc == GameTypes.PropFuc.神器)
        {
            if (mark == null)
            {
                mark = ResourceMgr.CreateUIPrefab("Seal", transform);
            }
            mark.SetActive(true);
        }
        else
        {
            if (mark != null)
            {
                mark.SetActive(false);
            }
        }
    }
    public void SetHVR(CharacterData charData)
    {
        RuneMagicData vom = null;
        // The parent slot's name must be a numeric index: row is idx / 3 and column is idx % 3, so
        // a parent named "5" reads martix[1, 2].
        int idx = Convert.ToInt32(gameObject.transform.parent.name);
        vom = charData.martix[idx / 3, idx % 3];
        if (vom != null)
        {
            // The bonus is drawn only when that matrix cell holds this exact equip and its rune
            // magic is active.
            if (vom.equipData == data.Value && vom.IsRunMagic)
            {
                num.text = string.Format("+{0}%", vom.addAttPre.ToString());
                num.color = ChangeSlotColor(vom.addAttPre);
                num.fontSize = 18;
                // A zero or negative bonus clears the text, but the parent slot is still tinted
                // with the colour picked for that value.
                if (vom.addAttPre <= 0)
                {
                    num.text = "";
                }
                transform.parent.GetComponent<Image>().color = num.color;
            }
        }
    }
    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Creates the tips window on first hover, before the enter message is broadcast to it.
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
