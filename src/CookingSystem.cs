/*
 * Cooking panel with two modes set by showType: 71 cooks recipes from CookingForgeConfigs, and 72
 * lists FishSalvageConfig entries whose crafted item can be salvaged back into its materials.
 * Refresh rebuilds the recipe list into pooled ForgeInterator rows. A row click arrives as
 * OnForgePropClick, and its ForgeCheckResult and row are kept in result and currentClick to drive
 * the material rows, the preview and the button state. The forge button runs Comined or Salvage,
 * which change inventory and send ChangePropInfo; that message refreshes the panel and re-invokes
 * the remembered row's click so the selection shows the new counts.
 */
using UnityEngine.Networking;
using UnityEngine.UI;
using MyGUIHelper;
using UniRx;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class CookingSystem : MUIBase {
    /// <summary>
    /// Stays -1 until Open or ShowCookingType supplies a mode; 71 means cooking and 72 salvage, and
    /// every mode branch below compares against these two values.
    /// </summary>
    public int showType = -1;
    public Transform bagShowlayout;
    public Transform materialsLayout;
    public Button forgeBtn;

    /// <summary>
    /// Pooled material rows that are only ever added; rows past the current material count are
    /// blanked with SetView(null) instead of being destroyed.
    /// </summary>
    private List<ForgeMaterialItem> MaterialItems = new List<ForgeMaterialItem>();
    public List<ForgeInterator> Interators = new List<ForgeInterator>();


    public List<ForgeConfig> showForges;
    public GameObject materialObj;
    public GameObject forgeObj;
    public ForgeCombinedInterator ForgeCombinedInterator;
    private GameDataMgr.ForgeCheckResult result;
    public Text combineName;
    public string[] aus;
    public Animator ani;
    public Text propDes;
    public Text godValue;
    public NumberPicker NumberPicker;
    long costGold = 0;
    /// <summary>
    /// The row clicked last; invoking its onClick again after inventory changes rebuilds the
    /// material and preview views for the same recipe.
    /// </summary>
    private ForgeInterator currentClick;
    public override void OnAwake()
    {
        base.OnAwake();
        var count = ConfigInfo.ForgeConfigs.Count;
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable()
            .Subscribe(value =>
            {
                Close();
            }).AddTo(this);

        command.AddMessage(Commands.ShowCookingType, this, Refresh);
        command.AddMessage(Commands.OnForgePropClick, this, OnForgeClick);
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.OnSubSystemOpen, this, OnSubSystemOpen);
        showForges = new List<ForgeConfig>();
        ForgeCombinedInterator.HideInterator();
        // In cooking mode a failed check shows localized message 90092 and stops, otherwise
        // Comined runs with the NumberPicker amount; salvage mode needs only a selection, because
        // Salvage checks the inventory itself.
        forgeBtn.OnClickAsObservable().Subscribe(x =>
        {
            if (showType == 71)
            {
                if (result != null)
                {
                        if (!result.result)
                        {
                            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90092));
                            return;
                        }
                        Comined(NumberPicker.num);
                }
            }
            else if (showType == 72)
            {
                if (result != null)
                {
                    Salvage();
                }
            }
        }).AddTo(this);
        ResetText();
    }
    private void ResetText()
    {
        propDes.text = "";
    }
    /// <summary>
    /// This panel closes when a different panel announces itself through OnSubSystemOpen.
    /// </summary>
    private void OnSubSystemOpen(object[] parms)
    {
        if (parms[0] != this)
        {
            Close();
        }
    }
    /// <summary>
    /// Reverses one recipe: it needs at least one crafted item in inventory, gives back needAmount
    /// of each material, then removes one crafted item.
    /// </summary>
    private void Salvage()
    {
        if (!FacadeMgr.gameData.ContainProp(result.GetForgeConfig().combinedProp, 1))
        {
            return;
        }
        foreach (var item in result.CheckPropResults)
        {
            FacadeMgr.gameData.AddEquipByConfig(item.propId, item.needAmount);
        }
        var fc = ForgeConfig.GetGonfig(result.forgeId);
        FacadeMgr.gameData.RemoveEquipByConfigId(fc.combinedProp, 1);
        // Triggers OnChangePropInfo, which refreshes the list and re-selects the current row.
        command.SendMessage(Commands.ChangePropInfo, this);

        ShowSalvageAudio();
    }
    /// <summary>
    /// For each material, walks its wantRemove ids and asks RemoveEquip for needAmount * wantnum
    /// from each id; used counts ids, not units, so at most needAmount ids are visited. Example:
    /// needAmount 2, wantnum 3 and three ids asks for 6 from each of the first two ids.
    /// </summary>
    public void Comined(int wantnum)
    {
        foreach (var item in result.CheckPropResults)
        {
            var neednum = item.needAmount;
            int used = 0;
            for (int i = 0; i < item.wantRemove.Count; i++)
            {
                if (used >= neednum)
                {
                    break;
                }
                long equipId = item.wantRemove[i];
                FacadeMgr.gameData.RemoveEquip(equipId, item.needAmount * wantnum, true);
                used += 1;
            }
        }
        
        
        FacadeMgr.gameData.AddEquipByConfig(ForgeConfig.GetGonfig(result.forgeId).combinedProp,wantnum);
        // Each threshold is tested on its own, so a jump past several unlocks all of them: going
        // from 0 to 12 unlocks COK_ACH_2 and COK_ACH_1 in one call.
        FacadeMgr.gameData.CookingTime += wantnum;
        if (FacadeMgr.gameData.CookingTime >= 100)
        {
            FacadeMgr.UnLockAchievements("COK_ACH_4");
        }
        if (FacadeMgr.gameData.CookingTime >= 50)
        {
            FacadeMgr.UnLockAchievements("COK_ACH_3");
        }
        if (FacadeMgr.gameData.CookingTime >= 10)
        {
            FacadeMgr.UnLockAchievements("COK_ACH_2");
        }
        if (FacadeMgr.gameData.CookingTime >= 1)
        {
            FacadeMgr.UnLockAchievements("COK_ACH_1");
        }
        command.SendMessage(Commands.ChangePropInfo, this);
        ShowCombineAudio();
    }
    /// <summary>
    /// Resets the picker's caches and shows it only when the prop's propfuc is 素材 or 食材; the result
    /// tells OnForgeClick whether to keep the picked number.
    /// </summary>
    private bool ShowNumbnerPicker(PropConfig pc)
    {
        NumberPicker.ResetCaches();
        var canShow = pc.propfuc == GameTypes.PropFuc.素材 || pc.propfuc == GameTypes.PropFuc.食材;
        NumberPicker.gameObject.SetActive(canShow);
        return canShow;
    }

    /// <summary>
    /// Ignored while the panel is inactive; otherwise it refreshes and then re-clicks the
    /// remembered row so its materials reflect the new inventory.
    /// </summary>
    private void OnChangePropInfo(object[] parms)
    {
     if (!gameObject.activeSelf)
        {
            return;
        }
        Refresh(parms);
        if (currentClick != null)
        {
            currentClick.onClick?.Invoke();
            Debug.Log(currentClick.onClick + currentClick.name);
        }
    }

    /// <summary>
    /// parms holds the ForgeCheckResult first and the clicked ForgeInterator second. Material rows
    /// grow to the material count; surplus rows are blanked from the end down to that count.
    /// Example: 5 rows and 3 materials give whatNeed 2, so rows 4 and 3 are cleared and rows 0 to 2
    /// are filled.
    /// </summary>
    private void OnForgeClick(object[] parms)
    {
         if (!gameObject.activeSelf)
        {
            return;
        }
        result = parms[0] as GameDataMgr.ForgeCheckResult;
        
        currentClick = parms[1] as ForgeInterator;
        var fc = ForgeConfig.GetGonfig(result.forgeId);
        var whatNeed = MaterialItems.Count - result.CheckPropResults.Count;
        if (whatNeed < 0)
        {
            for (int i = 0; i < Mathf.Abs(whatNeed); i++)
            {
                MaterialItems.Add(ResourceMgr.CreateUIPrefab(materialObj, materialsLayout).GetComponent<ForgeMaterialItem>());
            }
        }
        else if (whatNeed > 0)
        {
            whatNeed = result.CheckPropResults.Count;
            for (int i = MaterialItems.Count - 1; i >= whatNeed; i--)
            {
                MaterialItems[i].SetView(null);
            }
        }
        var canShow = ShowNumbnerPicker(ConfigInfo.GetProp(result.pcId));
        for (int i = 0; i < result.CheckPropResults.Count; i++)
        {
            var materail = result.CheckPropResults[i];
            MaterialItems[i].isReverse = showType == 72;
            MaterialItems[i].SetView(materail);
            MaterialItems[i].ShowInterator();
            // SetData is called once per material row, each time with the same recipe config.
            NumberPicker.SetData(MaterialItems[i], fc);
        }
        if (!canShow)
        {
            NumberPicker.ResetNumber();
        }
        var pro = ConfigInfo.GetProp(fc.combinedProp);
        var pre = ConfigInfo.GetProp(fc.requireProp);
        ForgeCombinedInterator.SetView(pro);
        ForgeCombinedInterator.ShowInterator();
        // The title uses localized format 90094 with the name and quality text, coloured by
        // quality.
        SetPropName(string.Format(Localization.Get(90094), pro.ShowName, GameTypes.GetQualityLocalization(pro.quality)), pro.GetQualityColor());

        var sb = new System.Text.StringBuilder();
        sb.AppendLine(pro.des);
        PropTips.GetRecoveryDes(pro, sb);
        propDes.text = sb.ToString();

        // Cooking needs a passing check; salvage needs at least one of the crafted item in
        // inventory.
        if (showType == 71)
        {
            forgeBtn.interactable = result != null && result.result;
        }
        else
        {
            forgeBtn.interactable = FacadeMgr.gameData.GetPropAmount(pro.Id) > 0;
        }
    }

    private void SetPropName(string name, Color color)
    {
        combineName.text = name;
        combineName.color = combineName.color = color;
    }

    /// <summary>
    /// When parms[0] is given it becomes the mode, and a mode change drops the selection and blanks
    /// the preview and material rows so a recipe from the other mode is not left showing. Cooking
    /// keeps only recipes whose GetRequireProp passes, salvage takes every entry, and both sort by
    /// crafted quality descending, then by propfuc.
    /// </summary>
    private void Refresh(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (parms != null && parms.Length > 0)
        {
            var newShow = Utility.CTInt(parms[0]);
            if (showType!= newShow)
            {
                result = null;
                ForgeCombinedInterator.SetView(null);
                foreach (var item in MaterialItems)
                {
                    item.SetView(null);
                }
            }
            showType = newShow;
        }

        showForges.Clear();
        if (showType == 71)
        {
            foreach (var item in ConfigInfo.CookingForgeConfigs)
            {
                if (item.Value.GetRequireProp())
                {
                    showForges.Add(item.Value);
                }
            }
        }
        else if (showType == 72)
        {
            foreach (var item in ConfigInfo.FishSalvageConfig)
            {
                showForges.Add(item.Value);
            }
        }

        showForges = showForges.OrderByDescending(x => ConfigInfo.GetProp(x.combinedProp).quality).ThenBy(x=>ConfigInfo.GetProp( x.combinedProp).propfuc).ToList();
        if (showType == 71)
        {
            forgeBtn.interactable = result != null;
            if (result != null)
            {
                forgeBtn.interactable = forgeBtn.interactable && ForgeConfig.GetGonfig(result.forgeId).GetRequireProp();
            }
        }
        else if (currentClick != null)
        {
            // In salvage mode the button depends on holding the selected row's crafted item; any
            // exception while reading it disables the button.
            try
            {
                forgeBtn.interactable = FacadeMgr.gameData.GetPropAmount(currentClick.data.Value.combinedProp) > 0;
            }
            catch (System.Exception e)
            {
                forgeBtn.interactable = false;
            }
        }
        else
        {
            forgeBtn.interactable = false;
        }
        CreateItems();
        ResetText();

    }
    /// <summary>
    /// Pools rows to match showForges. When there are too many, the tail is blanked starting one
    /// before the new count: 5 rows and 3 recipes give count -2, so rows 2 to 4 are cleared and the
    /// loop below refills row 2. The i &gt;= 0 check covers an empty list.
    /// </summary>
    private void CreateItems()
    {
        var count = showForges.Count - Interators.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                var gameObject = ResourceMgr.CreateUIPrefab(forgeObj, bagShowlayout);
                Interators.Add(gameObject.GetComponent<ForgeInterator>());
            }
        }
        else if (count < 0)
        {
            for (int i = Interators.Count + count - 1; i < Interators.Count; i++)
            {
                if (i >= 0)
                {
                    Interators[i].SetView(null);
                }
            }
        }
        for (int i = 0; i < showForges.Count; i++)
        {
            Interators[i].isReverse = showType == 72;
            Interators[i].SetView(showForges[i]);
            Interators[i].ShowInterator();
        }
    }

    /// <summary>
    /// Broadcasts first so other listening sub-panels can close, then opens, refreshes with the
    /// passed mode and restores the earlier selection by re-clicking its row.
    /// </summary>
    public override void Open(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        Refresh(parms);
        if (currentClick != null)
        {
            currentClick.onClick?.Invoke();
            Debug.Log(currentClick.onClick + currentClick.name);
        }
    }

    /// <summary>
    /// aus[0] is the cooking clip and aus[1] the salvage clip.
    /// </summary>
    public void ShowCombineAudio()
    {
            SoundManager.Create2DAudio(aus[0].ToString());
    }
    public void ShowSalvageAudio()
    {
        SoundManager.Create2DAudio(aus[1].ToString());
    }
}
