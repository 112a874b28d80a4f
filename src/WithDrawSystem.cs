/*
 * Drives a panel that lets the player pick owned items and sell, recycle or decompose them. Open
 * takes a WithDrawShowType that decides which items are listed, how the reward total is computed
 * and what confirming does. Items come from the game data through FillterData and are shown in a
 * pool of reused SellItemInterator cells. The selection lives in recy, and every change in its
 * count recomputes the total. The category buttons and showType narrow the list by prop function;
 * showType 4 also opens a row of per-rune toggles built in OnAwake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class WithDrawSystem : MUIBase
{
    public Text buttnText;
    /// <summary>
    /// Items currently selected for recycling; its count changes drive UpdateRecy through the
    /// subscription made in OnAwake.
    /// </summary>
    ReactiveCollection<EquipData> recy = new ReactiveCollection<EquipData>();
    public Button recycleBtn;
    public Text selltotal;
    /// <summary>
    /// Cell pool indexed in step with showequipList; cells are hidden and reused, never destroyed.
    /// </summary>
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showequipList;
    GameDataMgr currentGData;
    public Transform layout;
    /// <summary>
    /// Reward shown for the current selection, in currency units, or in item count when
    /// decomposing; zero means nothing is selected.
    /// </summary>
    int total;
    public Button close;
    /// <summary>
    /// Format string taking the currency colour hex as {0} and the amount as {1}.
    /// </summary>
    string tipText;
    WithDrawShowType withDrawShowType;
    GameTypes.CurrencyType currentCurrency;           // 货币类型
    string colorstring;
    public Transform btnLayout;
    /// <summary>
    /// Category buttons whose GameObject names are parsed as integers: -1 marks the show-all
    /// button, and any other value is compared with a prop function code.
    /// </summary>
    public Button[] btns;
    [ContextMenu("FindBtns")]
    public void FindBtns()
    {
        btns = btnLayout.GetComponentsInChildren<Button>();
    }

    // -------- 符文界面新增 -------
    public Toggle[] selected;
    public Button removeGroup;
    public ToggleGroup toggleGroup;
    public List<RuneGroupWithDrawBtn> toggle = new List<RuneGroupWithDrawBtn>();
    public string currentShowRune;
    public GameObject runeBtnItem;
    public GameObject RuneGroupObj;
    public RectTransform sv;
    public Transform runeslayout;

    public List<string> runeConfigs = new List<string>();

    /// <summary>
    /// When true, the rune category lists every rune; otherwise only items whose prop Id equals
    /// selectedRunepropId.
    /// </summary>
    bool showAllRunes = true;
    public RuneGroupWithDrawBtn allrunesToggle;
    string selectedRunepropId;
    /// <summary>
    /// -1 lists every category; any other value keeps only props whose function code equals it.
    /// </summary>
    public int showType;
    // ----- 符文界面新增 ----

    public override void OnAwake()
    {
        base.OnAwake();
        currentGData = FacadeMgr.gameData;
        interators = new List<ItemInterator<EquipData>>();
        showequipList = new List<EquipData>();
        showType = -1;
        // ChangePropInfo rebuilds the list after inventory changes. UpdateSelling receives a
        // quantity chosen for one cell. The remaining three messages switch the category or the
        // rune filter.
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.UpdateSelling, this, UpdateSelling);
        command.AddMessage(Commands.ShowWithDrawGroup, this, ChangeGroupType);// 切换分类
        command.AddMessage(Commands.OnRuneGroupWithDrawChange, this, OnSingleWithDraw);
        command.AddMessage(Commands.OnRuneGroupWithDrawShowAll, this, OnWithDrawAll);
        selltotal.gameObject.SetActive(true);
        // Uses whatever withDrawShowType holds at this point; Open sets it again and repeats the
        // same setup with the real mode.
        switch (withDrawShowType)
        {
            case WithDrawShowType.WithDrawProps:
                tipText = Localization.Get(90039);      // 卖出可以获得{0}{1}！
                currentCurrency = GameTypes.CurrencyType.Money;        // 金币
                break;
            case WithDrawShowType.WithDrawSkills:
                tipText = Localization.Get(90040);      // 重铸可以获得{0}{1}！
                currentCurrency = GameTypes.CurrencyType.SkillPoint;   // 技能点
                break;
            case WithDrawShowType.EquipDecomSystem:
                tipText = "<color=#{0}>{1}</color>";
                currentCurrency = GameTypes.CurrencyType.Money;
                selltotal.gameObject.SetActive(false);
                break;
            default:
                break;
        }
        colorstring = ColorUtility.ToHtmlStringRGB(currentCurrency.GetCurrencyColor());
        selltotal.text = string.Format(tipText, colorstring, 0);

        // Only count changes trigger this. Replacing an element in place does not, which is why
        // UpdateSelling calls UpdateRecy itself.
        recy.ObserveCountChanged().Subscribe(x => { UpdateRecy(); }).AddTo(this);
        recycleBtn.onClick.AddListener(() =>
        {
            // 点击回收按钮
            if (total == 0)          // 可回收货币值为0
            {
                // Nothing selected: a mode-specific message is shown instead of the confirmation
                // dialog.
                switch (withDrawShowType)
                {
                    case WithDrawShowType.WithDrawProps:       // 装备/道具回收
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90041));       // 回收装备为空。
                        break;
                    case WithDrawShowType.WithDrawSkills:      // 技能回收
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90042));      // 回收技能为空。
                        break;
                    case WithDrawShowType.EquipDecomSystem:    // 装备分解
                        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000498));    // 回收装备为空。
                        break;
                    default:
                        break;
                }
            } else
            {
                // Counts selected entries per quality, so three epic and one rare entry become
                // "epic x3 rare x1" in the dialog. Counts are per entry, not per item quantity.
                Dictionary<GameTypes.QualityType, int> typecount = new Dictionary<GameTypes.QualityType, int>();
                foreach (var p in recy)
                {
                    var type = p.GetProp().quality;
                    if (!typecount.ContainsKey(type))
                    {
                        typecount.Add(type, 1);
                    }else
                    {
                        typecount[type]++;
                    }
                }
                
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach(var i in typecount)
                {
                    sb.Append(string.Format(" <color=#{0}>{1}</color> <color=#ff0000>x{2}</color> ",
                        i.Key.GetPropQualityHex(), i.Key.GetQualityLocalization(), i.Value));
                }

                string title = "";
                string content = "";
                string color1 = "";
                string color2 = "";
                switch (withDrawShowType)
                {
                    case WithDrawShowType.WithDrawProps:       // 装备/道具回收
                        title = Localization.Get(1000458);  // 回收
                        content = string.Format(Localization.Get(1000457),sb);      // <color=#FFFFFF> 确认要<color=#30BB6A>回收</color>{0}装备吗？</color>
                        color1 = Localization.Get(1000458);     // 回收
                        color2 = Localization.Get(200297);      // 取消
                        break;
                    case WithDrawShowType.WithDrawSkills:      // 技能回收
                        title = Localization.Get(1000458);
                        content = string.Format(Localization.Get(1000457), sb);
                        color1 = Localization.Get(1000458);
                        color2 = Localization.Get(200297);
                        break;
                    case WithDrawShowType.EquipDecomSystem:    // 装备分解
                        title = Localization.Get(559);          // 分解
                        content = string.Format(Localization.Get(1000499),sb);        // <color=#FFFFFF> 确认要<color=#30BB6A>分解</color>{0}装备吗？</color>
                        color1 = Localization.Get(559);         // 分解
                        color2 = Localization.Get(200297);      // 取消
                        break;
                }
                FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                {
                    // 回收货币/或者获得对应物品
                    // 根据你选中的类型，回收不同的东西
                    switch (withDrawShowType)
                    {
                        case WithDrawShowType.WithDrawProps:       // 装备/道具回收
                            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.Money, total, true);
                            break;
                        case WithDrawShowType.WithDrawSkills:      // 技能回收
                            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, total, true);
                            break;
                        case WithDrawShowType.EquipDecomSystem:    // 装备分解
                            // Decomposition ignores total and asks the config for awards computed
                            // from the selected entries.
                            var awards = ConfigInfo.GetEquipDecomposition(recy.ToList());
                            for(int i = 0; i < awards.Count; i++)
                            { //           是否发送奖励消息         不消耗道具
                                FacadeMgr.gameData.AddEquipByConfig(awards[i].propId,awards[i].num,false,true,false);     // 添加道具
                            }
                            break;
                        default:
                            break;
                    }
                    // 被回收的东西在这里删掉
                    foreach (var x in this.recy)
                    {
                        // 不发送消息，手动刷新
                        FacadeMgr.gameData.RemoveEquip(x.id,x.num, true);
                    }
                    selltotal.text = string.Format(tipText, colorstring, 0);
                    this.recy.Clear();
                    // 刷新界面
                    command.SendMessage(Commands.ChangePropInfo, this);
                    RefreshButtonToggle();
                }, null, title, content,
                    color1,color2);
                // Runs right after the dialog opens, before the player answers; the confirm
                // handler refreshes the buttons again after removal.
                RefreshButtonToggle();
            }
        });

        close.OnClickAsObservable().Subscribe(x => { Close(); }).AddTo(this);
        // Quick-select by quality: clears the selection, unmarks every visible cell, then marks
        // and adds each visible item whose quality is ticked, at its full quantity.
        removeGroup.OnClickAsObservable().Subscribe(unit =>
        {
            List<GameTypes.QualityType> types = new List<GameTypes.QualityType>();
            for (int i = 0; i < selected.Length; i++)
            {
                if (selected[i].isOn)
                {
                    types.Add((GameTypes.QualityType)i);
                }
            }
            this.recy.Clear();
            foreach (var x in interators)
            {
                if (x.gameObject.activeSelf)
                {
                    if (x.data.Value != null)
                    {
                        (x as SellItemInterator).delete.Value = false;
                    }
                }
            }
            for (int i = 0; i < types.Count; i++)
            {
                foreach (var x in interators)
                {
                    if (x.gameObject.activeSelf)
                    {
                        var data = x.data.Value;
                        if (data != null)
                        {
                            if (x.data.Value.GetProp().quality == types[i])
                            {
                                var cx = x as SellItemInterator;
                                cx.delete.Value = true;
                                cx.removeText.text = data.num.ToString();
                                this.recy.Add(data);
                            }
                        }
                    }
                }
                // Called once per ticked quality, so the total is recomputed each round; the count
                // change also triggers it through the subscription.
                UpdateRecy();
            }
        }).AddTo(this);

        // One toggle per prop whose function is rune, in the order of the config dictionary
        // values, all in one toggle group so only one can be on.
        runeConfigs = ConfigInfo.Props.Values.Where(x => x.propfuc == GameTypes.PropFuc.符文)
            .Select(x => x.Id).ToList();
        foreach (var i in runeConfigs)
        {
            var obj = ResourceMgr.CreateUIPrefab(runeBtnItem, runeslayout);
            var btn = obj.GetComponent<RuneGroupWithDrawBtn>();
            btn.SetValue(i);
            btn.toggle.group = toggleGroup;
            obj.SetActive(true);
            this.toggle.Add(btn);
        }
        allrunesToggle.SetValue("all");
        ShowRuneObjects();
    }
    void OnWithDrawAll(params object[] parms)
    {
        showAllRunes = true;
        ResetRecy();
        ShowProps();
    }
    /// <summary>
    /// parms[0] is the rune prop Id; the selection is cleared so no off-filter items stay selected.
    /// </summary>
    void OnSingleWithDraw(params object[] parms)
    {
        showAllRunes = false;
        ResetRecy();
        selectedRunepropId = parms[0].ToString();
        ShowProps();
    }
    void ChangeGroupType(params object[] parms)
    {
        // Messages arriving while the panel is hidden are ignored, so showType keeps its previous
        // value.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (parms != null && parms.Length > 0)
        {
            showType = Utility.CTInt(parms[0]);
            ShowRuneObjects();
            OnPropSell();
        }
    }
    /// <summary>
    /// parms[0] must be a WithDrawShowType and is required. Each open resets showType to -1, so
    /// every category is shown, and then rebuilds the list through OnPropSell. Only the props and
    /// decomposition modes relabel the button.
    /// </summary>
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        withDrawShowType = (WithDrawShowType)parms[0];
        showType = -1;
        switch (withDrawShowType)
        {
            case WithDrawShowType.WithDrawProps:
                tipText = Localization.Get(90039);      // 卖出可以获得{0}{1}！
                buttnText.text = Localization.Get(200110);
                currentCurrency = GameTypes.CurrencyType.Money;        // 金币
                showType = -1;
                break;
            case WithDrawShowType.WithDrawSkills:
                tipText = Localization.Get(90040);      // 重铸可以获得{0}{1}！
                currentCurrency = GameTypes.CurrencyType.SkillPoint;   // 技能点

                break;
            case WithDrawShowType.EquipDecomSystem:
                tipText = "<color=#{0}>{1}</color>";
                currentCurrency = GameTypes.CurrencyType.Money;
                buttnText.text = Localization.Get(559);
                selltotal.gameObject.SetActive(false);
                break;
            default:
                break;
        }

        // Decomposition hides the total because its reward is items, not currency.
        if (withDrawShowType == WithDrawShowType.EquipDecomSystem)
        {
            selltotal.gameObject.SetActive(false);
        }
        else
        {
            selltotal.gameObject.SetActive(true);
        }
        colorstring = ColorUtility.ToHtmlStringRGB(currentCurrency.GetCurrencyColor());
        selltotal.text = string.Format(tipText, colorstring, 0);
        OnPropSell();

    }
    void ResetRecy()
    {
        total = 0;
        selltotal.text = string.Format(tipText, colorstring, total);
        this.recy.Clear();
    }
    /// <summary>
    /// Props mode pays half the buy price per unit using integer division: buyPrice 15 and num 3
    /// give 7 * 3 = 21. Skills mode pays the full buy price per unit. Decomposition just sums
    /// quantities.
    /// </summary>
    void UpdateRecy()
    {
        total = 0;
        switch (withDrawShowType)
        {
            case WithDrawShowType.WithDrawProps:
                foreach (var x in this.recy)
                {
                    // 卖出装备。卖价为 buyPrice/2
                    total += (x.GetProp().buyPrice / 2) * x.num;        // 记录显示的获得的金币数量
                }
                break;
            case WithDrawShowType.WithDrawSkills:
                foreach (var x in this.recy)
                {
                    total += (x.GetProp().buyPrice) * x.num;
                }
                break;
            case WithDrawShowType.EquipDecomSystem:
                foreach (var x in this.recy)
                {
                    total += x.num;
                }
                break;
            default:
                break;
        }
        selltotal.text = string.Format(tipText, colorstring, total); 
    }
    /// <summary>
    /// Clearing the selection before rebuilding keeps recy from holding items the new filter no
    /// longer lists.
    /// </summary>
    void OnPropSell()
    {
        this.recy.Clear();

        ShowProps();

        RefreshButtonToggle();
    }
    /// <summary>
    /// Hides each category button that has no matching item. Convert.ToInt32 throws if a button
    /// name is not a number. In skills mode the predicate accepts every prop, so a button is shown
    /// whenever any prop exists.
    /// </summary>
    void RefreshButtonToggle()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            var propt = Convert.ToInt32(btns[i].name);
            if (propt != -1)
            {
                var count = FacadeMgr.gameData.props
                    .Count(x =>
                    {
                        if (withDrawShowType == WithDrawShowType.WithDrawProps)
                        {
                            var prop = x.Value.GetProp();
                            return !prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && x.Value.ownerId == 0L && (int)prop.propfuc == propt;
                        } else if (withDrawShowType == WithDrawShowType.EquipDecomSystem)
                        {
                            var prop = x.Value.GetProp();
                            return !prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && x.Value.ownerId == 0L  && (int)prop.propfuc == propt;
                        }
                        else
                        {
                            return true;
                        }
                    });
                btns[i].gameObject.SetActive(count >= 1);
            }
        }

        // For decomposition, buttons left visible are then hidden again when their category is
        // unknown, material, herb, potion, food or gift pack. This matches the categories
        // FillterData excludes.
        if (withDrawShowType == WithDrawShowType.EquipDecomSystem)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                if (btns[i].gameObject.activeSelf)
                {
                    var propt = Convert.ToInt32(btns[i].name);
                    if (propt != -1)
                    {
                        var fuff = (GameTypes.PropFuc)propt;
                        if (fuff == GameTypes.PropFuc.未知 || fuff == GameTypes.PropFuc.素材 || fuff == GameTypes.PropFuc.药草 ||
                            fuff == GameTypes.PropFuc.药剂 || fuff == GameTypes.PropFuc.食材 || fuff == GameTypes.PropFuc.礼包)
                        {
                            btns[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            btns[i].gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
    void OnChangePropInfo(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        ShowProps();
    }

    /// <summary>
    /// Shows the rune toggle bar only for category 4 and moves the list's top edge from -3 to -122
    /// to make room for it. It always resets to all runes with no rune selected, even when leaving
    /// the rune category.
    /// </summary>
    public void ShowRuneObjects()
    {
        var showRune = showType == 4;
        RuneGroupObj.SetActive(showRune);
        sv.offsetMax = new Vector2(sv.offsetMax.x, !showRune ? -3 : -122);
        foreach (var i in toggle)
        {
            i.RefreshAmount();
        }
        if (showRune)
        {
            allrunesToggle.toggle.isOn = true;
        }
        showAllRunes = true;
        selectedRunepropId = "";
    }

    /// <summary>
    /// Props and decomposition list only sellable, non-god, money-priced items with a nonzero sell
    /// price and ownerId 0. Skills mode instead requires a nonzero ownerId. The result is ordered
    /// by quality, highest first, then by buy price, highest first.
    /// </summary>
    void FillterData()
    {
        showequipList.Clear();
        foreach (var x in currentGData.props)
        {
            var itemData = x.Value;
            var prop = itemData.GetProp();
            switch (withDrawShowType)
            {
                case WithDrawShowType.WithDrawProps:
                    if (showType == -1)
                    {
                        if (!prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && itemData.ownerId == 0L)
                        {
                            showequipList.Add(itemData);
                        }
                    }
                    else
                    {
                        if (!prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && (int)prop.propfuc == showType && itemData.ownerId == 0L )
                        {
                            if (showType != 4)
                            {
                                showequipList.Add(itemData);
                            } else {
                                if (showAllRunes)
                                {
                                    showequipList.Add(itemData);
                                } else
                                {
                                    if (prop.Id.Equals(selectedRunepropId))
                                    {
                                        showequipList.Add(itemData);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case WithDrawShowType.WithDrawSkills:
                    if (new NormalFillters().FillterAgrithms(itemData.GetProp(), GameTypes.PropFuc.技能)
                        && prop.sellPrice != 0 && itemData.ownerId != 0L)
                    {
                        showequipList.Add(itemData);
                    }
                    break;
                case WithDrawShowType.EquipDecomSystem:
                    if (showType == -1)
                    {
                        // With no category chosen, decomposition drops the same six function
                        // categories that RefreshButtonToggle hides.
                        if (!prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && itemData.ownerId == 0L
                            && prop.propfuc != GameTypes.PropFuc.未知 && prop.propfuc != GameTypes.PropFuc.素材 && prop.propfuc != GameTypes.PropFuc.药草 &&
                            prop.propfuc != GameTypes.PropFuc.药剂 && prop.propfuc != GameTypes.PropFuc.食材 && prop.propfuc != GameTypes.PropFuc.礼包)
                        {
                            showequipList.Add(itemData);
                        }
                    }
                    else
                    {
                        if (!prop.CantSell && !prop.isGodProp && prop.costCurrentType == GameTypes.CurrencyType.Money && prop.sellPrice != 0 && (int)prop.propfuc == showType && itemData.ownerId == 0L)
                        {
                            if (showType != 4)
                            {
                                showequipList.Add(itemData);
                            } else
                            {
                                if (showAllRunes)
                                {
                                    showequipList.Add(itemData);
                                }
                                else
                                {
                                    if (prop.Id.Equals(selectedRunepropId))
                                    {
                                        showequipList.Add(itemData);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }


        // 排序
        showequipList = showequipList.OrderByDescending(x => x.GetProp().quality).
            ThenByDescending(x => x.GetProp().buyPrice).ToList();
    }
    /// <summary>
    /// Every pooled cell is hidden first, so cells beyond the new list length stay hidden while the
    /// first showequipList.Count cells are refilled.
    /// </summary>
    void ShowProps()
    {
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        FillterData();
        if (showequipList.Count != 0)
        {
            for (var i = 0; i < showequipList.Count; i++)
            {
                OnCreate(i);
            }
        }
    }
    /// <summary>
    /// parms[0] is the item with its chosen quantity and parms[1] is the cell that asked. An
    /// existing entry with the same id is replaced, or removed when the quantity is 0. A new entry
    /// is added only when the quantity is nonzero.
    /// </summary>
    void UpdateSelling(params object[] parms)
    {
        var info = parms[0] as EquipData;
        var ui = parms[1] as SellItemInterator;

        for (int i = 0; i < recy.Count; i++)
        {
            if (recy[i].id == info.id)
            {
                // Replacing in place leaves the count unchanged, so the total must be recomputed
                // here by hand.
                if (info.num == 0) recy.RemoveAt(i); else recy[i] = info;
                UpdateRecy();
                ui.delete.Value = info.num == 0 ? false : true;
                ui.removeText.text = info.num.ToString();
                return;
            }
        }

        if (info.num != 0) recy.Add(info);
        ui.delete.Value = info.num == 0 ? false : true;
        ui.removeText.text = info.num.ToString();
    }


    /// <summary>
    /// Reuses the pooled cell at this index when one exists; otherwise it instantiates the prefab
    /// and appends it, which keeps the pool index equal to the list index.
    /// </summary>
    void OnCreate(int index)
    {
        ItemInterator<EquipData> com = GetInterator(index);
        //	新建道具的prefab
        var equipData = showequipList[index];
        if (com == null)
        {
            var ob = ResourceMgr.CreateUIPrefab("WithDrawSystem/PropItem", layout);
            var itd = ob.AddComponent<SellItemInterator>();
            interators.Add(itd);
            itd.SetView(equipData);
            itd.delete.Value = false;
            itd.ActiveText(withDrawShowType != WithDrawShowType.EquipDecomSystem);
        }
        else
        {
            var c = interators[index];
            c.SetView(equipData);
            c.ShowInterator();
            c.GetComponent<SellItemInterator>().delete.Value = false;
            c.GetComponent<SellItemInterator>().ActiveText(withDrawShowType != WithDrawShowType.EquipDecomSystem);
        }
        var sellcom = interators[index].GetComponent<SellItemInterator>();
        // Assigning replaces the handler left from the cell's previous item, so a reused cell
        // never acts on stale data.
        sellcom.onClick = null;
        sellcom.onClick = () =>
        {
            //  选中函数
            //  如果数量大于1，弹出输入框
            if (equipData.num > 1)
            {
                FacadeMgr.uiMgr.OpenUI(SystemType.SellSelection, equipData, sellcom);
            }
            else
            {
                // 如果数量为1，直接修改状态，遍历所有的，找到了就删掉，没有就加入，然后刷新显示
                for (int i = 0; i < recy.Count; i++)
                {
                    if (recy[i].id == equipData.id)
                    {
                        recy.RemoveAt(i);
                        sellcom.delete.Value = false;
                        return;
                    }
                }
                recy.Add(equipData);
                sellcom.delete.Value = true;
            }
        };
    }

    /// <summary>
    /// Returns null when the pool is missing, empty or shorter than index + 1, which tells OnCreate
    /// to create a new cell.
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
}
