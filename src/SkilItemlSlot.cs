/*
 * Skill slot in the character equip view. The icon, quality frame and level text are found or
 * created lazily by properties on first access. Reactive data drives RefreshItem. A single click
 * records this slot as the selection and opens the skill change UI, and a double click swaps the
 * skill into this slot.
 */
using MOBA;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

public class SkilItemlSlot : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image micon;
    Image icon {
        get
        {
            if (micon == null)
            {
                // The icon image is found on the "bg" child on first access and cached.
                micon = transform.Find("bg").GetComponent<Image>();
            }
            return micon;
        }
    }
    PropConfig pc;
    Sprite defaultIcon;
    Image mquality;
    Image quality
    {
        get
        {
            if (mquality == null)
            {
                // The quality frame is created on first access and parented under the icon image.
                mquality = ResourceMgr.CreateUIPrefab("QualityBround/quality", this.icon.transform).GetComponent<Image>();
            }
            return mquality;
        }
    }
    public int dialogId;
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

        // Reading icon here is its first access, so it is resolved before defaultIcon is saved.
        defaultIcon = icon.sprite;
        data.Subscribe(value =>
        {
            this.RefreshItem();
        }).AddTo(this);
    }

    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }

    protected override void OnPointerClick()
    {
        // Clicking the slot whose data is already the current selection does nothing, so the
        // change UI is not reopened.
        if (FacadeMgr.gameData.currentSelectProp != null && data.Value != null && FacadeMgr.gameData.currentSelectProp == data.Value)
            return;
        FacadeMgr.gameData.currentEquipSlot = int.Parse(this.gameObject.name);
        FacadeMgr.gameData.CurrentBagSelectType = GameTypes.PropFuc.技能;
        FacadeMgr.gameData.BagShowType = InteratorShowType.EquipBySkill;
        FacadeMgr.gameData.currentSelectProp = data.Value as EquipData;
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, GameTypes.PropFuc.技能);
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
            // Unlike the rune slot, the target index is parsed from this slot's own name.
            FacadeMgr.gameData.ChangeSkillSlot(mData, int.Parse(this.gameObject.name), charData);
            SoundManager.Create2DAudio(type.ToString());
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
            Lv.gameObject.SetActive(true);
            Lv.text = mData.Lv.ToString();
        }
        else
        {
            icon.sprite = defaultIcon;
            // An empty slot shows a grey quality frame, and its level text is hidden.
            quality.color = Color.grey;
            Lv.gameObject.SetActive(false);
        }
    }

    public  void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
        Utility.CreateSelectArrowing(transform);
        // The extra text hint appears only for an empty slot that has a nonzero dialogId set.
        if (dialogId != 0)
        {
            if (data.Value == null)
            {
                var content = DialogConfig.GetDialog(dialogId).Message;
                FacadeMgr.uiMgr.ShowContentTip(content, eventData.position);
            }
        }
    }

    public  void OnPointerExit(PointerEventData eventData)
    {
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        // The content tip is closed unconditionally, even if entering did not open it.
        FacadeMgr.uiMgr.CloseContentTip();
    }
}
