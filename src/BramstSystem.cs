/*
 * Lets the player pour skill points into one selected item of the chosen type as pending
 * experience, preview the level it would reach, then commit it. Points move one at a time from
 * gameData.skillPoint into the static UpgradeGoldAmount. They flow back when the pending amount is
 * reset, a new item is picked or the panel closes. Each change to that amount re-runs
 * RefreshLevelInfo, which redraws the preview and sets needCharging to stop charging at the top
 * level. Refresh rebuilds the item list from gameData.props and pools one BramstInterator per
 * entry.
 */
using Coffee.UIEffects;
using Lean.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static GameTypes;

public class BramstSystem : MUIBase
{

    /// <summary>
    /// Skill points charged into the selected item. They have already been taken from
    /// gameData.skillPoint, so every path that drops them must add them back. It is static and
    /// re-created in each OnAwake.
    /// </summary>
    public static ReactiveProperty<int> UpgradeGoldAmount;
    public static ReactiveProperty<EquipData> currentSelectUngradeEquip;
    public Transform bagShowlayout;
    public Button startUpgradeBtn;
    public List<BramstInterator> Interators = new List<BramstInterator>();
    public List<EquipData> showSkills;
    public Button resetSelectBtn;
    public GameObject skillObj;
    public BramstPropItem upgrateSkillItem;
    /// <summary>
    /// False once the previewed level reaches MaxLevel, which stops the charge button from adding
    /// more points.
    /// </summary>
    private bool needCharging = true;
    private Dictionary<string, AudioSource> Sources = new Dictionary<string, AudioSource>();
    public Animator ani;
    public CanvasGroup upgradePanel;
    public string[] aus;
    public Text skillLevelUpDes;
    public Text goldCostText;
    public PropFuc selectType;
    public Button chargingSkill;
    public Button lowchargingSkill;
    public override void OnAwake()
    {
        base.OnAwake();
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable().Subscribe(value =>
        {
            Close();
        }).AddTo(this);

        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.OnUngradePropClick, this, OnMagicalSkillClick);
        command.AddMessage(Commands.ResetBramstProps, this, ResetUpgrate);
        command.AddMessage(Commands.ShowBramstType, this, OnShowBramstType);

