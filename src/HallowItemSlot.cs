/*
 * Slot that keeps a hallow item key in the base class's object-typed reactive value. Every change
 * to that value redraws the icon, and a button click opens the hallow system with the value.
 * SetView is the entry point that writes the value. Hovering broadcasts tip enter and exit
 * messages and shows or hides a selection arrow.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using Coffee.UIEffects;

public class HallowItemSlot : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image icon;
    PropConfig pc;
    Button button;
    Sprite defaultIcon;
    UIEffect eff;
    public HallowSlotType type;
    private void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        button = GetComponent<Button>();
        eff = button.GetComponent<UIEffect>();
        // The sprite set in the prefab is kept so an empty slot can fall back to it.
        defaultIcon = icon.sprite;
        button = GetComponent<Button>();

        if (data == null)
        {
            data = new ReactiveProperty<object>();
        }
        // The subscription fires at once with the current value and again on each SetView
        // assignment; AddTo ends it with this object's lifetime.
        data.Subscribe(value => {
            RefreshItem();
        }).AddTo(this);
        button.onClick.AddListener(() => {
            OnSlotClick();
        });

    }

    void OnSlotClick()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.HallowSystem, this, data.Value);
    }

    /// <summary>
    /// Left empty, so the base single-click path only shows the selection marker; opening the
    /// system goes through the Button listener instead.
    /// </summary>
    protected override void OnPointerClick()
    {
    }


    public override void SetView(object objdata)
    {
        if (data == null)
        {
            data = new ReactiveProperty<object>();
        }
        data.Value = objdata;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }

        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, transform.position);
        Utility.CreateSelectArrowing(transform, "SelectArrow");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        Utility.HideSelectArrowing();
    }

    public override void RefreshItem()
    {
        // The value is used as a config key through ToString; null or an empty string restores the
        // default sprite and clears the material.
        if (data.Value != null && !string.IsNullOrEmpty(data.Value.ToString()))
        {
            pc = HallowConfig.GetConfig(data.Value.ToString()).GetProp();
            icon.sprite = pc.Icon;
            icon.material = ResourceMgr.Load<Material>("Materials/UGUI_Outglow2D");
        }
        else
        {
            icon.sprite = defaultIcon;
            icon.material = null;
        }
    }

}
