/*
 * Card equipment slot that shows the bound EquipData with a quality-colored frame and opens the
 * equip-change panel on click. Awake subscribes RefreshItem to data. SetView only writes
 * data.Value, so every change redraws through that subscription. A double click withdraws the card
 * from its owner and broadcasts ChangePropInfo. Hovering raises a tip for the item, or the dialog
 * text when the slot is empty.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

public class CardInteratorSlot : InteratorSlot, IPointerEnterHandler,IPointerExitHandler
{
    private Image icon;
    PropConfig pc;
    Sprite defaultIcon;
    private Image quality;

    public int dialogId;
    void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        // quality is a private unserialized field, so it is null here and the overlay prefab is
        // instantiated under the icon.
        if (quality == null)
        {
           quality= ResourceMgr.CreateUIPrefab("QualityBround/quality",icon.transform).GetComponent<Image>();
        }
        defaultIcon = icon.sprite;
        if (this.data == null)
            this.data = new ReactiveProperty<object>();
        // A UniRx ReactiveProperty pushes its current value on subscribe, so RefreshItem runs at
        // once and an empty slot starts grey with its default sprite.
        data.Subscribe(value =>
        {
            RefreshItem();
        }).AddTo(this);
    }

    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }

    protected override void OnPointerClick()
    {
        // Clicking the slot whose item is the same reference as the selected prop does nothing.
        if (FacadeMgr.gameData.currentSelectProp != null && data.Value != null && FacadeMgr.gameData.currentSelectProp == data.Value)
        {
            return;
        }
        // The object's name must parse as an integer; that one number is used both as the equip
        // slot and as the PropFuc for the bag.
        FacadeMgr.gameData.currentEquipSlot = int.Parse(gameObject.name);
        FacadeMgr.gameData.CurrentBagSelectType = (GameTypes.PropFuc)int.Parse(gameObject.name);
        FacadeMgr.gameData.BagShowType = InteratorShowType.EquipByCard;
        FacadeMgr.gameData.currentSelectProp = data.Value as EquipData;
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, FacadeMgr.gameData.CurrentBagSelectType);
        FacadeMgr.BoardMessage(Commands.SelectedArrow,data.Value);

    }

    protected override void OnDoublePointerClick()
    {
        base.OnDoublePointerClick();
        if (data.Value != null)
        {
            var pr = data.Value as EquipData;
            var fuc = pr.GetProp().propfuc;
            var role=FacadeMgr.gameData.GetCharacterData(pr.ownerId);
            if (role != null)
            {
                // Only an item whose ownerId resolves to a character is withdrawn; the sound
                // played is named after the item's PropFuc.
                role.WithDrawCard();
                FacadeMgr.BoardMessage(Commands.ChangePropInfo,this,data);
                SoundManager.Create2DAudio(fuc.ToString());
            }
        }
    }

    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            EquipData cfg = data.Value as EquipData;
            pc = cfg.GetProp();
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
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
        if (dialogId != 0 && data.Value == null)
        {
            FacadeMgr.uiMgr.ShowContentTip(DialogConfig.GetDialog(dialogId).Message, eventData.position);  
        }
        Utility.CreateSelectArrowing(transform,"SelectArrow");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.uiMgr.CloseContentTip();
        Utility.HideSelectArrowing();
    }
}
