/*
 * Drives a skill panel with two modes chosen by toggles: extracting selected skill items into
 * skill points, and charging points into one chosen skill to raise its exp. Static reactive
 * properties hold the pending extraction total, the points charged and the chosen skill. Their
 * subscriptions here redraw texts and enable the start buttons. Charged points leave the player's
 * skill point total at once and are refunded on reset, skill change, close or extract request.
 * Refresh rebuilds the skill list for the current job type into a pool of item views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UniRx;
using DG.Tweening;
using System.Text;

public class MagicalRingSystem : MUIBase
{
    /// <summary>
    /// Points to be gained from ticked items, shown beside the current total. The extract button is
    /// enabled only when this is non-zero.
    /// </summary>
    public static ReactiveProperty<int> RestractSoulAmount;
    /// <summary>
    /// Points already taken from gameData.skillPoint but not yet applied to the chosen skill. They
    /// must go back to skillPoint whenever the charge is discarded.
    /// </summary>
    public static ReactiveProperty<long> UpgradeSoulAmount;
    public static ReactiveProperty<EquipData> currentSelectUngradeSkill;
    public Transform bagShowlayout;
    public Toggle extractBtn;
    public Toggle upgrateBtn;
    public Button startExtractBtn;
    public Button startUpgradeBtn;
    public List<EquipData> showSkills;
    public Button resetSelectBtn;
    public GameObject skillObj;
    public MagicalSkillItem upgrateSkillItem;
    public Animator ani;
    public Text soulAmountText;
    public CanvasGroup extractPanel, upgradePanel;
    public string[] aus;
    public Text skillLevelUpDes;
    public Button chargingSkill;
    public Button lowchargingSkill;
    public Text currentchargingSP;
    public int showType = 5;
    /// <summary>
    /// Cleared by RefreshLevelInfo once the charge would reach max level, blocking further charge
    /// clicks.
    /// </summary>
    private bool needCharging = true;
    public GameTypes.JobType currentType;
    /// <summary>
    /// Pool of item views, only grown in CreateItems, so it can hold more views than showSkills has
    /// entries.
    /// </summary>
    public List<MagicalSkillInterator> Interators = new List<MagicalSkillInterator>();

    public override void OnAwake()
    {
        base.OnAwake();
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable().Subscribe(value =>
        {
            Close();
        }).AddTo(this);

        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.OnSubSystemOpen, this, OnSubSystemOpen);
        command.AddMessage(Commands.OnMagicalSkillClick, this, OnMagicalSkillClick);
        command.AddMessage(Commands.WantExtractSkills, this, OnWantExtractSkills);
        command.AddMessage(Commands.ResetMagicalSkillUpgrate, this, ResetUpgrate);
        command.AddMessage(Commands.ShowSkillGroupType, this, OnRefreshSkills);
        RestractSoulAmount = new ReactiveProperty<int>(0);
        // Subscribing emits the current 0 at once, so the text is drawn and the extract button
        // disabled from the start.
        RestractSoulAmount.Subscribe(value =>
        {
            soulAmountText.text = $"{FacadeMgr.gameData.skillPoint.Value.ToString()} + <color=#00ff00>{value}</color>";
            startExtractBtn.interactable = value != 0;
        }).AddTo(this);

        UpgradeSoulAmount = new ReactiveProperty<long>();
        currentSelectUngradeSkill = new ReactiveProperty<EquipData>().AddTo(this);

        // A null selection shows the placeholder exp text and clears the description before
        // SetView hides the item.
        currentSelectUngradeSkill.Subscribe(value =>
        {
            if (value == null)
            {
                upgrateSkillItem.exp.text = Localization.Get(90138);
                skillLevelUpDes.text = "";
            }
            upgrateSkillItem.SetView(value);
        }).AddTo(this);

        UpgradeSoulAmount.Subscribe(value =>
        {
            RefreshLevelInfo(value);
            currentchargingSP.text = value.ToString();
        }).AddTo(this);

        showSkills = new List<EquipData>();

        upgrateBtn.OnValueChangedAsObservable().Subscribe(x =>
        {
            if (x)
            {
                // Only the on event acts. It swaps interactivity and raycast blocking between the
                // two canvas groups and cross-fades them over 0.5s.
                upgradePanel.interactable = upgradePanel.blocksRaycasts = x;
                extractPanel.blocksRaycasts = extractPanel.interactable = !x;
                upgradePanel.DOFade(x ? 1 : 0, 0.5f);
                extractPanel.DOFade(x ? 0 : 1, 0.5f);
                UpgradeSoulAmount.Value = 0;
                foreach (var item in Interators)
                {
                    item.mode = MagicalSkillInterator.ExtractMode.WantUpgrade;
                }
                upgrateSkillItem.expFill.fillAmount = 0;
                currentSelectUngradeSkill.Value = null;
                Refresh();
            }
        }).AddTo(this);

        extractBtn.OnValueChangedAsObservable().Subscribe(x =>
        {
            if (x)
            {
                upgradePanel.interactable = upgradePanel.blocksRaycasts = !x;
                extractPanel.blocksRaycasts = extractPanel.interactable = x;
                extractPanel.DOFade(x ? 1 : 0, 0.5f);
                upgradePanel.DOFade(x ? 0 : 1, 0.5f);
                // ResetUpgrate refunds any charge before the chosen skill is cleared.
                ResetUpgrate();
                foreach (var item in Interators)
                {
                    item.mode = MagicalSkillInterator.ExtractMode.Sell;
                }
                Refresh();
            }
        }).AddTo(this);
        startExtractBtn.interactable = false;
        startExtractBtn.OnClickAsObservable().Subscribe(x =>
        {
            StartExtractSkills();
        }).AddTo(this);
        startUpgradeBtn.interactable = false;
        startUpgradeBtn.OnClickAsObservable().Subscribe(x =>
        {
            UpgrateSkill();
        }).AddTo(this);
        // Unticks every item, refunds any charge and zeroes the pending extraction.
        resetSelectBtn.OnClickAsObservable().Subscribe(x =>
        {
            foreach (var item in Interators)
            {
                item.clicked.Value = false;
            }
            ResetUpgrate();
            RestractSoulAmount.Value = 0;
        }).AddTo(this);

        chargingSkill.OnClickAsObservable().Subscribe(x =>
        {
            // Each click moves one point from the player's total into the charge. It is ignored
            // with no chosen skill, a skill at MaxLevel, a charge already reaching max
            // (needCharging false), or an empty total.
            if (currentSelectUngradeSkill.Value == null)
                return;
            var com = currentSelectUngradeSkill.Value.GetProp();
            if (currentSelectUngradeSkill.Value.Lv == com.MaxLevel)
                return;
            if (!needCharging)
                return;
            if (FacadeMgr.gameData.skillPoint.Value > 0)
            {
                UpgradeSoulAmount.Value++;
                FacadeMgr.gameData.skillPoint.Value--;
            }
        }).AddTo(this);

        // Undoes one charge click by returning a point to the total.
        lowchargingSkill.OnClickAsObservable().Subscribe(x =>
        {
            if (UpgradeSoulAmount.Value > 0)
            {
                UpgradeSoulAmount.Value--;
                FacadeMgr.gameData.skillPoint.Value++;
            }
        }).AddTo(this);
    }

    private void OnRefreshSkills(object[] parms)
    {
        // parms[0] is the job type that filters the list; pending extraction ticks are cleared
        // before the rebuild.
        currentType =(GameTypes.JobType) Utility.CTInt(parms[0]);
        ResetWithDraw();
        Refresh();
    }

    private void OnCanvasTopUIChanged(object[] parms)
    {
        if (parms.Length >= 1 && parms[0] == this)
        {
            return;
        }
        Refresh(parms);
    }

    /// <summary>
    /// Refunds any charged points to the player's total, then clears the selection, which also
    /// resets the item view through its subscription.
    /// </summary>
    private void ResetUpgrate(params object[] parms)
    {
        if (UpgradeSoulAmount.Value > 0)
        {
            FacadeMgr.gameData.skillPoint.Value += UpgradeSoulAmount.Value;
        }
        UpgradeSoulAmount.Value = 0;
        currentSelectUngradeSkill.Value = null;
    }

    /// <summary>
    /// With no charge, shows the skill's stored level progress. Otherwise it asks the prop which
    /// level Exp plus the charge would reach and previews that level's exp and description. It runs
    /// on every charge change and after a skill is chosen.
    /// </summary>
    public void RefreshLevelInfo(long value)
    {
        if (currentSelectUngradeSkill.Value == null)
            return;

        var current = currentSelectUngradeSkill.Value;
        var com = current.GetProp();
        var currentLv = current.Lv;
        int nextExp = 0;
        int currentExp = 0;
        var skillgroup = current.GetSkillGroup();

        if (value == 0)
        {
            upgrateSkillItem.Lv.text = currentLv.ToString();
            upgrateSkillItem.exp.text = string.Format(Localization.Get(90139) + "Exp: {2} / {3}"
                    , currentLv, com.MaxLevel, current.currentLevelExp, current.nextLevelExp);
            upgrateSkillItem.expFill.fillAmount = current.currentLevelExp * 1.0f / current.nextLevelExp;
            skillLevelUpDes.text = currentSelectUngradeSkill.Value.GetSkillDes();
            needCharging = true;
        }
        else
        {
            // The long charge is narrowed to int. GetCurrentLevel returns the reachable level and
            // fills the exp within it and the exp it needs.
            var CurrentMaxlevel = com.GetCurrentLevel(current.Exp + (int)value, out currentExp, out nextExp); ;
            // A charge that reaches MaxLevel fills the bar and stops further charging.
            if (CurrentMaxlevel == com.MaxLevel)
            {
                upgrateSkillItem.Lv.text = currentLv.ToString();
                upgrateSkillItem.exp.text = string.Format(Localization.Get(90140), com.ShowName);
                needCharging = false;
                upgrateSkillItem.expFill.fillAmount = 1;
            }
            else
            {
                upgrateSkillItem.Lv.text = currentLv.ToString();
                // Format args: {0} current level, {1} levels gained, {2} max level, {3} exp in the
                // reached level, {4} exp needed. For example, level 3 charged to level 5 gives {1}
                // = 2.
                upgrateSkillItem.exp.text = string.Format(Localization.Get(90141) + "Exp: <color=#00ff00>{3}</color>/ {4}", currentLv, CurrentMaxlevel - currentLv, com.MaxLevel, currentExp, nextExp);
                upgrateSkillItem.expFill.fillAmount = currentExp * 1.0f / nextExp;
                needCharging = true;
            }
            StringBuilder strB = new StringBuilder();
            strB.AppendLine(skillgroup.GetSkillDes(CurrentMaxlevel));
            skillLevelUpDes.text = strB.ToString();
        }

        // Upgrade needs a non-zero charge on a skill below MaxLevel. A skill already at max then
        // gets its texts overwritten below.
        startUpgradeBtn.interactable = value != 0 && currentLv != com.MaxLevel;
        if (currentLv == com.MaxLevel)
        {
            upgrateSkillItem.exp.text = string.Format(Localization.Get(90142), com.ShowName);
            upgrateSkillItem.expFill.fillAmount = 1;
            needCharging = false;
        }
    }

    /// <summary>
    /// Collects ticked items with data, credits the pending total through ChangeCurrency and
    /// removes each item's whole num. It then broadcasts ChangePropInfo, which rebuilds the list
    /// here through Refresh, before unticking all and zeroing the total.
    /// </summary>
    void StartExtractSkills()
    {
        List<EquipData> d = new List<EquipData>();
        foreach (var item in Interators)
        {
            if (item.clicked.Value && item.data.Value != null)
            {
                d.Add(item.data.Value);
            }
        }

        FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, RestractSoulAmount.Value);
        foreach (var item in d)
        {
            FacadeMgr.gameData.RemoveEquip(item.id, item.num);
        }
        command.SendMessage(Commands.ChangePropInfo, this);
        foreach (var item in Interators)
        {
            item.clicked.Value = false;
        }
        RestractSoulAmount.Value = 0;
        ShowCombineAudio();
    }

    private void OnMagicalSkillClick(object[] parms)
    {
        EquipData currentSkillItem = parms[0] as EquipData;
        // Clicking the skill already chosen does nothing, so its charge is kept.
        if (currentSkillItem == currentSelectUngradeSkill.Value)
            return;
        if (UpgradeSoulAmount.Value > 0)
        {
            FacadeMgr.gameData.skillPoint.Value += UpgradeSoulAmount.Value;
        }
        UpgradeSoulAmount.Value = 0;
        currentSelectUngradeSkill.Value = currentSkillItem;

        // Setting the charge to 0 notifies nothing when it is already 0, and at that point the old
        // skill was still chosen. This call redraws the info for the new skill.
        RefreshLevelInfo(UpgradeSoulAmount.Value);
    }

    private void OnSubSystemOpen(object[] parms)
    {
        // Open broadcasts with itself as parms[0], so this panel closes only when a different
        // subsystem opens.
        if (parms[0] != this)
        {
            Close();
        }
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        // Refunds the charge and clears extraction ticks so nothing is left pending while closed.
        ResetUpgrate();
        ResetWithDraw();
    }

    private void ResetWithDraw(params object[] parms)
    {
        RestractSoulAmount.Value = 0;
        foreach (var item in Interators)
        {
            item.clicked.Value = false;
        }
    }

    /// <summary>
    /// Refunds any charge and puts every item view into upgrade mode before rebuilding.
    /// </summary>
    void OnWantExtractSkills(object[] parms)
    {
        if (UpgradeSoulAmount.Value > 0)
        {
            FacadeMgr.gameData.skillPoint.Value += UpgradeSoulAmount.Value;
        }
        UpgradeSoulAmount.Value = 0;
        foreach (var item in Interators)
        {
            item.mode = MagicalSkillInterator.ExtractMode.WantUpgrade;
        }
        Refresh();
    }

    /// <summary>
    /// Applies the whole charge as exp to the chosen skill. The points were taken from the total
    /// when charged, so only the pending count is zeroed.
    /// </summary>
    void UpgrateSkill()
    {
        foreach (var item in Interators)
        {
            item.clicked.Value = false;
        }
        if (currentSelectUngradeSkill.Value != null)
        {
            currentSelectUngradeSkill.Value.Exp += (int)UpgradeSoulAmount.Value;
            UpgradeSoulAmount.Value = 0;
            command.SendMessage(Commands.ChangePropInfo, this);
        }
        ShowCombineAudio();
    }
    void OnChangePropInfo(object[] parms)
    {
        Refresh(parms);
    }
    void Refresh(params object[] parms)
    {
        // Skipped while the panel is inactive; Open refreshes again when shown.
        if (!gameObject.activeSelf)
            return;
        showSkills.Clear();
        foreach (var item in FacadeMgr.gameData.props)
        {
            var com = item.Value.GetProp();
            // Keeps props of function GameTypes.PropFuc.技能 whose jobRequired matches currentType
            // through BinaryEnum.
            if (com.propfuc == GameTypes.PropFuc.技能 && Utility.BinaryEnum((int)com.jobRequired,currentType))
            {
                showSkills.Add(item.Value);
            }
        }

        // Sorted by absolute ownerId descending, then by quality descending.
        showSkills = showSkills.OrderByDescending(x => Mathf.Abs(x.ownerId)).ThenByDescending(x => x.GetProp().quality).ToList();
        CreateItems();

        command.SendMessage(Commands.TipObjExit, this);
    }

    /// <summary>
    /// Instantiates views only for the shortfall. For example, 7 skills and 5 views adds 2. Extra
    /// views are cleared with null, and the first showSkills.Count views are then rebound in order.
    /// </summary>
    void CreateItems()
    {
        var result = showSkills.Count - Interators.Count;
        if (result > 0)
        {
            for (int i = 0; i < result; i++)
            {
                var obj = ResourceMgr.CreateUIPrefab(skillObj, bagShowlayout, false);
                Interators.Add(obj.GetComponent<MagicalSkillInterator>());
            }
        }
        else if (result < 0)
        {
            // Starts at showSkills.Count - 1. For example, with 3 skills and 5 views, i runs 2, 3,
            // 4, and index 2 is rebound in the next loop. The i >= 0 check covers an empty list,
            // where the start is -1.
            for (int i = Interators.Count + result - 1; i < Interators.Count; i++)
            {
                if (i >= 0)
                {
                    Interators[i].SetView(null);
                }
            }
        }
        for (int i = 0; i < showSkills.Count; i++)
        {
            Interators[i].SetView(showSkills[i]);
        }
    }



    public override void Open(params object[] parms)
    {
        // Broadcast first so other subsystems close before this one opens and refreshes.
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        Refresh(parms);
    }

    /// <summary>
    /// Creates a 2D audio for each clip name in aus, all started together.
    /// </summary>
    public void ShowCombineAudio()
    {
        for (int i = 0; i < aus.Length; i++)
        {
           SoundManager.Create2DAudio( aus[i],false);
        }
    }
}
