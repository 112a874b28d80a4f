/*
 * Slot showing the god weapon currently equipped in godBattleData. Awake subscribes RefreshItem to
 * data, displays the equipped weapon and re-reads it whenever GodWeaponChanged is broadcast.
 * Clicking opens GodInteratorSystem.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;


public class GodInteratorSlot : InteratorSlot,IPointerEnterHandler,IPointerExitHandler
{
    private Image icon;
    PropConfig pc;
    Sprite defaultIcon;

    void Awake()
    {
        icon = transform.Find("Icon").GetComponent<Image>();
        defaultIcon = icon.sprite;
        if (this.data == null)
            this.data = new ReactiveProperty<object>();
        // ReactiveProperty emits its current value on subscribe, so RefreshItem runs once here
        // with the initial value before SetView assigns the weapon.
        data.Subscribe(value => { RefreshItem(); }).AddTo(this);
        SetView(FacadeMgr.gameData.godBattleData.equipGodWeapon);
        FacadeMgr.AddMessage(Commands.GodWeaponChanged, this, parms => SetView(FacadeMgr.gameData.godBattleData.equipGodWeapon));
    }

    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }

    protected override void OnPointerClick()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.GodInteratorSystem);
    }

    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            var cfg = data.Value as EquipData;
            pc = cfg.GetProp();
            icon.sprite = pc.Icon;
            //在放入女神后出发任务返回
            FacadeMgr.gameData.AddOrChangeQuestStatus(MessageEnum.女神之力.ToString(), 1);
        }
        else
        {
            icon.sprite = defaultIcon;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (PropTips.Instance == null)
        {
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        }
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2)transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}
