/*
 * Shows one battle item in a slot and uses it on click. The slot's reactive data drives the
 * display: each SetView assignment refreshes the icon and quality tint, or restores the default
 * icon and grey when empty. A click broadcasts OnUsePropInBattle with the held item. Each
 * listening slot compares the payload to its own data, so only the matching one applies the item
 * to its owner and clears itself. Hovering broadcasts tip messages and, for an empty slot with a
 * dialogId, shows a content tip.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PoitionItem : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image icon;
    PropConfig pc;
    Sprite defaultIcon;
    Image quality;
    public int dialogId;
    Button closeButton;
    void Awake()
    {
        FacadeMgr.AddMessage(Commands.OnUsePropInBattle, this, OnUseProps);
        icon = transform.Find("Icon").GetComponent<Image>();
        if (quality == null)
        {
            quality = ResourceMgr.CreateUIPrefab("QualityBround/quality", icon.transform, false).GetComponent<Image>();
        }
        // The sprite present at Awake becomes the empty-slot look restored by RefreshItem.
        defaultIcon = icon.sprite;
        // Data is only created when absent, so a property already set keeps its value.
        if (data == null)
        {
            data = new ReactiveProperty<object>();
        }

        // A ReactiveProperty pushes its current value on subscribe, so the slot renders once here
        // and again on every change.
        data.Subscribe(value =>
        {
            RefreshItem();
        }).AddTo(this);
    }
    void OnUseProps(object[] parms)
    {
        EquipData props = parms[0] as EquipData;
        // Reference equality with data.Value means only the slot holding that exact item reacts to
        // the broadcast.
        if (props != null && props == data.Value)
        {
            var cctrl = SimBattle.GetCharacterById(props.ownerId);
            // A dead owner blocks use and shows a localized message, and the item stays in the
            // slot.
            if (cctrl != null && cctrl.isDead)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90115));
                return;
            }
            FacadeMgr.gameData.UsePropInBattle(props, cctrl);
            // Clearing through SetView(null) fires the subscription, which reverts the slot to its
            // default icon and grey tint.
            SetView(null);
        }

    }
    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }
    protected override void OnPointerClick()
    {
        if (data.Value != null)
        {
            Debug.Log(Localization.Get(90116));
            FacadeMgr.BoardMessage(Commands.OnUsePropInBattle, this, data.Value, this);
        }
    }
    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            // Any non-null value is treated as EquipData.
            EquipData ci = data.Value as EquipData;
            pc = ci.GetProp();
            icon.sprite = pc.Icon;
            quality.color = ColorMgr.GetPropQuality(pc.quality);
        }
        else
        {
            icon.sprite = defaultIcon;
            quality.color = Color.grey;
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas, false);
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
        // The content tip appears only on empty slots with a configured dialog.
        if (dialogId != 0 && data.Value == null)
        {
            FacadeMgr.uiMgr.ShowContentTip(DialogConfig.GetDialog(dialogId).Message, eventData.position, null);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {

        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.uiMgr.CloseContentTip();
    }

    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnUsePropInBattle, this);
    }
}
