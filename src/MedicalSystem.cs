/*
 * Medicine panel that lists recipes from MedicicalForgeConfigs in two pooled columns, 药剂 products
 * in Interators under bagShowlayout and 药草 products in Interators2 under sublayout, each sorted by
 * equipLevel descending. After each Refresh, ForgeInterators maps crafted prop ids to visible
 * rows, so material hover and click messages can point at or select the matching recipe. A row
 * click arrives as OnForgePropClick and fills result, the material rows and the preview. The forge
 * button crafts the picked amount and sends ChangePropInfo, which refreshes the lists and
 * re-clicks the remembered row.
 */
using UnityEngine.Networking;
using UnityEngine.UI;
using MyGUIHelper;
using UniRx;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class MedicalSystem : MUIBase {
    public int showType = -1;
    public Transform bagShowlayout;
    public Transform materialsLayout;
    public Button forgeBtn;
    /// <summary>
    /// Keyed by crafted prop id and rebuilt on every Refresh; when two rows craft the same prop the
    /// later one wins, and Interators2 comes after Interators.
    /// </summary>
    public Dictionary<string,ForgeInterator> ForgeInterators = new Dictionary<string, ForgeInterator>();

    private List<ForgeMaterialItem> MaterialItems = new List<ForgeMaterialItem>();
    public List<ForgeInterator> Interators = new List<ForgeInterator>();
    public List<ForgeInterator> Interators2 = new List<ForgeInterator>();


    public List<ForgeConfig> showForges;
    public List<ForgeConfig> showForges2;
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
    public Transform sublayout;
    long costGold = 0;
    private ForgeInterator currentClick;

    /// <summary>
    /// Inactive rows are skipped so hidden pool entries are not mapped; it must run after
    /// CreateItems and CreateItems2 so row activity matches the new lists.
    /// </summary>
    private void ReFindAllForges()
    {
        foreach (var item in Interators.Concat(Interators2))
        {
            if (item.gameObject.activeSelf == false)
            {
                continue;
            }
            if(!ForgeInterators.ContainsKey(item.propConfig.Id))
            {
                ForgeInterators.Add(item.propConfig.Id,item);
            }
            else
            {
                ForgeInterators[item.propConfig.Id] = item;
            }
        }
    }
    public override void OnAwake()
    {
        base.OnAwake();
        var count = ConfigInfo.ForgeConfigs.Count;
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable()
            .Subscribe(value =>
            {
                Close();
            }).AddTo(this);

        command.AddMessage(Commands.ShowMedicalType, this, Refresh);
        command.AddMessage(Commands.OnForgePropClick, this, OnForgeClick);
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.OnSubSystemOpen, this, OnSubSystemOpen);

        command.AddMessage(Commands.OnMadicalMatClick, this, OnMatClick);

        command.AddMessage(Commands.OnMeicalMatHover, this, OnForgeMatHover);
        command.AddMessage(Commands.OnMeicalMatHoverLeave, this, OnForgeMatHoverLeave);

        showForges = new List<ForgeConfig>();
        showForges2 = new List<ForgeConfig>();
        ForgeCombinedInterator.HideInterator();
        forgeBtn.OnClickAsObservable().Subscribe(x =>
        {
            // A picked amount below one does nothing.
            if (NumberPicker.num >=1)
            {
                StartCombine(NumberPicker.num);
            }
        }).AddTo(this);
        ResetText();

        this.NumberPicker.gameObject.SetActive(false);
    }

    private void OnForgeMatHoverLeave(object[] parms)
    {
        Utility.HideArrow();
    }

    /// <summary>
    /// parms[0] must be a PropConfig; when a row crafts that prop a PickArrow marker is placed on
    /// it, and OnForgeMatHoverLeave hides the arrow again.
    /// </summary>
    private void OnForgeMatHover(object[] parms)
    {
        if (parms.Length>=1 && parms[0] is PropConfig)
        {
            var pc = parms[0] as PropConfig;
            if (ForgeInterators.ContainsKey(pc.Id))
            {
                Utility.CreateArrowing(ForgeInterators[pc.Id].transform, "PickArrow");
            }
        }
    }

    /// <summary>
    /// Clicking a material selects the row that crafts it, just as a click on that row would; props
    /// with no row are ignored.
    /// </summary>
    private void OnMatClick(object[] parms)
    {
        if (parms.Length>=1 && parms[0] is PropConfig)
        {
            var pc = parms[0] as PropConfig;
            if (ForgeInterators.ContainsKey(pc.Id))
            {
                ForgeInterators[pc.Id].onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Checks in order: a passing result (else message 90092), money covering costGold (else
    /// message 90093), and CompareForge returning false. Only then does it craft num units and
    /// return true.
    /// </summary>
    private bool StartCombine(int num)
    {
        if (result != null)
        {
            if (!result.result)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90092));
                return false ;
            }
            if (costGold > FacadeMgr.gameData.money.Value)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90093));
                return false;
            }
            if (Utility.Instance.CompareForge(result))
            {
                return false;
            }
            Comined(num);
            return true;
        }
        return false;
    }
    private void ResetText()
    {
        SetGoldView(0);
        propDes.text = "";
    }
    public void SetGoldView(long value)
    {
        // Green when money covers value and red otherwise: with 100 money, 150 shows red and 80
        // green. The value is kept as costGold for StartCombine.
        godValue.text = string.Format("<color=#{0}>{1}</color>", FacadeMgr.gameData.money.Value >= value? "00ff00":"ff0000", value);
        costGold = value;
    }
    private void OnSubSystemOpen(object[] parms)
    {
        if (parms[0] != this)
        {
            Close();
        }
    }
    /// <summary>
    /// For each material, left starts at needAmount * num, and each wantRemove entry gives up at
    /// most its current num. Example: needAmount 2, num 3 and entries holding 4 and 5 give left 6,
    /// take 4, then take 2, leaving the second entry with 3. Then num crafted items are added.
    /// </summary>
    public void Comined(int num)
    {
            foreach (var item in result.CheckPropResults)
            {
                int left = item.needAmount * num;
                for (int i = 0; i < item.wantRemove.Count && left > 0; i++)
                {
                    long equipId = item.wantRemove[i];
                    int take = Mathf.Min(left, FacadeMgr.gameData.GetEquip(equipId).num);
                    FacadeMgr.gameData.RemoveEquip(equipId, take, true);
                    left -= take;
                }
            }
            FacadeMgr.gameData.AddEquipByConfig(ForgeConfig.GetGonfig(result.forgeId).combinedProp, num, true);

        // Triggers OnChangePropInfo, which refreshes and re-selects the current row.
        command.SendMessage(Commands.ChangePropInfo, this);

            ShowCombineAudio();
    }
    /// <summary>
    /// Ignored while inactive; re-clicking the remembered row after Refresh rebuilds its materials
    /// and counts.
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
    /// parms holds the ForgeCheckResult, then the clicked ForgeInterator. Material rows grow to
    /// match the material count, and surplus rows are blanked from the end down to it: 4 rows and 2
    /// materials clear rows 3 and 2.
    /// </summary>
    private void OnForgeClick(object[] parms)
    {
         if (!gameObject.activeSelf)
        {
            return;
        }
        result = parms[0] as GameDataMgr.ForgeCheckResult;
        
        currentClick = parms[1] as ForgeInterator;
        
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
            for (int i = MaterialItems.Count-1; i >= whatNeed ; i--)
            {
                MaterialItems[i].SetView(null);
            }
        }
        var canShow = ShowNumbnerPicker(ConfigInfo.GetProp(result.pcId));
        for (int i = 0; i < result.CheckPropResults.Count; i++)
        {
            var materail = result.CheckPropResults[i];
            MaterialItems[i].SetView(materail);
            MaterialItems[i].ShowInterator();
            // With the picker shown, each material row is passed to it with the recipe config;
            // otherwise the number is reset once per row.
            if (canShow)
            {
                NumberPicker.SetData(MaterialItems[i], result.GetForgeConfig());
            }
            else
            {
                NumberPicker.ResetNumber();
            }
        }
        var pc = ConfigInfo.GetProp(ForgeConfig.GetGonfig(result.forgeId).combinedProp);
        ForgeCombinedInterator.SetView(pc);
        ForgeCombinedInterator.ShowInterator();
        SetPropName(string.Format(Localization.Get(90094),pc.ShowName, GameTypes.GetQualityLocalization(pc.quality)), pc.GetQualityColor());

        // The gold cost shown resets to zero on every selection.
        SetGoldView(0);
        var sb = new System.Text.StringBuilder();
        sb.AppendLine(pc.des);
        PropTips.GetRecoveryDes(pc, sb);
        propDes.text = sb.ToString();

        forgeBtn.interactable = result != null && result.result ;
    }

    private void SetPropName(string name,Color color)
    {
        combineName.text = name;
        combineName.color = combineName.color = color;
    }

    /// <summary>
    /// The picker appears only when the prop for result.pcId has propfuc 素材, 药草 or 药剂.
    /// </summary>
    private bool ShowNumbnerPicker(PropConfig pc)
    {
        NumberPicker.ResetCaches();
        var canShow = pc.propfuc == GameTypes.PropFuc.素材 || pc.propfuc == GameTypes.PropFuc.药草 || pc.propfuc == GameTypes.PropFuc.药剂;
        NumberPicker.gameObject.SetActive(canShow);
        return canShow;
    }

    /// <summary>
    /// When parms[0] is present it is stored as showType. Both lists are rebuilt from every
    /// MedicicalForgeConfigs entry, taking products whose propfuc is 药剂 or 药草 and dropping the
    /// others.
    /// </summary>
    private void Refresh(object[] parms)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (parms != null && parms.Length > 0)
        {
            showType = Utility.CTInt(parms[0]);
        }

        showForges.Clear();
        showForges2.Clear();

         foreach (var item in ConfigInfo.MedicicalForgeConfigs)
         {
             var prop = ConfigInfo.GetProp(item.Value.combinedProp);
             if (prop.propfuc == GameTypes.PropFuc.药剂)
             {
                showForges.Add(item.Value);
             }
             else if (prop.propfuc == GameTypes.PropFuc.药草)
             {
                showForges2.Add(item.Value);
             }
         }
        showForges = showForges.OrderByDescending(x => ConfigInfo.GetProp(x.combinedProp).equipLevel).ToList();
        showForges2 = showForges2.OrderByDescending(x => ConfigInfo.GetProp(x.combinedProp).equipLevel).ToList();

        forgeBtn.interactable = result != null && result.result;
        // Cleared before the rows change so no stale entries remain; ReFindAllForges refills it
        // last.
        ForgeInterators.Clear();
        CreateItems();
        CreateItems2();
        ResetText();
        ReFindAllForges();
    }
    /// <summary>
    /// Pools rows for showForges under bagShowlayout, creating new rows when short. When long, rows
    /// from one before the new count to the end are blanked and the loop below refills the first of
    /// them: 6 rows and 4 recipes clear rows 3 to 5, then row 3 is filled again.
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
            for (int i = Interators.Count + count -1; i < Interators.Count; i++)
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
    /// <summary>
    /// Same pooling as CreateItems, for showForges2 and Interators2 under sublayout.
    /// </summary>
    private void CreateItems2()
    {
        var count = showForges2.Count - Interators2.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                var gameObject = ResourceMgr.CreateUIPrefab(forgeObj, sublayout);
                Interators2.Add(gameObject.GetComponent<ForgeInterator>());
            }
        }
        else if (count < 0)
        {
            for (int i = Interators2.Count + count - 1; i < Interators2.Count; i++)
            {
                if (i >= 0)
                {
                    Interators2[i].SetView(null);
                }
            }
        }
        for (int i = 0; i < showForges2.Count; i++)
        {
            Interators2[i].SetView(showForges2[i]);
            Interators2[i].ShowInterator();
        }
    }

    /// <summary>
    /// Broadcasts first so another listening sub-panel can close before this one opens and
    /// refreshes.
    /// </summary>
    public override void Open(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        Refresh(parms);
    }

    public void ShowCombineAudio()
    {
        // Every clip in aus plays at once for a craft.
        foreach (var item in aus)
        {
            SoundManager.Create2DAudio(item);
        }
    }
}
