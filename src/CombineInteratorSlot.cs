/*
 * Combine slot that shows an EquipData's icon and quality color and reports clicks with an index
 * taken from the object name. SetView swaps in a new ReactiveProperty instead of writing Value.
 * The Awake subscription therefore stays on the old property, and SetView has to call RefreshItem
 * itself. Values that are not EquipData are stored as null, so the slot reads as empty.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

public class CombineInteratorSlot : InteratorSlot, IPointerEnterHandler,IPointerExitHandler
{
    private Image icon;
    PropConfig pc;
    Sprite defaultIcon;

    private Image quality;

    void Awake()
    {
        icon = Utility.FindChild<Image>(transform, "Icon");
        quality = Utility.FindChild<Image>(transform, "quality");
        defaultIcon = icon.sprite;

        data.Subscribe(value =>
        {
            RefreshItem();
        }).AddTo(this);
    }

    
    public override void SetView(object objdata)
    {
        // Each call creates another property and ties it to this component's lifetime with AddTo.
        this.data = new ReactiveProperty<object>(objdata as EquipData).AddTo(this);
        RefreshItem();
    }

    public object GetValue()
    {
        return data.Value;
    }

    protected override void OnPointerClick()
    {
        // The name must parse as an integer slot index; it is stored in CurrentSelectCombineSlot
        // before the OnCombineItemClicked broadcast, so it is already set when that message is
        // sent.
        FacadeMgr.gameData.CurrentSelectCombineSlot = int.Parse(gameObject.name);
        FacadeMgr.BoardMessage(Commands.OnCombineItemClicked,this);
    }

    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            var cfg = data.Value as EquipData;
            if (cfg != null)
            {
                pc = cfg.GetProp();

                icon.sprite = pc.Icon;
                quality.color = ColorMgr.GetPropQuality(pc.quality);
            }
        }
        else
        {
            icon.sprite = defaultIcon;
            quality.color = Color.gray;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        Utility.CreateSelectArrowing(transform,"SelectArrow");
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    public PropConfig GetPropConfig()
    {
        var r = data.Value as EquipData;
        if (r != null)
        {
            return r.GetProp();
        }
        // null means the slot holds no EquipData.
        return null;
    }
    
    public EquipData GetData()
    {
        return data.Value as EquipData;
    }
}
