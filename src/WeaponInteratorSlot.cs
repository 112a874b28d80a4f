/*
 * Weapon or equipment slot in the character equip view. Reactive data drives RefreshItem, which
 * sets the icon, the quality frame, the level and the god and enchant badges. A single click
 * records the selection and opens the equip change UI filtered by this slot. A double click equips
 * the item into the slot that matches its prop function.
 */
using MOBA;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

public class WeaponInteratorSlot : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image icon;
    PropConfig pc;
    Sprite defaultIcon;
    Image quality;
    Text lv;
    public Text Lv
    {
        get
        {
            if (lv == null)
            {
                lv = ResourceMgr.CreateUIPrefab("skillLv", transform).GetComponent<Text>();
            }
            return lv;
        }
    }
    private void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        if (quality == null)
        {
            // The quality frame is created eagerly in Awake and parented under the icon.
            quality = ResourceMgr.CreateUIPrefab("QualityBround/quality", this.icon.transform).GetComponent<Image>();
        }
        defaultIcon = icon.sprite;
        // data is created here if it does not exist yet, before the subscription that triggers the
        // first refresh.
        if (data == null)
            data = new ReactiveProperty<object>();
        data.Subscribe(value =>
        {
            this.RefreshItem();
        }).AddTo(this);
    }

    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }

    public int dialogId;

    protected override void OnPointerClick()
    {
        if (FacadeMgr.gameData.currentSelectProp != null && data.Value != null && FacadeMgr.gameData.currentSelectProp == data.Value)
            return;
        FacadeMgr.gameData.currentEquipSlot = int.Parse(this.gameObject.name);
        // The slot's name serves as both the slot index and the prop function value. A slot named
        // "2" sets currentEquipSlot to 2 and the bag filter to (GameTypes.PropFuc)2.
        FacadeMgr.gameData.CurrentBagSelectType = (GameTypes.PropFuc)int.Parse(this.gameObject.name);
        FacadeMgr.gameData.BagShowType = InteratorShowType.EquipByWeapon;
        FacadeMgr.gameData.currentSelectProp = data.Value as EquipData;
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, FacadeMgr.gameData.CurrentBagSelectType);
        // Also broadcasts SelectedArrow with the slot's data, which is null for an empty slot.
        FacadeMgr.BoardMessage(Commands.SelectedArrow, data.Value);
    }
    protected override void OnDoublePointerClick()
    {
        base.OnDoublePointerClick();
        if (data.Value == null)
        {
            return;
        }
        EquipData mData = data.Value as EquipData;
        GameTypes.PropFuc type = mData.GetProp().propfuc;
        CharacterData charData = FacadeMgr.gameData.GetCharacterData(mData.ownerId);
        if (charData != null)
        {
            // The target slot comes from the item's prop function cast to int, not from which slot
            // was double-clicked.
            FacadeMgr.gameData.ChangeEquipSlot(mData, (int)type, charData);
            SoundManager.Create2DAudio(type.ToString());
        }
    }
    Image god;
    public Image isGod
    {
        get
        {
            if (god == null)
            {
                // The god badge is created on first access. RefreshItem always reads it, so it
                // exists after the first refresh.
                god = ResourceMgr.CreateUIPrefab("IsGod", transform).GetComponent<Image>();
            }
            return god;
        }
    }
    Image enchanted;
    public Image isEnchanted
    {
        get
        {
            if (enchanted == null)
            {
                enchanted = ResourceMgr.CreateUIPrefab("IsEnchant", transform).GetComponent<Image>();
            }
            return enchanted;
        }
    }
    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            EquipData mData = data.Value as EquipData;
            pc = mData.GetProp();
            icon.sprite = pc.Icon;
            quality.color = ColorMgr.GetPropQuality(pc.quality);
            isGod.gameObject.SetActive(pc.isGodProp);
            isEnchanted.gameObject.SetActive((mData.enchantId != 0));
            if (pc.isGodProp)
            {
                UnityEngine.Debug.Log(pc.Id + pc.Name);
                // A god prop with no skill group config keeps its badge hidden, even though it was
                // shown just above.
                if (pc.GetSkillGroupConfig() != null)
                {
                    isGod.sprite = pc.GetSkillGroupConfig().GetIcon();
                }
                else
                {
                    isGod.gameObject.SetActive(false);
                }

            }
            if (mData.enchantId != 0)
            {
                // The enchant badge shows the enchant skill's icon only when enchantId is nonzero.
                isEnchanted.sprite = mData.GetEnchangeSkill().GetIcon();
            }
            Lv.gameObject.SetActive(true);
            Lv.text = mData.Lv.ToString();
        }
        else
        {
            icon.sprite = defaultIcon;
            quality.color = Color.grey;
            isGod.gameObject.SetActive(false);
            isEnchanted.gameObject.SetActive(false);
            Lv.gameObject.SetActive(false);
        }
    }


    public  void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
        // The empty-slot hint appears only when this slot has a nonzero dialogId set.
        if (dialogId != 0)
        {
            if (data.Value == null)
            {
                var content = DialogConfig.GetDialog(dialogId).Message;
                FacadeMgr.uiMgr.ShowContentTip(content, eventData.position);
            }
        }

        Utility.CreateSelectArrowing(transform);
    }

    public  void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        FacadeMgr.uiMgr.CloseContentTip();
        Utility.HideSelectArrowing();
    }
}