        UpgradeGoldAmount = new ReactiveProperty<int>();
        currentSelectUngradeEquip = new ReactiveProperty<EquipData>().AddTo(this);
        // A null selection shows the placeholder text and clears the description; the item view is
        // updated with the value either way.
        currentSelectUngradeEquip.Subscribe(value =>
        {
            if (value == null)
            {
                upgrateSkillItem.exp.text = Localization.Get(90138);
                skillLevelUpDes.text = "";
            }
            upgrateSkillItem.SetView(value);
        }).AddTo(this);
        // Every change to the pending amount, including a reset to zero, redraws the level
        // preview; setting the same value again does not notify.
        UpgradeGoldAmount.Subscribe(value =>
        {
            RefreshLevelInfo(value);
            goldCostText.text = value.ToString();
        }).AddTo(this);
        showSkills = new List<EquipData>();
        startUpgradeBtn.interactable = false;
        startUpgradeBtn.OnClickAsObservable().Subscribe(x =>
        {
            UpgrateSkill();
        }).AddTo(this);
        resetSelectBtn.OnClickAsObservable().Subscribe(x =>
        {
            ResetUpgrate(null);
        }).AddTo(this);
        // Adds one point per click; for example, skillPoint 3 and pending 0 become 2 and 1.
        // Ignored with no selection, at MaxLevel, while the preview already sits at MaxLevel, or
        // with no points left.
        chargingSkill.OnClickAsObservable().Subscribe(x =>
        {
            if (currentSelectUngradeEquip.Value == null) return;
            PropConfig prop = currentSelectUngradeEquip.Value.GetProp();
            if (currentSelectUngradeEquip.Value.Lv == prop.MaxLevel) return;
            if (!needCharging) return;
            if (FacadeMgr.gameData.skillPoint.Value > 0)
            {
                UpgradeGoldAmount.Value += 1;
                FacadeMgr.gameData.skillPoint.Value -= 1;
            }

        }).AddTo(this);
        // Undoes one charge and returns the point; does nothing when nothing is pending.
        lowchargingSkill.OnClickAsObservable().Subscribe(x =>
        {
            if (UpgradeGoldAmount.Value > 0)
            {
                UpgradeGoldAmount.Value -= 1;
                FacadeMgr.gameData.skillPoint.Value += 1;
            }

        }).AddTo(this);

    }

    private void OnShowBramstType(object[] parms)
    {
        // parms[0] holds the item category as a number, and only items whose propfuc matches it
        // are listed.
        selectType = (PropFuc)Utility.CTInt(parms[0]);
        Refresh(parms);
    }

    /// <summary>
    /// Refunds all pending points before zeroing, so a reset never loses points; also clears the
    /// selection.
    /// </summary>
    private void ResetUpgrate(object[] parms)
    {
        if (UpgradeGoldAmount.Value > 0)
        {
            FacadeMgr.gameData.skillPoint.Value += UpgradeGoldAmount.Value;
        }

        UpgradeGoldAmount.Value = 0;
        currentSelectUngradeEquip.Value = null;
    }

    public void SetGoldView(long value)
    {
        // Green only when the player holds strictly more skill points than value, so 5 points
        // against a cost of 5 shows red. The value is kept in costGold.
        goldCostText.text = string.Format("<color=#{0}>{1}</color>", (FacadeMgr.gameData.skillPoint.Value > value ? "00ff00" : "ff0000"), value);
        costGold = value;
    }

    /// <summary>
    /// Previews the level the selected item would reach with value extra experience. With value 0
    /// it shows the current level and progress. Otherwise GetCurrentLevel on Exp plus value gives
    /// the projected level, and its out parameters give the progress within that level and the
    /// level's span; 40 of 100 fills the bar to 0.4. Items already at MaxLevel get the maxed text
    /// and a zero cost, which overrides both branches.
    /// </summary>
    public void RefreshLevelInfo(int value)
    {
        if (currentSelectUngradeEquip.Value == null) return;
        EquipData equip = currentSelectUngradeEquip.Value;
        PropConfig prop = equip.GetProp();
        int orignalLevel = equip.Lv;
        int before_level_exp = 0;
        int endlevel_exp = 0;
        if (value == 0)
        {
            upgrateSkillItem.Lv.text = orignalLevel.ToString();
            upgrateSkillItem.exp.text = string.Format(Localization.Get(90139) + "Exp: {2} / {3}", orignalLevel, prop.MaxLevel, equip.currentLevelExp, equip.nextLevelExp);
            upgrateSkillItem.expFill.fillAmount = equip.currentLevelExp / (float)equip.nextLevelExp;
            skillLevelUpDes.text = Utility.GetAllEquipDes(equip, value).ToString();
            SetGoldView(equip.GetLevelUpGold(equip.Lv));
            needCharging = true;

        }
        else
        {
            int dstLevel = prop.GetCurrentLevel(equip.Exp + value, out endlevel_exp, out before_level_exp);
            if (dstLevel == prop.MaxLevel)
            {
                upgrateSkillItem.Lv.text = orignalLevel.ToString();
                upgrateSkillItem.exp.text = string.Format(Localization.Get(90617), prop.ShowName);
                upgrateSkillItem.expFill.fillAmount = 1;
                SetGoldView(equip.GetLevelUpGold(dstLevel));
                needCharging = false;
            }
            else
            {
                upgrateSkillItem.Lv.text = orignalLevel.ToString();
                // Placeholder 1 is the number of levels gained; 3 and 4 are the projected progress
                // and span.
                upgrateSkillItem.exp.text = string.Format(Localization.Get(90141) + "Exp: <color=#00ff00>{3}</color>/ {4}", orignalLevel, dstLevel - orignalLevel, prop.MaxLevel, endlevel_exp, before_level_exp);
                SetGoldView(equip.GetLevelUpGold(dstLevel));
                upgrateSkillItem.expFill.fillAmount = endlevel_exp / (float)before_level_exp;
                needCharging = true;
            }
            skillLevelUpDes.text = Utility.GetAllEquipDes(equip, value).ToString();
        }
        // Committing needs pending points and an item below MaxLevel.
        startUpgradeBtn.interactable = value != 0 && orignalLevel != prop.MaxLevel;
        if (orignalLevel == prop.MaxLevel)
        {
            upgrateSkillItem.exp.text = string.Format(Localization.Get(90142), prop.ShowName);
            upgrateSkillItem.expFill.fillAmount = 1;
            SetGoldView(0);
            needCharging = false;
        }
    }

    /// <summary>
    /// Picking a new item refunds the points charged into the previous one.
    /// </summary>
    void OnMagicalSkillClick(object[] parms)
    {
        currentSelectUngradeEquip.Value = parms[0] as EquipData;
        if (UpgradeGoldAmount.Value > 0)
        {
            FacadeMgr.gameData.skillPoint.Value += UpgradeGoldAmount.Value;
        }

        UpgradeGoldAmount.Value = 0;
        Refresh(parms);
        // Called directly because setting the amount to 0 does not notify when it was already 0.
        RefreshLevelInfo(UpgradeGoldAmount.Value);
    }

    private long costGold;

    /// <summary>
    /// Commits the pending points. It removes every checked entry from the inventory, unchecks all
    /// entries, adds the pending amount to the item's Exp and zeroes it. Exp is raised before
    /// zeroing, so the preview redrawn by that change reads the new experience. ChangePropInfo is
    /// also handled here and triggers Refresh.
    /// </summary>
    void UpgrateSkill()
    {
        EquipData equip = currentSelectUngradeEquip.Value;
        if (equip == null) return;
        PropConfig prop = equip.GetProp();

        int dstLevel = equip.Lv;
        int before_level_exp = 0;
        int endlevel_exp = 0;
        dstLevel = prop.GetCurrentLevel(equip.Exp + UpgradeGoldAmount.Value, out endlevel_exp, out before_level_exp);

        List<EquipData> showList = new List<EquipData>();
        foreach (var item in Interators)
        {
            if (item.clicked.Value)
            {

                showList.Add(item.data.Value);
            }
        }

        foreach (var item in showList)
        {
            FacadeMgr.gameData.RemoveEquip(item.id, item.num, false);
        }

        foreach (var item in Interators)
        {
            item.clicked.Value = false;
        }
        if (currentSelectUngradeEquip.Value != null)
        {
            currentSelectUngradeEquip.Value.Exp += UpgradeGoldAmount.Value;
            UpgradeGoldAmount.Value = 0;
            command.SendMessage(Commands.ChangePropInfo, this);
        }
        SetGoldView(0);
        ShowCombineAudio();
    }
    void OnChangePropInfo(object[] parms)
    {
        Refresh(parms);
    }

    /// <summary>
    /// Does nothing while the GameObject is inactive. Lists items of selectType, leaving out god
    /// items and one excluded id. They are ordered by absolute ownerId, then ascending quality,
    /// then descending equipLevel.
    /// </summary>
    private void Refresh(params object[] parms)
    {
        if (!gameObject.activeSelf) return;
        showSkills.Clear();

        foreach (var item in FacadeMgr.gameData.props)
        {
            PropConfig prop = item.Value.GetProp();
            if (prop.propfuc != selectType) continue;
            if (prop.isGodProp) continue;
            if (prop.Id.Equals("641")) continue;
            showSkills.Add(item.Value);
        }
        showSkills = showSkills.OrderBy(x => Mathf.Abs(x.ownerId)).ThenBy(x => x.GetProp().quality).ThenByDescending(x => x.GetProp().equipLevel).ToList();
        CreateItems();
        command.SendMessage(Commands.TipObjExit, this);
    }

    /// <summary>
    /// Reuses pooled entries and instantiates only the shortfall; surplus entries get a null view
    /// and are never removed. With 5 entries and 3 items, dir is −2, so entries 2 to 4 are cleared
    /// and entries 0 to 2 are refilled. With no items the start index is −1, which the guard skips.
    /// </summary>
    void CreateItems()
    {
        int dir = showSkills.Count - Interators.Count;
        if (dir > 0)
        {
            for (int i = 0; i < dir; i++)
            {
                var go = ResourceMgr.CreateUIPrefab(skillObj, bagShowlayout);
                Interators.Add(go.GetComponent<BramstInterator>());
            }
        }
        else if (dir < 0)
        {
            for (int i = Interators.Count + dir - 1; i < Interators.Count; i++)
            {
                if (i < 0) continue;
                Interators[i].SetView(null);
            }
        }

        for (int i = 0; i < showSkills.Count; i++)
        {
            Interators[i].SetView(showSkills[i]);
        }
    }

    /// <summary>
    /// Refresh runs last and does nothing unless the object is active by then.
    /// </summary>
    public override void Open(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        Refresh(parms);
    }

    public void ShowCombineAudio()
    {
        foreach (var audio in aus)
        {
            SoundManager.Create2DAudio(audio, true);
        }
    }


    /// <summary>
    /// Refunds any pending points before the panel closes.
    /// </summary>
    public override void Close(params object[] parms)
    {
        ResetUpgrate(null);
        base.Close(parms);

    }
}
