/*
 * A bag panel listing the player's props, filtered by currentType and the bag show mode. ShowProps
 * hides every pooled row, FillterData rebuilds showList, and OnCreate then fills one row per
 * entry, reusing rows where it can. In rune mode, a tab of rune types narrows the list to
 * currentShowRune unless showAllRunes is set, and the scroll view's top is moved to make room for
 * the tabs. Broadcast messages trigger refreshes, closing, and the pick arrow.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class BagEquipChangeSystem : MUIBase
{
    public ReactiveProperty<GameTypes.PropFuc> currentType;
    public Transform baglayout;
    GameDataMgr currentGData;
    /// <summary>
    /// A pool of row views. Rows are only hidden, never removed, so the pool grows to the longest
    /// list shown.
    /// </summary>
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showList;
    public RectTransform sv;
    public float orignalTop;
    public float changeTop;

    public GameObject runeGroup;
    public GameObject runeBtnItem;
    public Transform layout;
    public UnityEngine.UI.ToggleGroup toggleGroup;
    public List<string> runeConfigs = new List<string>();
    public List<RuneGroupBtn> toggle = new List<RuneGroupBtn>();
    public string currentShowRune;
    /// <summary>
    /// Set by ShowAllRunes and cleared when a rune tab is picked.
    /// </summary>
    bool showAllRunes;
    Coroutine co;

    public void ShowAllRunes()
    {
        showAllRunes = true;
        ShowProps();
    }

    public override void OnAwake()
    {
        base.OnAwake();

        currentGData = FacadeMgr.gameData;
        command.AddMessage(Commands.OnTeamSettingRefresh, this, Close);
        command.AddMessage(Commands.TeamItemSelected, this, Refresh);
        command.AddMessage(Commands.TipObjEnter, this, ShowPickArrow);
        command.AddMessage(Commands.TipObjExit, this, HidePickArrow);
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();
        currentType = new ReactiveProperty<GameTypes.PropFuc>(GameTypes.PropFuc.武器);
        this.command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        this.command.AddMessage(Commands.OnUseProp, this, OnChangePropInfo);
        this.command.AddMessage(Commands.SelectedArrow, this, ShowPickArrow);
        this.command.AddMessage(Commands.OnRuneGroupChange, this, OnRuneGroupChanged);
        // One tab button is built for each prop config whose propfuc is 符文.
        runeConfigs = ConfigInfo.Props.Values.Where(x => x.propfuc == GameTypes.PropFuc.符文).Select(x => x.Id).ToList();

        foreach (var conf in runeConfigs)
        {
            var go = ResourceMgr.CreateUIPrefab(runeBtnItem, layout);
            var group = go.GetComponent<RuneGroupBtn>();
            group.SetValue(conf);
            group.toggle.group = toggleGroup;
            go.SetActive(true);
            toggle.Add(group);
        }
        // Needs at least one rune config; First throws InvalidOperationException on an empty list.
        toggle.First().toggle.isOn = true;

        this.currentShowRune = runeConfigs.First();
    }

    void OnRuneGroupChanged(object[] parms)
    {
        showAllRunes = false;
        // parms[0] is expected to be a rune prop Id and is matched against GetProp().Id.
        this.currentShowRune = parms[0].ToString();
        this.ShowProps(parms);

    }
    void HidePickArrow(object[] parms)
    {
        Utility.HideArrow();
    }

    void ShowPickArrow(object[] parms)
    {
        // The arrow is placed on every row whose bound data is the same reference as the given
        // item.
        if (parms.Length < 1) return;
        EquipData data = parms[0] as EquipData;
        if (data != null)
        {
            if (interators != null)
                foreach (var item in interators)
                {
                    if (item.data != null && item.data.Value == data)
                    {
                        Utility.CreateArrowing(item.transform, "PickArrow");
                    }
                }
        }
    }

    void OnChangePropInfo(object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        this.Refresh();
    }

    /// <summary>
    /// Returns null for any index outside the pool, which OnCreate treats as a signal to create a
    /// new row.
    /// </summary>
    ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
        {
            return null;
        }
        if (interators.Count == 0)
        {
            return null;
        }
        if (interators.Count <= index)
        {
            return null;
        }
        return interators[index];
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        this.ShowProps(parms);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        if (parms.Length > 0)
        {
            // parms[0] is unboxed, so it must be a GameTypes.PropFuc; with no parameters the panel
            // opens on 武器.
            this.currentType.Value = (GameTypes.PropFuc)parms[0];
            this.ShowProps(parms);
        }
        else
        {
            this.currentType.Value = GameTypes.PropFuc.武器;
            this.ShowProps(parms);
        }




    }
    public override void Close(params object[] parms)
    {
        base.Close(parms);

        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }

    void FillterData()
    {
        // The list is rebuilt from scratch on each call, from every entry in currentGData.props.
        showList.Clear();
        foreach (var item in currentGData.props)
        {
            EquipData d = item.Value;
            if (FillterMgr.CanShow(currentType.Value, d, d.GetProp(), FacadeMgr.gameData.currentSelectRole, FacadeMgr.gameData.BagShowType))
            {

                if (FacadeMgr.gameData.BagShowType == InteratorShowType.EquipByRune)
                {
                    // In rune mode an item passes only if all runes are shown or its prop Id
                    // equals currentShowRune.
                    if (showAllRunes || d.GetProp().Id.Equals(currentShowRune))
                    {
                        showList.Add(d);

                    }
                }
                else
                    showList.Add(d);
            }
        }

        if (FacadeMgr.gameData.BagShowType == InteratorShowType.EquipByRune)
        {
            // Rune mode moves the scroll view's top to changeTop to make room for the tab row, and
            // refreshes each tab's amount for the selected role.
            sv.offsetMax = new Vector2(sv.offsetMax.x, changeTop);
            runeGroup.SetActive(true);
            for (int i = 0; i < this.toggle.Count; i++)
            {
                toggle[i].RefreshAmount(FacadeMgr.gameData.currentSelectRole.Cid);
            }
        }
        else
        {
            sv.offsetMax = new Vector2(sv.offsetMax.x, 0);

            runeGroup.SetActive(false);
        }
        // LINQ OrderBy is stable, so the list is ordered by equipLevel descending, then ownerId,
        // and ties keep propId order.
        showList =
            showList.OrderBy(x => x.propId).ToList()
            .OrderByDescending(x => x.GetProp().equipLevel).ThenBy(x => x.ownerId).ToList();
        // Items owned by the selected role are moved to the front in their sorted order, e.g.
        // [A(other), B(mine), C(mine)] becomes [B, C, A].
        if (FacadeMgr.gameData.currentSelectRole != null)
        {
            List<EquipData> w = showList.Where(x => x.ownerId == FacadeMgr.gameData.currentSelectRole.Cid).ToList();
            foreach (var item in w)
            {
                showList.Remove(item);
            }
            showList.InsertRange(0, w);
        }
    }

    void OnCreate(int index)
    {
        if (GetInterator(index) == null)
        {
            // A new row is shown through SetView alone. A reused row also needs ShowInterator
            // because ShowProps hid it.
            var interator = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", this.baglayout).AddComponent<BagItemInterator>();
            interators.Add(interator);
            interator.SetView(showList[index]);
            return;
        }


        interators[index].SetView(showList[index]);
        interators[index].ShowInterator();
    }

    /// <summary>
    /// The parameters are not used. Rows beyond showList.Count stay hidden after the first loop.
    /// </summary>
    void ShowProps(params object[] parms)
    {
        foreach (var item in interators)
        {

            item.HideInterator();
        }

        FillterData();
        for (int i = 0; i < showList.Count; i++)
        {
            OnCreate(i);
        }


    }

}
