/*
 * Runs the forging panel: it lists the recipes the player may craft, shows the materials of a
 * selected recipe and performs the craft. Refresh and RefreshUI filter and sort the recipe configs
 * into showForges and showForgeMats, then bind them to pooled ForgeInterator items.
 * OnForgePropClick delivers a check result and the clicked item, which OnForgeClick stores in
 * result and uses to fill the material slots and the NumberPicker. The forge button then calls
 * StartCombine, which may ask for confirmation before OnCombine consumes materials, grants the
 * product and broadcasts ChangePropInfo, so the panel rebuilds and re-selects the last clicked
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static GameTypes;

public class ForgeSystem : MUIBase
{
    /// <summary>
    /// RefreshUI casts showType to PropFuc, so it picks which product function an equipment recipe
    /// must have to be listed; Refresh overwrites it from the first message parameter.
    /// </summary>
    public int showType = 8;
    public Transform bagShowlayout;
    public Transform forgeMatLayout;
    public Transform materialsLayout;
    public Button forgeBtn;
    public Text combineName;
    /// <summary>
    /// Maps a prop id to the list item that shows it. ReFindAllForges rebuilds it on every
    /// RefreshUI, and the hover and material-click handlers use it to find an item from a
    /// PropConfig.
    /// </summary>
    public Dictionary<string, ForgeInterator> ForgeInterators = new Dictionary<string, ForgeInterator>();
    public List<ForgeConfig> showForges;
    public List<ForgeConfig> showForgeMats;
    public GameObject materialObj;
    public GameObject forgeObj;
    public AudioClip[] aus;
    public ForgeCombinedInterator ForgeCombinedInterator;
    public NumberPicker NumberPicker;
    /// <summary>
    /// Holds the check result of the last clicked recipe. StartCombine and OnCombine act on it, so
    /// OnForgeClick has to set it first.
    /// </summary>
    private GameDataMgr.ForgeCheckResult result;

    /// <summary>
    /// Pooled material slots, grown on demand in OnForgeClick and hidden with SetView(null) when a
    /// recipe needs fewer; they are never destroyed.
    /// </summary>
    private List<ForgeMaterialItem> MaterialItems = new List<ForgeMaterialItem>();
    /// <summary>
    /// Interators pools the equipment recipe items under forgeMatLayout and Interators2 the
    /// material recipe items under bagShowlayout; both are reused across refreshes.
    /// </summary>
    public List<ForgeInterator> Interators = new List<ForgeInterator>();
    public List<ForgeInterator> Interators2 = new List<ForgeInterator>();
    public Animator ani;

    public override void OnAwake()
    {
        base.OnAwake();
        var allForges = ConfigInfo.ForgeConfigs.Count;
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable().Subscribe((value) => { Close(); }).AddTo(this);
        command.AddMessage(Commands.ShowForgeType, this, this.Refresh);
        command.AddMessage(Commands.OnForgePropClick, this, this.OnForgeClick);
        command.AddMessage(Commands.ChangePropInfo, this, this.OnChangePropInfo);
        command.AddMessage(Commands.OnSubSystemOpen, this, this.OnSubSystemOpen);
        command.AddMessage(Commands.OnForgeMatClick, this, this.OnMatClick);
        command.AddMessage(Commands.OnForgeMatHover, this, this.OnForgeMatHover);
        command.AddMessage(Commands.OnForgeMatHoverLeave, this, this.OnForgeMatHoverLeave);

        showForges = new List<ForgeConfig>();
        showForgeMats = new List<ForgeConfig>();
        ForgeCombinedInterator.HideInterator();
        forgeBtn.OnClickAsObservable().Subscribe(x =>
        {
            // The count comes from NumberPicker.num, which parses the input field and caps it at
            // Max; a count of zero, for example when Max is 0, blocks the craft.
            if (NumberPicker.num >= 1)
            {
                if (currentForge != null)
                {
                    // Only products whose propfuc is 素材 may be crafted in bulk; any other product
                    // is forced to a count of one.
                    if (currentForge.GetCombineProp().propfuc != PropFuc.素材)
                    {
                        NumberPicker.num = 1;
                    }
                    StartCombine(NumberPicker.num);
                }
            }
        }).AddTo(this);
        NumberPicker.gameObject.SetActive(false);
    }

    private void OnForgeMatHoverLeave(object[] parms)
    {
        Utility.HideArrow();
    }

    private void OnForgeMatHover(object[] parms)
    {
        // Hover and click messages carry a PropConfig; if no listed item shows that prop id,
        // nothing happens.
        if (parms.Length >= 1)
        {
            if (parms[0] is PropConfig pc)
            {
                if (ForgeInterators.ContainsKey(pc.Id))
                {
                    Utility.CreateArrowing(ForgeInterators[pc.Id].transform, "PickArrow");
                }
            }
        }
    }

    private void OnMatClick(object[] parms)
    {
        if (parms.Length >= 1)
        {
            if (parms[0] is PropConfig pc)
            {
                if (ForgeInterators.ContainsKey(pc.Id))
                {
                    // Clicking a material forwards to the matching list item's own onClick, so it
                    // behaves as if that recipe item had been clicked.
                    ForgeInterators[pc.Id].onClick.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Open sets this whenever it receives at least one parameter. It hides equipment recipes above
    /// 史诗 quality and replaces a showType of 0 with 1201.
    /// </summary>
    private bool skipAllqualityedProps;

    /// <summary>
    /// 开始合成
    /// </summary>
    private bool StartCombine(int num)
    {
        // Returns false when no recipe is selected, when the check failed (after a pop-up) or when
        // CompareForge returns true. Otherwise it returns true, even while the craft still waits
        // on the confirmation dialog.
        if (result != null)
        {
            if (!result.result)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90131));
                return false;
            }
            else
            {
                // walkThrough stays true only if every material entry has NoNeedEnforceProp set;
                // entries without it are collected so the equipment in their wantRemoveEnforce can
                // be listed.
                var walkThrough = true;
                var randPropResults = new List<GameDataMgr.ForgeCheckResult.CheckPropResult>();
                foreach (var checkPropResult in result.CheckPropResults)
                {
                    walkThrough &= checkPropResult.NoNeedEnforceProp;
                    if (!checkPropResult.NoNeedEnforceProp)
                    {
                        randPropResults.Add(checkPropResult);
                    }
                }
                if (!walkThrough)
                {
                    var sbtip = new StringBuilder();
                    sbtip.AppendLine(Localization.Get(90132));
                    // CompareForge is checked in both branches, here before the list is built and
                    // in the else branch before combining; a true result cancels the craft either
                    // way.
                    if (Utility.Instance.CompareForge(result))
                    {
                        return false;
                    }
                    foreach (var randResult in randPropResults)
                    {
                        foreach (var hisId in randResult.wantRemoveEnforce)
                        {
                            var onEquip = FacadeMgr.gameData.GetEquip(hisId).GetProp();
                            sbtip.AppendLine(string.Format(Localization.Get(90133), onEquip.GetQualityColor(), onEquip.ShowName));
                        }
                    }
                    // The craft and its animation run only from the confirm callback; the cancel
                    // callback is null, so cancelling changes nothing.
                    FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                    {
                        ani.SetTrigger("StartCombine");
                        this.OnCombine(num);
                    }, null, Localization.Get(90134), 
                        sbtip.ToString(), Localization.Get(401252), Localization.Get(200297));
                }
                else
                {
                    if ((Utility.Instance.CompareForge(result)))
                    {
                        return false;
                    }
                    this.OnCombine(num);
                    ani.SetTrigger("StartCombine");
                }
            }
            return true;
        }

        return false;
    }

    private void OnSubSystemOpen(object[] parms)
    {
        // Closes this panel for every OnSubSystemOpen except the one whose parameter is this
        // panel, so opening another subsystem closes the forge.
        if (parms[0] != this)
        {
            Close();
        }
    }

    public void OnCombine(int wantnum)
    {
        // For each material, at most needAmount ids from wantRemove are passed to RemoveEquip,
        // each with needAmount × wantnum. For example, needAmount 2, wantnum 3 and three ids call
        // RemoveEquip on the first two ids with 6 each.
        foreach (var checkPropResult in result.CheckPropResults)
        {
            var amount = checkPropResult.needAmount;
            var walkThrough = 0;
            for (int i = 0; i < checkPropResult.wantRemove.Count; i++)
            {
                if (walkThrough >= amount)
                {
                    break;
                }
                var id = checkPropResult.wantRemove[i];
                FacadeMgr.gameData.RemoveEquip(id, checkPropResult.needAmount * wantnum);
                walkThrough++;
            }
        }
        // The stored recipe's combined prop is added wantnum times, and the same count is added to
        // ForgeTime.
        FacadeMgr.gameData.AddEquipByConfig(ForgeConfig.GetGonfig(result.forgeId).combinedProp, wantnum);
        FacadeMgr.gameData.ForgeTime += wantnum;
        var combineProp = ForgeConfig.GetGonfig(result.forgeId).GetCombineProp();
        // The else-if chain tries at most one achievement per craft, chosen by the product's
        // quality; any other quality unlocks none.
        if (combineProp.quality == QualityType.神迹)
        {
            FacadeMgr.UnLockAchievements("BKS_ACH_4");
        }
        else if (combineProp.quality == QualityType.传奇)
        {
            FacadeMgr.UnLockAchievements("BKS_ACH_3");
        }
        else if (combineProp.quality == QualityType.史诗)
        {
            FacadeMgr.UnLockAchievements("BKS_ACH_2");
        }
        else if (combineProp.quality == QualityType.卓越)
        {
            FacadeMgr.UnLockAchievements("BKS_ACH_1");
        }
        // This broadcast reaches OnChangePropInfo, which rebuilds the lists after the materials
        // have been consumed.
        command.SendMessage(Commands.ChangePropInfo, this);
    }

    private void OnChangePropInfo(object[] parms)
    {
        // A hidden panel ignores the message; Open calls Refresh again when the panel is shown.
        if (!gameObject.activeSelf)
        {
            return;
        }
        this.Refresh(parms);
        // After the rebuild, the last clicked item's handler is invoked again to restore the
        // selection.
        if (currentClick != null)
        {
            this.currentClick.onClick?.Invoke();
            Debug.Log(this.currentClick.onClick + this.currentClick.name);
        }
        RefreshUI();
    }

    /// <summary>
    /// 该物品是否是有可能有使用价值
    /// </summary>
    /// <param name="pc"></param>
    private bool ShowNumbnerPicker(PropConfig pc)
    {
        // The caches are cleared here, before OnForgeClick's material loop adds one entry per
        // material, so Max is computed from the current recipe only.
        NumberPicker.ResetCaches();
        var usefulps = (pc.propfuc == PropFuc.素材 || pc.propfuc == PropFuc.素材);
        NumberPicker.gameObject.SetActive(usefulps);
        return usefulps;
    }

    private ForgeInterator currentClick;
    private ForgeConfig currentForge;

    private void OnForgeClick(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // parms[0] must be a ForgeCheckResult, because result.forgeId is read right away, and
        // parms[1] the clicked ForgeInterator.
        this.result = parms[0] as GameDataMgr.ForgeCheckResult;
        currentClick = parms[1] as ForgeInterator;
        currentForge = ForgeConfig.GetGonfig(result.forgeId);
        // altered is slots minus materials. A negative value creates the missing slots and a
        // positive one hides the surplus from the end; for example, 5 slots and 3 materials hide
        // slots 4 and 3.
        var altered = MaterialItems.Count - result.CheckPropResults.Count;
        if (altered < 0)
        {
            for (int i = 0; i < Mathf.Abs(altered); i++)
            {
                MaterialItems.Add(ResourceMgr.CreateUIPrefab(materialObj, materialsLayout).GetComponent<ForgeMaterialItem>());
            }
        }
        else if (altered > 0)
        {
            altered = result.CheckPropResults.Count;
            for (int i = MaterialItems.Count - 1; i >= altered; i--)
            {
                MaterialItems[i].SetView(null);
            }
        }
        var usefulps = ShowNumbnerPicker(ConfigInfo.GetProp(result.pcId));
        for (int i = 0; i < result.CheckPropResults.Count; i++)
        {
            var checkResult = result.CheckPropResults[i];
            MaterialItems[i].SetView(checkResult);
            MaterialItems[i].ShowInterator();
            // Each SetData call adds that material's stock and need to the picker and recomputes
            // Max as the lowest craftable count so far.
            NumberPicker.SetData(MaterialItems[i], currentForge);
        }
        // For products that are not 素材 the picker is hidden and its number reset to 1.
        if (!usefulps)
        {
            NumberPicker.ResetNumber();
        }

        var combineP = ConfigInfo.GetProp(ForgeConfig.GetGonfig(result.forgeId).combinedProp);
        ForgeCombinedInterator.SetView(combineP);
        ForgeCombinedInterator.ShowInterator();
        // The product name and quality are put into a localized string and coloured by quality.
        SetPropName(string.Format(Localization.Get(90094), combineP.ShowName, GetQualityLocalization(combineP.quality)), combineP.GetQualityColor());
    }

    private void SetPropName(string name,Color color)
    {
        combineName.text = name;
        combineName.color = combineName.color = color;
    }

    private void Refresh(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Any exception while parsing the parameter aborts the refresh and leaves the lists
        // unchanged.
        try
        {
            if (parms != null && parms.Length > 0)
            {
                showType = Utility.CTInt(parms[0]);
            }
            if (this.skipAllqualityedProps && this.showType == 0)
            {
                showType = 1201;
            }
        }
        catch (System.Exception)
        {
            return;
        }

        RefreshUI();
    }

    private void RefreshUI()
    {
        showForges.Clear();
        showForgeMats.Clear();
        var f = (PropFuc)showType;
        // Material recipes are listed when their requireProp is empty or owned. Equipment recipes
        // must also match the showType function and, with skipAllqualityedProps set, have a
        // quality no higher than 史诗.
        foreach (var kw in ConfigInfo.MaterialForgeConfigs)
        {
            //判断需要物品是否有
            if (String.IsNullOrEmpty(kw.Value.requireProp) || FacadeMgr.gameData.ContainProp(kw.Value.requireProp))
            {
                showForgeMats.Add(kw.Value);
            }
        }
        foreach (var kw in ConfigInfo.EquipmentForgeConfigs)
        {
            var pc = ConfigInfo.GetProp(kw.Value.combinedProp);
            if (String.IsNullOrEmpty(kw.Value.requireProp) || FacadeMgr.gameData.ContainProp(kw.Value.requireProp))
            {
                if (!skipAllqualityedProps || pc.quality <= QualityType.史诗)
                {
                    if (pc.propfuc == f)
                    {
                        showForges.Add(kw.Value);
                    }
                }
            }
        }
        // Equipment recipes are sorted by jobtype, then equipLevel, both descending. Material
        // recipes are sorted by equipLevel descending, then propfuc ascending, then isCoin
        // descending.
        showForges = showForges.OrderByDescending(x => ConfigInfo.GetProp(x.combinedProp).jobtype).
            ThenByDescending(x => ConfigInfo.GetProp(x.combinedProp).equipLevel).ToList();
        showForgeMats = showForgeMats.OrderByDescending(x => ConfigInfo.GetProp(x.combinedProp).equipLevel).ThenBy(x => ConfigInfo.GetProp(x.combinedProp).propfuc).
            ThenByDescending(x => ConfigInfo.GetProp(x.combinedProp).isCoin).ToList();
        // Clearing the index before rebuilding drops entries for recipes that are no longer
        // listed.
        this.ForgeInterators.Clear();
        CreateItems();
        CreateItems2();
        ReFindAllForges();
        if (currentClick != null)
        {
            if (this.currentClick?.onClick != null)
            {
                currentClick.onClick.Invoke();
            }
        }
    }

    private void ReFindAllForges()
    {
        // Only active equipment items are indexed, while every material item is, including hidden
        // pooled ones. When both lists show the same prop id, the Interators2 entry wins because
        // it is indexed last.
        foreach (var item in Interators)
        {
            if (item.gameObject.activeSelf)
            {
                if (!this.ForgeInterators.ContainsKey(item.propConfig.Id))
                {
                    ForgeInterators.Add(item.propConfig.Id, item);
                }
                else
                {
                    ForgeInterators[item.propConfig.Id] = item;
                }
            }
        }
        foreach (var item in Interators2)
        {
            if (!this.ForgeInterators.ContainsKey(item.propConfig.Id))
            {
                ForgeInterators.Add(item.propConfig.Id, item);
            }
            else
            {
                ForgeInterators[item.propConfig.Id] = item;
            }
        }
    }

    private void CreateItems2()
    {
        // alter is recipes minus pooled items. A positive value instantiates the shortage under
        // bagShowlayout. A negative value clears views from index Count + alter − 1: for example,
        // 6 items and 4 recipes clear indexes 3 to 5, and the loop below sets index 3 again.
        var alter = showForgeMats.Count - Interators2.Count;
        if (alter > 0)
        {
            for (int i = 0; i < alter; i++)
            {
                var obj = ResourceMgr.CreateUIPrefab(forgeObj, bagShowlayout);
                Interators2.Add(obj.GetComponent<ForgeInterator>());
            }
        }
        else if (alter < 0)
        {
            for (int i = Interators2.Count + alter - 1; i < Interators2.Count; i++)
            {
                if (i >= 0)
                {
                    Interators2[i].SetView(null);
                }
            }
        }
        // Only items 0 to Count−1 are bound, so surplus items stay cleared.
        for (int i = 0; i < showForgeMats.Count; i++)
        {
            Interators2[i].SetView(showForgeMats[i]);
            Interators2[i].ShowInterator();
        }
    }

    private void CreateItems()
    {
        // Same pooling scheme as CreateItems2, for the equipment recipes under forgeMatLayout.
        var alter = showForges.Count - Interators.Count;
        if (alter > 0)
        {
            for (int i = 0; i < alter; i++)
            {
                var obj = ResourceMgr.CreateUIPrefab(forgeObj, forgeMatLayout);
                Interators.Add(obj.GetComponent<ForgeInterator>());
            }
        }
        else if (alter < 0)
        {
            for (int i = Interators.Count + alter - 1; i < Interators.Count; i++)
            {
                if (i >= 0)
                {
                    Interators[i].SetView(null);
                }
            }
        }
        for (int i = 0; i < showForges.Count; i++)
        {
            Interators[i].SetView(showForges[i]);
            Interators[i].ShowInterator();
        }
    }

    public override void Open(params object[] parms)
    {
        // Any argument turns on the quality filter, and Refresh receives the same arguments, so
        // the first one also becomes showType.
        this.skipAllqualityedProps = parms.Length >= 1;
        // The broadcast carries this panel as its parameter, so the panel's own OnSubSystemOpen
        // handler ignores it.
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        this.Refresh(parms);
    }

    public void ShowCombineAudio()
    {
        // Every clip in aus is started at once as an effect on this transform.
        foreach (var item in aus)
        {
            SoundManager.PlayEffect(item, false, transform, 1.5f);
        }
    }
}
