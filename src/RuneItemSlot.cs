/*
 * Rune slot in the character equip view. Its reactive data drives the icon through RefreshItem,
 * and clicks write the selection into shared game data before opening the equip change UI.
 * Separately, a lazily created "runeHight" overlay accumulates a bonus percentage, which is
 * coloured by ChangeSlotColor. Shine and StopShine pulse the icon's UIEffect colour factor.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Coffee.UIEffects;
using UniRx;
using UnityEngine.EventSystems;

public class RuneItemSlot : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    Image icon;
    PropConfig pc;
    public EquipData GetData()
    {
        return data.Value as EquipData;
    }
    Sprite defaultIcon;
    private void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        defaultIcon = icon.sprite;
        // Subscribing also runs RefreshItem at once with the current value, so the icon is correct
        // right after Awake.
        data.Subscribe(value =>
        {
            this.RefreshItem();
        }).AddTo(this);
        eff = icon.GetComponent<UIEffect>();
    }
	public override void SetView (object objdata)
	{
		data.Value = objdata;
	}
	protected override void OnPointerClick ()
	{
		// The slot's GameObject name must parse as an int. Otherwise int.Parse throws before any
		// selection state is written.
		FacadeMgr.gameData.currentEquipSlot = int.Parse (this.gameObject.name);
		FacadeMgr.gameData.CurrentBagSelectType = GameTypes.PropFuc.符文;
		FacadeMgr.gameData.BagShowType = InteratorShowType.EquipByRune;
		FacadeMgr.gameData.currentSelectProp = data.Value as EquipData;
        FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipChangeSystem, GameTypes.PropFuc.符文);
    }
    protected override void OnDoublePointerClick()
    {
        base.OnDoublePointerClick();
        if(data.Value == null)
        {
            return;
        }
        EquipData mData = data.Value as EquipData;
        GameTypes.PropFuc type = mData.GetProp().propfuc;
        CharacterData charData = FacadeMgr.gameData.GetCharacterData(mData.ownerId);
        if (charData != null)
        {
            // The target slot is the shared currentEquipSlot, which was set by the most recent
            // single click on a slot rather than read from this slot's name.
            FacadeMgr.gameData.ChangeRuneSlot(mData, FacadeMgr.gameData.currentEquipSlot, charData);
            // The clip name is the prop function's enum name.
            SoundManager.Create2DAudio(type.ToString());
        }
    }

    /// <summary>
    /// 变色，0-5
    /// </summary>
    public Color ChangeSlotColor(double att)
    {
        if (att < Mathf.Epsilon)
        {
            return new Color(1f, 1f, 1f);  //白 
        }
        if (att < 0.5)
        {
            return new Color(0f, 0.5f, 1f);  //蓝
        }
        if (att < 1)
        {
            return new Color(0.3254902f, 1f, 0f);  //绿
        }
        if (att < 2)
        {
            return new Color(1f, 0.9f, 0f);  //黄
        }
        if (att < 3)
        {
            return new Color(1f, 0.4f, 0f);  //橙
        }
        if (att < 4)
        {
            return new Color(1f, 0.2f, 0f);  //红
        }
        return new Color(1f, 0.05f, 0f);  //红
    }
    public void StopShine()
    {
        if (eff != null)
        {
            eff.colorFactor = 0;
        }
        t.Kill();
        
    }
    Tween t;
    public void Shine()
    {
        if (eff != null)
        {
            eff.colorFactor = 0;
        }
        // Animates colorFactor from 0 to 1 over one second, bouncing back forever (Yoyo, -1
        // loops). SetLink ends the tween when the GameObject is destroyed.
        t = DOTween.To(() =>
        {
            return eff.colorFactor;
        }, (x =>
        {
            eff.colorFactor = x;
        }), 1, 1).SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
    }
    UIEffect eff;
    GameObject addObj;
    Text rate;
    /// <summary>
    /// Running total of bonus percentages, added to by ResetRuneAddBehaviour and zeroed by
    /// HideAllAddBehaviour.
    /// </summary>
    double rateNum;
    Image addImg;
    void SetAddObjectView()
    {
        var color = ChangeSlotColor(rateNum);
        rate.color = Color.white;
        addImg.color = color;
        // At zero the text is cleared and the overlay is hidden. Otherwise, for example, 1.5 shows
        // "+1.5%" on a yellow background.
        rate.text = rateNum == 0 ? "" : string.Format("+{0}%", rateNum.ToString());
        addObj.SetActive(rateNum == 0 ? false : true);
    }
    /// <summary>
    /// 检查加成符石
    /// </summary>
    void CheckAddObj()
    {
        if (addObj == null)
        {
            // Created once and reused; the text and image references come from that prefab's
            // children.
            addObj = ResourceMgr.CreateUIPrefab("runeHight", transform);
            rate = addObj.GetComponentInChildren<Text>();
            addImg = addObj.GetComponentInChildren<Image>();
        }
    }
    /// <summary>
    /// 重置符石和
    /// </summary>
    public void ResetRuneAddBehaviour(double percent)
    {
        CheckAddObj();
        // Adds to the running total instead of replacing it. Calls with 0.5 and then 1 leave
        // rateNum at 1.5.
        rateNum += percent;
        SetAddObjectView();
    }
    /// <summary>
    /// 隐藏符石孔
    /// </summary>
    public void HideAllAddBehaviour()
    {
        CheckAddObj();
        rateNum = 0;
        SetAddObjectView();
    }
    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            EquipData mData = data.Value as EquipData;
            pc = mData.GetProp();
            icon.sprite = pc.Icon;
        }
        else
        {
            icon.sprite = defaultIcon;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(data.Value == null)
        {
            // Empty slots also show a text hint from dialog 462, in addition to the general tip
            // broadcast below, which then carries null data.
            var content = DialogConfig.GetDialog(462).Message;
            FacadeMgr.uiMgr.ShowContentTip(content, eventData.position);
        }
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        Utility.CreateSelectArrowing(transform);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (data.Value == null)
        {
            // Only the empty-slot hint is closed here, matching the condition under which it was
            // opened.
            FacadeMgr.uiMgr.CloseContentTip();
        }
        Utility.HideSelectArrowing();
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
