/*
 * Potion equip slot holding an EquipData in the base class's reactive value. Awake creates a
 * quality frame and a hidden close button, and subscribes RefreshItem to every value change.
 * SetView unequips the item it replaces when a different one arrives and wires the close button to
 * unequip the current item; both paths set slot and ownerId to 0 and broadcast ChangePropInfo. A
 * click records the slot index from the object name and opens the bag to pick a potion. Hovering
 * shows the item tip, and for an empty slot a dialog text as well.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PotionSlot : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image icon;
    PropConfig pc;
    Sprite defaultIcon;
    Image quality;
    public int dialogId;

    public bool CheckRedDot;
    GameObject redDot;
    private Button closeButton;

    void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        if(quality == null)
        {
            // The frame is created under the icon, and RefreshItem tints it by item quality.
            quality = ResourceMgr.CreateUIPrefab("QualityBround/quality", icon.transform).GetComponent<Image>();
        }
        defaultIcon = icon.sprite;
        if (data == null)
        {
            data = new ReactiveProperty<object>();
        }
        // The subscription fires at once with the current value, so the slot draws itself during
        // Awake.
        data.Subscribe(value => {
            RefreshItem();
        }).AddTo(this);
        if(closeButton == null)
        {
            closeButton = ResourceMgr.CreateUIPrefab("Close", transform).GetComponent<Button>();
            closeButton.gameObject.SetActive(false);
        }
    }

    public override void SetView(object objdata)
    {
        // Example: the slot holds item id 5 and receives id 7, so item 5 gets slot 0 and ownerId 0
        // and is broadcast before 7 is stored; receiving id 5 again or null leaves item 5
        // untouched. Both values must be EquipData, or the casts throw.
        if (data.Value != null && objdata != null)
        {
            EquipData curData = (EquipData)data.Value;
            EquipData other = (EquipData)objdata;
            if (other.id != curData.id)
            {
                curData.slot = 0;
                curData.ownerId = 0;
                FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, curData);
            }

        }

        data.Value = objdata;
        if(objdata != null)
        {
            closeButton.gameObject.SetActive(true);
            // Listeners are replaced on each call, so one close handler acts on whatever value is
            // current when it is clicked.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => {
                if(data.Value != null)
                {
                    EquipData curData = (EquipData)data.Value;
                    curData.slot = 0;
                    curData.ownerId = 0;
                    // The slot's own value is not cleared here; only the broadcast reports the
                    // change.
                    closeButton.gameObject.SetActive(false);
                    FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, curData);
                }

            });
        }
        else
        {
            if (closeButton)
                closeButton.gameObject.SetActive(false);

        }
        
    }

    protected override void OnPointerClick()
    {
        // The GameObject name must be an integer string giving the slot index, or int.Parse
        // throws.
        FacadeMgr.gameData.currentEquipSlot = int.Parse(gameObject.name);
        FacadeMgr.gameData.CurrentBagSelectType = GameTypes.PropFuc.道具;
        FacadeMgr.gameData.BagShowType = InteratorShowType.EquipByPoition;
        FacadeMgr.gameData.currentSelectProp = data.Value as EquipData;
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, GameTypes.PropFuc.道具);
    }

    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            EquipData idata = data.Value as EquipData;
            pc = idata.GetProp();
            icon.sprite = pc.Icon;
            quality.color = ColorMgr.GetPropQuality(pc.quality);
            if (redDot != null)
                redDot.SetActive(false);
        }
        else
        {
            icon.sprite = defaultIcon;
            quality.color = Color.grey;
            // For an empty slot with CheckRedDot set, a red dot is created once and shown while
            // HasPotionNoEquip returns true.
            if (CheckRedDot)
            {
                if (redDot == null)
                    redDot = ResourceMgr.CreateUIPrefab("RedDot", transform);
                redDot.SetActive(FacadeMgr.gameData.HasPotionNoEquip());
            }
        }
    }
        

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, transform.position);
        // The dialog text shows only for an empty slot with a non-zero dialogId; the tip message
        // is broadcast in both cases.
        if (dialogId != 0 && data.Value == null)
        {
            FacadeMgr.uiMgr.ShowContentTip(DialogConfig.GetDialog(dialogId).Message, eventData.position);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.uiMgr.CloseContentTip();
    }
}
