/*
 * Shows one god equipment item with its icon, quality-coloured name, experience bar and equipped
 * mark. The add and sub buttons move one skill point into or out of the item's Exp and broadcast
 * LevelUpGodProp or LevelDownGodProp. Hovering the icon shows a tip, and clicking it makes the
 * item the equipped god weapon. pc is refreshed in OnValueChanged, and the add button reads it for
 * the level cap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GodEquipInterator : ItemInterator<EquipData>, IShowLevelTip, IMarkTip, IShowQualityTip
{
    protected PropConfig pc;

    public Image lv;
    public Text nameText;
    public Button add;
    public Button sub;
    public Text expText;
    public GameObject equiped;

    EventListener _eventListener;
    
    protected override void OnAwake()
    {
        base.OnAwake();
        // A click spends one skill point only when an item is present, a point is available and Lv
        // is below pc.MaxLevel.
        add.onClick.AddListener(() =>
        {
            if (data.Value == null)
                return;

            if (FacadeMgr.gameData.skillPoint.Value <= 0)
                return;

            if (data.Value.Lv == pc.MaxLevel)
                return;
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, -1);

            data.Value.Exp += 1;
            FacadeMgr.BoardMessage(Commands.LevelUpGodProp, this, this);
        });
        
        sub.onClick.AddListener(() =>
        {
            if (data.Value == null)
                return;

            // At Exp zero no point is refunded.
            if (data.Value.Exp == 0)
                return;

            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 1);

            data.Value.Exp -= 1;
            FacadeMgr.BoardMessage(Commands.LevelDownGodProp, this, this);
        });
    }
    public override void OnValueChanged(EquipData value)
    {
        if (value == null)
        {
            HideInterator();
            return;
        }
        pc = value.GetProp();

        if (pc == null || icon == null)
            return;


        // Listeners are attached only once per icon. They read data.Value when they fire, so they
        // follow whatever item the slot holds at that moment.
        if (!icon.GetComponent<EventListener>())
        {
            _eventListener = EventListener.Get(icon.gameObject);
            _eventListener.onEnter = delegate (PointerEventData e)
            {
                // The tips prefab is created on the first hover if no PropTips instance exists.
                if (PropTips.Instance == null)
                    ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
                if (data == null)
                    return;
                FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value,
                    (Vector2)transform.position);
            };
            _eventListener.onExit = delegate (PointerEventData e) { FacadeMgr.BoardMessage(Commands.TipObjExit, this); };
            _eventListener.onClick = delegate (PointerEventData e)
            {
                FacadeMgr.gameData.godBattleData.equipGodWeapon = data.Value;

                FacadeMgr.BoardMessage(Commands.GodWeaponChanged, this);
            };
        }

        icon.sprite = pc.Icon;
        // At max level a localized text replaces the exp counter.
        expText.text = value.Lv == pc.MaxLevel ? Localization.Get(90095) : $"{value.currentLevelExp}/{value.nextLevelExp}";
        // The float cast avoids integer division, so 3 of 10 exp fills 0.3, not 0.
        lv.fillAmount = value.currentLevelExp / (float)value.nextLevelExp;
        nameText.text = $"<color=#{ColorMgr.GetPropQualityHex(pc.quality)}>{pc.ShowName}</color>";
        equiped.SetActive(FacadeMgr.gameData.godBattleData.equipGodWeapon == value);
        ShowInterator();
    }

    /// <summary>
    /// These empty overrides replace the base pointer handling, so interaction goes through the
    /// icon's EventListener instead.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
    }
}
