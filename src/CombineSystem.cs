/*
 * Runs an item-combining panel in Unity. Refresh lists the loose items of one category that may be
 * combined. The player fills slots, and each placement (OnAddSlot) recomputes the per-category
 * odds, the success chance, the level cap and the candidate drops. The Combine button checks that
 * five slots are filled and starts the animation. Comined then reads the slots, clears them and
 * calls CombineProp, which rolls a category, rolls success, picks a drop and removes the
 * materials. CombineProp and GetPropByMaxScore depend on the fields OnAddSlot fills, so a slot
 * must be filled after any reset before combining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Listens for command messages to stay in step with inventory and UI changes, and keeps the
/// combine odds in fields that are shared between slot placement and the combine roll.
/// </summary>
public class CombineSystem : MUIBase
{
    /// <summary>
    /// The hash is cached once so that the Combine button and Comined can set and clear the same
    /// Animator bool without looking up the string on each call.
    /// </summary>
    private static readonly int Combine = Animator.StringToHash("Combine");
    /// <summary>
    /// Cast to GameTypes.PropFuc to filter the list. Open overwrites it from
    /// showButton.GetFirstOpen, and Refresh overwrites it whenever its first parameter is an int.
    /// </summary>
    public int showType = 1201;
    public Button combine;
    /// <summary>
    /// OnAwake overwrites this from the child components, so their hierarchy order sets the slot
    /// indices used by CurrentSelectCombineSlot and by keys 1 to 5.
    /// </summary>
    public CombineInteratorSlot[] combineSlots;
    public Transform bagShowlayout;
    private Animator ani;
    private CombinedSlotInterator combined;
    private CanvasGroup cg;
    private Button combineBtn;

    /// <summary>
    /// Pool of item views. It only grows; views beyond the current list are blanked with
    /// SetView(null) and kept for reuse, and index i shows showList[i].
    /// </summary>
    private List<CombineItemInterator> Interators = new List<CombineItemInterator>();
    public Image slash;
    public Image slash2;

    public Text combineRate;
    public GameObject combinedObj;
    public ShowButtonWhenHas showButton;

    /// <summary>
    /// Holds the filtered and sorted items, index-aligned with Interators so that OnAddSlot can
    /// refresh the selection marks by position.
    /// </summary>
    private List<EquipData> showList = new List<EquipData>();

    /// <summary>
    /// Nested table keyed by two categories. Every row and column holds the same eleven categories,
    /// and each category paired with itself is 1.
    /// </summary>
    private Dictionary<GameTypes.PropFuc, Dictionary<GameTypes.PropFuc, double>> factormatrix
        = new Dictionary<GameTypes.PropFuc, Dictionary<GameTypes.PropFuc, double>>()
        {
            //卡片,素材 武器 护甲 头盔 符文 配饰 鞋子 戒指 技能 手套
            {
                GameTypes.PropFuc.卡片,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1},
                    {GameTypes.PropFuc.素材, 1},
                    {GameTypes.PropFuc.武器, 1},
                    {GameTypes.PropFuc.护甲, 1},
                    {GameTypes.PropFuc.头盔, 1},
                    {GameTypes.PropFuc.符文, 1},
                    {GameTypes.PropFuc.配饰, 1},
                    {GameTypes.PropFuc.鞋子, 1},
                    {GameTypes.PropFuc.戒指, 1},
                    {GameTypes.PropFuc.技能, 0.3},
                    {GameTypes.PropFuc.手套, 1}
                }
            },
            {
                GameTypes.PropFuc.素材,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1},
                    {GameTypes.PropFuc.素材, 1},
                    {GameTypes.PropFuc.武器, 2},
                    {GameTypes.PropFuc.护甲, 1.8},
                    {GameTypes.PropFuc.头盔, 1.5},
                    {GameTypes.PropFuc.符文, 2},
                    {GameTypes.PropFuc.配饰, 2},
                    {GameTypes.PropFuc.鞋子, 1.3},
                    {GameTypes.PropFuc.戒指, 2},
                    {GameTypes.PropFuc.技能, 0.5},
                    {GameTypes.PropFuc.手套, 1.4}
                }
            },
            {
                GameTypes.PropFuc.武器,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 0.8},
                    {GameTypes.PropFuc.素材, 0.4},
                    {GameTypes.PropFuc.武器, 1},
                    {GameTypes.PropFuc.护甲, 0.8},
                    {GameTypes.PropFuc.头盔, 1},
                    {GameTypes.PropFuc.符文, 1.3},
                    {GameTypes.PropFuc.配饰, 1},
                    {GameTypes.PropFuc.鞋子, 0.66},
                    {GameTypes.PropFuc.戒指, 1.2},
                    {GameTypes.PropFuc.技能, 0.25},
                    {GameTypes.PropFuc.手套, 0.66}
                }
            },
            {
                GameTypes.PropFuc.护甲,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1},
                    {GameTypes.PropFuc.素材, 0.5},
                    {GameTypes.PropFuc.武器, 1.5},
                    {GameTypes.PropFuc.护甲, 1},
                    {GameTypes.PropFuc.头盔, 0.8},
                    {GameTypes.PropFuc.符文, 1.6},
                    {GameTypes.PropFuc.配饰, 1.2},
                    {GameTypes.PropFuc.鞋子, 0.8},
                    {GameTypes.PropFuc.戒指, 1.4},
                    {GameTypes.PropFuc.技能, 0.35},
                    {GameTypes.PropFuc.手套, 0.8}
                }
            },
            {
                GameTypes.PropFuc.头盔,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1.1},
                    {GameTypes.PropFuc.素材, 0.7},
                    {GameTypes.PropFuc.武器, 1.4},
                    {GameTypes.PropFuc.护甲, 1.2},
                    {GameTypes.PropFuc.头盔, 1},
                    {GameTypes.PropFuc.符文, 1.8},
                    {GameTypes.PropFuc.配饰, 1.4},
                    {GameTypes.PropFuc.鞋子, 0.9},
                    {GameTypes.PropFuc.戒指, 1.4},
                    {GameTypes.PropFuc.技能, 0.45},
                    {GameTypes.PropFuc.手套, 0.9}
                }
            },
            {
                GameTypes.PropFuc.符文,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1},
                    {GameTypes.PropFuc.素材, 0.3},
                    {GameTypes.PropFuc.武器, 1},
                    {GameTypes.PropFuc.护甲, 0.8},
                    {GameTypes.PropFuc.头盔, 0.7},
                    {GameTypes.PropFuc.符文, 1},
                    {GameTypes.PropFuc.配饰, 0.85},
                    {GameTypes.PropFuc.鞋子, 0.6},
                    {GameTypes.PropFuc.戒指, 1},
                    {GameTypes.PropFuc.技能, 0.25},
                    {GameTypes.PropFuc.手套, 0.6}
                }
            },
            {
                GameTypes.PropFuc.配饰,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1.2},
                    {GameTypes.PropFuc.素材, 0.7},
                    {GameTypes.PropFuc.武器, 1.4},
                    {GameTypes.PropFuc.护甲, 0.9},
                    {GameTypes.PropFuc.头盔, 0.8},
                    {GameTypes.PropFuc.符文, 1.1},
                    {GameTypes.PropFuc.配饰, 1},
                    {GameTypes.PropFuc.鞋子, 0.72},
                    {GameTypes.PropFuc.戒指, 1.2},
                    {GameTypes.PropFuc.技能, 0.3},
                    {GameTypes.PropFuc.手套, 0.72}
                }
            },
            {
                GameTypes.PropFuc.鞋子,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1.5},
                    {GameTypes.PropFuc.素材, 0.8},
                    {GameTypes.PropFuc.武器, 1.8},
                    {GameTypes.PropFuc.护甲, 1.4},
                    {GameTypes.PropFuc.头盔, 1.3},
                    {GameTypes.PropFuc.符文, 2},
                    {GameTypes.PropFuc.配饰, 1.1},
                    {GameTypes.PropFuc.鞋子, 1},
                    {GameTypes.PropFuc.戒指, 1.8},
                    {GameTypes.PropFuc.技能, 0.7},
                    {GameTypes.PropFuc.手套, 1}
                }
            },
            {
                GameTypes.PropFuc.戒指,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1},
                    {GameTypes.PropFuc.素材, 0.5},
                    {GameTypes.PropFuc.武器, 1.4},
                    {GameTypes.PropFuc.护甲, 0.9},
                    {GameTypes.PropFuc.头盔, 0.8},
                    {GameTypes.PropFuc.符文, 1.2},
                    {GameTypes.PropFuc.配饰, 0.9},
                    {GameTypes.PropFuc.鞋子, 0.7},
                    {GameTypes.PropFuc.戒指, 1},
                    {GameTypes.PropFuc.技能, 0.3},
                    {GameTypes.PropFuc.手套, 0.7}
                }
            },
            {
                GameTypes.PropFuc.技能,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 2.3},
                    {GameTypes.PropFuc.素材, 1.1},
                    {GameTypes.PropFuc.武器, 3},
                    {GameTypes.PropFuc.护甲, 2},
                    {GameTypes.PropFuc.头盔, 1.8},
                    {GameTypes.PropFuc.符文, 3},
                    {GameTypes.PropFuc.配饰, 1.9},
                    {GameTypes.PropFuc.鞋子, 1.3},
                    {GameTypes.PropFuc.戒指, 2.8},
                    {GameTypes.PropFuc.技能, 1},
                    {GameTypes.PropFuc.手套, 1.3}
                }
            },
            {
                GameTypes.PropFuc.手套,
                new Dictionary<GameTypes.PropFuc, double>()
                {
                    {GameTypes.PropFuc.卡片, 1.5},
                    {GameTypes.PropFuc.素材, 0.8},
                    {GameTypes.PropFuc.武器, 1.8},
                    {GameTypes.PropFuc.护甲, 1.4},
                    {GameTypes.PropFuc.头盔, 1.3},
                    {GameTypes.PropFuc.符文, 2},
                    {GameTypes.PropFuc.配饰, 1.1},
                    {GameTypes.PropFuc.鞋子, 1},
                    {GameTypes.PropFuc.戒指, 1.8},
                    {GameTypes.PropFuc.技能, 0.7},
                    {GameTypes.PropFuc.手套, 1}
                }
            }
        };


    /// <summary>
    /// Each material category's share of the total combine score, rebuilt in OnAddSlot. These are
    /// the weights GetRandomEquipment uses to choose the output category.
    /// </summary>
    private Dictionary<GameTypes.PropFuc, double> droprates = new Dictionary<GameTypes.PropFuc, double>();
    /// <summary>
    /// The equipLevel of each filled slot. Its maximum becomes okLevel.
    /// </summary>
    private List<double> realEquipLevle = new List<double>();
    /// <summary>
    /// Drop-table entries whose category appears among the materials, sorted by equipLevel in
    /// ascending order. GetPropByMaxScore narrows this list in place to finalPick, and OnAddSlot
    /// clears and rebuilds it.
    /// </summary>
    private List<OneDropConfig> dropCaches = new List<OneDropConfig>();
    /// <summary>
    /// Set in CombineProp before the success roll and read by GetPropByMaxScore to filter
    /// dropCaches.
    /// </summary>
    private GameTypes.PropFuc finalPick;
    /// <summary>
    /// Chance of success from 0 to 1, computed in OnAddSlot and rolled in CombineProp.
    /// </summary>
    private double dropRate;
    /// <summary>
    /// The highest equipLevel among the materials, truncated to an int.
    /// </summary>
    private int okLevel; //允许掉落的最大等级

    /// <summary>
    /// Wires the close and combine buttons, registers the message handlers, and caches the
    /// Animator, the result slot and the result slot's CanvasGroup.
    /// </summary>
    public override void OnAwake()
    {
        base.OnAwake();
        Utility.FindChild<Button>(transform, "Close").OnClickAsObservable().Subscribe(x => Close())
            .AddTo(this);
        combineSlots = GetComponentsInChildren<CombineInteratorSlot>();

        command.AddMessage(Commands.OnCombineItemClicked, this, OnCombineItemClicked);
        command.AddMessage(Commands.AddToCombieSlot, this, OnAddSlot);
        command.AddMessage(Commands.ShowCombineType, this, Refresh);
        command.AddMessage(Commands.ChangePropInfo, this, Refresh);
        command.AddMessage(Commands.OnSubSystemOpen, this, OnSubSystemOpen);
        command.AddMessage(Commands.CanvasTopUIChanged, this, OnCanvasTopUIChange);

        ani = GetComponent<Animator>();
        combined = GetComponentInChildren<CombinedSlotInterator>();
        cg = combined.GetComponent<CanvasGroup>();
        // A zero-length fade hides the result slot at once so that no result shows before the
        // first combine.
        combined.GetComponent<CanvasGroup>().DOFade(0, 0);
        combineBtn = Utility.FindChild<Button>(transform, "Combine");
        combineBtn.OnClickAsObservable().Subscribe(x =>
        {
            // At least five slots must hold a value. Otherwise the panel shows a popup and nothing
            // starts.
            if (combineSlots.Count(value => value.GetValue() != null) < 5)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90027));
                return;
            }

            // Clears and hides the previous result before the animation. Comined later clears the
            // Combine bool again.
            combined.SetView(null);
            cg.DOFade(0, 0);
            ani.SetBool(Combine, true);
        }).AddTo(this);
    }

    /// <summary>
    /// Skips the refresh when the change reports this panel itself as the top UI.
    /// </summary>
    private void OnCanvasTopUIChange(object[] parms)
    {
        if (parms.Length >= 1 && parms[0] == (object) this) return;
        Refresh();
    }

    /// <summary>
    /// Open broadcasts this message with itself as the first parameter, so this panel stays open
    /// while any other subsystem that opens closes it.
    /// </summary>
    private void OnSubSystemOpen(object[] parms)
    {
        if (parms[0] != (object) this) Close();
    }

    private void OnCombineItemClicked(object[] parms)
    {
        Refresh(parms);
    }

    /// <summary>
    /// Broadcasts before base.Open so that other subsystems close first. It then picks the first
    /// open category tab and shows the placeholder rate text until the slots are full.
    /// </summary>
    public override void Open(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.OnSubSystemOpen, this, this);
        base.Open(parms);
        showType = showButton.GetFirstOpen();
        Refresh();
        combineRate.text = string.Format(Localization.Get(90028));
    }

    /// <summary>
    /// Rebuilds the item list. It does nothing while inactive or when its first parameter is this
    /// panel, which keeps the panel from reacting to its own messages.
    /// </summary>
    public override void Refresh(params object[] parms)
    {
        if (!this.gameObject.activeSelf) return;
        if (parms.Length < 1 || parms[0] != (object) this)
            base.Refresh(parms);
        else
        {
            return;
        }

        if (parms != null && parms.Length != 0 && parms[0] is int)
        {
            // An int first parameter selects the category, as sent by ShowCombineType.
            showType = Utility.CTInt(parms[0]);
        }

        showList.Clear();
        foreach (var kv in FacadeMgr.gameData.props)
        {
            // Only items that are not marked NoCombineMaterial and whose ownerId is 0 are listed.
            if (kv.Value.GetProp().NoCombineMaterial) continue;
            if (kv.Value.ownerId == 0)
                showList.Add(kv.Value);
        }

        //排序优先级：品质>强化等级>掉落评分

        showList = showList.OrderByDescending(x => x.GetProp().quality).ThenByDescending(x => x.GetProp().equipLevel)
            .ThenByDescending(x => x.GetProp().qualityAssessment).ToList();
        //只显示当前类型的
        var filterType = (GameTypes.PropFuc) showType;
        // Where keeps the order of its input, so the quality, level and assessment ordering
        // survives the category filter.
        showList = showList.Where(x => x.GetProp().propfuc == filterType).ToList();

        CreateItems();
        RefreshTypeButtions();
    }

    //创建合成道具界面
    private void CreateItems()
    {
        // Positive means more items than views, so new views are instantiated. Negative means
        // spare views, which are blanked.
        int lessNum = showList.Count - Interators.Count;
        if (lessNum > 0)
        {
            for (int i = 0; i < lessNum; i++)
            {
                var obj = ResourceMgr.CreateUIPrefab(combinedObj,
                    bagShowlayout);
                Interators.Add(obj.GetComponent<CombineItemInterator>());
            }
        }
        else if (lessNum < 0)
        {
            // With 10 views and 7 items, lessNum is -3 and i runs from 6 to 9. Index 6 is blanked
            // and then set again by the loop below. The i >= 0 guard skips the negative start when
            // the list is empty, for example 3 views and 0 items gives a start of -1.
            for (int i = Interators.Count + lessNum - 1; i < Interators.Count; i++)
            {
                if (i >= 0)
                    Interators[i].SetView(null);
            }
        }

        // Binds each listed item to the view at the same index and updates its selection mark.
        for (int i = 0; i < showList.Count; i++)
        {
            Interators[i].SetView(showList[i]);
            Interators[i].RefreshSelected(showList[i]);
            Interators[i].ShowInterator();
        }
    }

    /// <summary>
    /// Handles an item dropped into the selected slot, then recomputes every value CombineProp
    /// needs. The cached lists are cleared first so that nothing from the previous layout is left.
    /// </summary>
    private void OnAddSlot(object[] parms)
    {
        realEquipLevle.Clear();
        dropCaches.Clear();
        droprates.Clear();

        combineSlots[FacadeMgr.gameData.CurrentSelectCombineSlot].SetView(parms[0]);
        var curEquipData = parms[0] as EquipData;
        // The same item id cannot sit in two slots, so it is removed from every slot except the
        // one just filled.
        for (int i = 0; i < combineSlots.Length; i++)
        {
            if (FacadeMgr.gameData.CurrentSelectCombineSlot == i) continue;
            var combinedProp = combineSlots[i].GetValue() as EquipData;
            if (combinedProp != null && curEquipData != null && combinedProp.id == curEquipData.id)
            {
                combineSlots[i].SetView(null);
            }
        }

        // Updates the selection marks on the list to match the new slot contents.
        for (int i = 0; i < showList.Count; i++)
        {
            Interators[i].RefreshSelected(showList[i]);
        }

        //计算

        double maxLevel = 0;
        // Totals GetCombineScore per category. These totals become the weights in droprates.
        Dictionary<GameTypes.PropFuc, double> propucStates = new Dictionary<GameTypes.PropFuc, double>();
        bool canContinue = true;
        double totalScore = 0;
        double totalCombineMatirialScore = 0;
        double materialMaxStar = 0;
        for (int i = 0; i < combineSlots.Length; i++)
        {
            var data = combineSlots[i].GetData();
            var prop = combineSlots[i].GetPropConfig();
            // An empty slot sets canContinue to false. The totals still include the filled slots,
            // but the full rate calculation is skipped.
            if (prop != null)
            {
                //根据材料星和数量计算调整倍数
                var curPower = Mathf.Pow(3, (int) prop.quality + 1);
                // The weight grows threefold per quality step: quality 0 gives 3 and quality 2
                // gives 27.
                totalCombineMatirialScore += curPower;
                if (materialMaxStar < (int) prop.quality)
                {
                    materialMaxStar = (int) prop.quality;
                }

                realEquipLevle.Add(prop.equipLevel);
                //每类材料有不同的价格系数
                var oneCost = priceMatix[prop.propfuc];
                // The level is scaled by the category's price factor. The largest product is kept
                // in maxLevel and used as the cost divisor below. For example, level 20 with a
                // factor of 0.8 gives 16.
                var curCost = prop.equipLevel * oneCost;
                var qua = data.GetCombineScore();
                if (!propucStates.ContainsKey(prop.propfuc))
                {
                    propucStates.Add(prop.propfuc, qua);
                }
                else
                {
                    propucStates[prop.propfuc] += qua;
                }

                if (curCost > maxLevel)
                {
                    maxLevel = curCost;
                }

                totalScore += qua;
            }
            else
            {
                canContinue = false;
            }
        }

        //各类型的掉落占比
        foreach (var kv in propucStates)
        {
            // Category score divided by the total. Scores of weapon 30 and armour 10 give 0.75 and
            // 0.25, and the shares sum to 1.
            droprates.Add(kv.Key, kv.Value / totalScore);
        }

        // With a total score of 100 and a maxLevel of 10, this gives (100 - 10) / 5 / 10 = 1.8
        // before the quality adjustment.
        double totalPower = (totalScore - maxLevel) / 5f / maxLevel;
        dropRate = totalPower;
        if (!canContinue)
        {
            combineRate.text = string.Format(Localization.Get(90028));
        }
        else
        {
            var sb = new StringBuilder();
            // Takes candidate outputs from the first drop group of the config named by
            // MessageEnum.伦兰特魔盒 and keeps only the categories that are present among the
            // materials.
            foreach (var oneDrop in DropConfig.GetConfig(MessageEnum.伦兰特魔盒.ToString()).dgs.First().dropList)
            {
                var prop = oneDrop.GetPropConfig();
                if (droprates.ContainsKey(prop.propfuc))
                {
                    dropCaches.Add(oneDrop);
                }
            }

            // The ascending level order is relied on by GetPropByMaxScore, which picks by index.
            dropCaches = dropCaches.OrderBy(x => x.GetPropConfig().equipLevel).ToList();
            okLevel = (int) realEquipLevle.Max(x => x);
            // mmax is the highest level among the candidates of every material category, not only
            // the one rolled later.
            var mmax = dropCaches.Max(x => x.GetPropConfig().equipLevel);
            double power = 0;
            if ((int) materialMaxStar == 0)
            {
                power = 1;
            }
            else
            {
                // Compares the summed quality weights with five items at the best quality present.
                // Qualities 2, 2, 2, 2 and 1 give (4 × 27 + 9) / (27 × 5) = 117 / 135 ≈ 0.87. Five
                // items of equal quality give 1.
                power = totalCombineMatirialScore / (Mathf.Pow(3, (int) materialMaxStar + 1) * 5);
            }

            dropRate *= power;
            dropRate = Math.Max(0.005, dropRate); //控制最小概率
            //持有幸之书时概率翻倍
            if (FacadeMgr.gameData.ContainProp("972", 1))
            {
                // Doubles the chance when gameData reports prop "972" with count 1. This happens
                // after the 0.005 floor and before the cap of 1.
                dropRate *= 2;
            }

            //最多100%
            if (dropRate > 1) dropRate = 1;

            // If the best material already reaches the highest candidate level, success becomes
            // certain and an extra line is shown.
            if (okLevel >= mmax)
            {
                sb.AppendLine(Localization.Get(90029));
                dropRate = 1;
            }

            //最终显示各类型掉落概率
            foreach (var kv in droprates)
            {
                // Shows each category share as a rounded percentage, for example 0.75 becomes
                // "75".
                sb.AppendLine(GameTypes.GetPropFucLocalization(kv.Key) + " <color=#00ff00> " +
                              Math.Round(kv.Value * 100, 2) + "</color> " + "%");
            }

            sb.AppendLine(string.Format(Localization.Get(90030), Math.Round(dropRate * 100, 2)));
            combineRate.text = sb.ToString();
        }
    }

    //调整按钮
    private void RefreshTypeButtions()
    {
        // Each button's GameObject name must parse as the int value of a PropFuc. The tab is shown
        // only when at least one listed item of that type exists, using the same ownerId and
        // NoCombineMaterial filter as Refresh.
        for (int i = 0; i < btns.Count; i++)
        {
            var type = Convert.ToInt32(btns[i].name);
            var getNum = FacadeMgr.gameData.props
                .Count(x => x.Value.GetProp().propfuc == (GameTypes.PropFuc) type && x.Value.ownerId == 0
                             && !x.Value.GetProp().NoCombineMaterial);
            btns[i].gameObject.SetActive(getNum >= 1);
        }
    }


    /// <summary>
    /// Category tab objects whose names are PropFuc int values.
    /// </summary>
    public List<GameObject> btns;

    /// <summary>
    /// Clears the animation bool, then collects the slot items before ResetAllCombineSlot empties
    /// them. The order matters, because after the reset the slots return null.
    /// </summary>
    public void Comined()
    {
        ani.SetBool(Combine, false);
        List<EquipData> wantCombine = new List<EquipData>();
        foreach (var pair in combineSlots)
        {
            if (pair.GetValue() != null)
            {
                var ed = pair.GetValue() as EquipData;
                wantCombine.Add(ed);
            }
        }

        //调用重置，还原格子状态
        ResetAllCombineSlot();
        // Shows the new item only on success. ChangePropInfo is sent afterwards so that the lists
        // refresh once the materials are gone.
        var newEquipment = CombineProp(wantCombine);
        if (newEquipment != null) combined.SetView(newEquipment);
        command.SendMessage(Commands.ChangePropInfo, this);
    }

    /// <summary>
    /// Weighted roulette pick: it rolls a value up to the sum of the weights, then walks the
    /// cumulative sum.
    /// </summary>
    public GameTypes.PropFuc GetRandomEquipment(Dictionary<GameTypes.PropFuc, double> equipmentProbabilities)
    {
        double totalProb = 0;

        // 计算所有装备的总概率（权重）
        foreach (var kvp in equipmentProbabilities)
        {
            totalProb += kvp.Value;
        }

        // 随机生成一个小于总概率的数
        var randomValue = Utility.RollRound(0, (float) totalProb);

        // 遍历每个装备的概率，确定选择哪个装备
        double currentProb = 0;
        foreach (var kvp in equipmentProbabilities)
        {
            currentProb += kvp.Value;
            // With weights A 0.75 and B 0.25, a roll of 0.8 passes A at 0.75 and stops at B at
            // 1.0. A roll of 0.5 returns A.
            if (randomValue <= currentProb)
            {
                return kvp.Key; // 返回选择的装备
            }
        }

        // 如果没有选择任何装备，返回随机一个
        var keys = equipmentProbabilities.Keys.ToList();
        // Reached only if the roll lies above the final cumulative sum. It then returns a key
        // chosen by Utility.RollRound over the key indices.
        return keys[Utility.RollRound(0, keys.Count)];
    }


    /// <summary>
    /// The category is rolled before success, so finalPick is set even when the combine fails.
    /// </summary>
    public EquipData CombineProp(List<EquipData> wantCombine)
    {
        List<EquipData> newGet = new List<EquipData>();
        finalPick = GetRandomEquipment(droprates);
        if (!Utility.Roll(dropRate))
        {
            // Failure fades the result slot out over one second and shows the failure popup. No
            // item is added.
            cg.DOFade(0, 1);
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90067));
        }
        else
        {
            cg.DOFade(1, 1);
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90068));
            //判断选取最大等级装备
            var randomId = GetPropByMaxScore();
            // Adds one copy of the chosen config id. AddEquipByConfig's returned list supplies the
            // item shown as the result.
            newGet = FacadeMgr.gameData.AddEquipByConfig(randomId, 1);
        }

        // Every material is removed with its full count, whether the combine succeeds or fails.
        foreach (var data in wantCombine)
        {
            FacadeMgr.gameData.RemoveEquip(data.id, data.num, true);
        }

        if (newGet.Count > 0) return newGet[0];
        return null;
    }

    /// <summary>
    /// Picks the drop one level step above the best material within finalPick's category, and
    /// returns the last entry when no entry sits higher.
    /// </summary>
    public string GetPropByMaxScore()
    {
        // Reassigns the shared list to the filtered result. Where keeps the ascending level order
        // set in OnAddSlot.
        dropCaches = dropCaches.Where(x => x.GetPropConfig().propfuc == finalPick).ToList();
        int select = 0;
        var maxl = dropCaches.Max(x => x.GetPropConfig().equipLevel);
        //允许掉落的最大等级超过了最高等级
        if (okLevel > maxl)
        {
            // When okLevel is above every candidate, the highest-level candidate is taken.
            select = dropCaches.Count - 1;
        }
        else
        {
            // Finds the first candidate at or above okLevel and steps one index past it. Levels
            // 10, 20 and 30 with okLevel 15 match at index 1 and select index 2, which is level
            // 30.
            for (int i = 0; i < dropCaches.Count; i++)
            {
                PropConfig pro = dropCaches[i].GetPropConfig();
                if (okLevel <= pro.equipLevel)
                {
                    select = i + 1;
                    break;
                }
            }

            // Clamps the step past the end. With okLevel 30 in the same list, select becomes 3 and
            // is pulled back to 2.
            if (select >= dropCaches.Count)
            {
                select = dropCaches.Count - 1;
            }
        }


        return dropCaches[select].dropPropId;
    }


    //材料性价比

    public static Dictionary<GameTypes.PropFuc, double> priceMatix = new Dictionary<GameTypes.PropFuc, double>
    {
        {GameTypes.PropFuc.卡片, 0.7},
        {GameTypes.PropFuc.素材, 0.5},
        {GameTypes.PropFuc.武器, 1},
        {GameTypes.PropFuc.护甲, 0.8},
        {GameTypes.PropFuc.头盔, 0.7},
        {GameTypes.PropFuc.符文, 0.7},
        {GameTypes.PropFuc.配饰, 0.8},
        {GameTypes.PropFuc.鞋子, 0.4},
        {GameTypes.PropFuc.戒指, 0.8},
        {GameTypes.PropFuc.技能, 0.25},
        {GameTypes.PropFuc.手套, 0.4}
    };


    /// <summary>
    /// Clears the slots and the result, and closes the bag UI that runs alongside this panel.
    /// </summary>
    public override void Close(params object[] parms)
    {
        base.Close(parms);
        ResetAllCombineSlot();
        FacadeMgr.uiMgr.CloseUI(SystemType.CombineBagSystem);
    }

    /// <summary>
    /// Resets only the visuals and the rate text. droprates, dropRate and dropCaches stay until the
    /// next OnAddSlot.
    /// </summary>
    private void ResetAllCombineSlot()
    {
        foreach (var pair in combineSlots)
        {
            pair.SetView(null);
        }

        combined.GetComponent<CanvasGroup>().DOFade(0, 0);
        combined.SetView(null);
        combineRate.text = "";
    }

    private void Update()
    {
        SelectCombineSlot();
    }

    /// <summary>
    /// Keys 1 to 5 select slots 0 to 4 and broadcast a click. The else-if chain handles one key per
    /// frame, and the lower number wins.
    /// </summary>
    private void SelectCombineSlot()
    {
        if (InputManager.GetKeyDown(KeyCode.Alpha1))
        {
            FacadeMgr.gameData.CurrentSelectCombineSlot = 0;
            FacadeMgr.BoardMessage(Commands.OnCombineItemClicked, this);
            Utility.CreateSelecting(combineSlots[0].transform, "selecting");
        }
        else if (InputManager.GetKeyDown(KeyCode.Alpha2))
        {
            FacadeMgr.gameData.CurrentSelectCombineSlot = 1;
            FacadeMgr.BoardMessage(Commands.OnCombineItemClicked, this);
            Utility.CreateSelecting(combineSlots[1].transform, "selecting");
        }
        else if (InputManager.GetKeyDown(KeyCode.Alpha3))
        {
            FacadeMgr.gameData.CurrentSelectCombineSlot = 2;
            FacadeMgr.BoardMessage(Commands.OnCombineItemClicked, this);
            Utility.CreateSelecting(combineSlots[2].transform, "selecting");
        }
        else if (InputManager.GetKeyDown(KeyCode.Alpha4))
        {
            FacadeMgr.gameData.CurrentSelectCombineSlot = 3;
            FacadeMgr.BoardMessage(Commands.OnCombineItemClicked, this);
            Utility.CreateSelecting(combineSlots[3].transform, "selecting");
        }
        else if (InputManager.GetKeyDown(KeyCode.Alpha5))
        {
            FacadeMgr.gameData.CurrentSelectCombineSlot = 4;
            FacadeMgr.BoardMessage(Commands.OnCombineItemClicked, this);
            Utility.CreateSelecting(combineSlots[4].transform, "selecting");
        }
    }
}

/// <summary>
/// Shows the combine result and shows its tooltip while the pointer is over it. Its value lives in
/// the ReactiveProperty data, so each SetView redraws through RefreshItem.
/// </summary>
public class CombinedSlotInterator : InteratorSlot, IPointerEnterHandler, IPointerExitHandler
{
    private Image icon;


    private PropConfig pc;

    private Sprite defaultIcon;
    private Image quality;

    private void Awake()
    {
        icon = Utility.FindChild<Image>(transform, "Icon");
        quality = Utility.FindChild<Image>(transform, "quality");
        // The sprite from the scene is kept so that an empty value can restore it.
        defaultIcon = icon.sprite;
        if (data == null)
        {
            data = new ReactiveProperty<object>();
        }

        // Every change to data.Value redraws the icon and the quality colour.
        data.Subscribe(value => { RefreshItem(); }).AddTo(this);
    }


    public override void SetView(object objdata)
    {
        data.Value = objdata;
    }

    public object GetValue()
    {
        return data.Value;
    }

    /// <summary>
    /// Left empty so that clicking the result does nothing.
    /// </summary>
    protected override void OnPointerClick()
    {
    }


    public override void RefreshItem()
    {
        if (data.Value != null)
        {
            // A non-null value must be EquipData, because the cast result is used without a check.
            var eqip = data.Value as EquipData;
            pc = eqip.GetProp();
            icon.sprite = pc.Icon;
            quality.color = ColorMgr.GetPropQuality(pc.quality);
        }
        else
        {
            icon.sprite = defaultIcon;
            quality.color = Color.gray;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Instantiates the tips prefab the first time it is needed, then broadcasts the value and
        // the slot's screen position.
        if (PropTips.Instance == null)
            ResourceMgr.CreateUIPrefab("TipSystems/Tips", FacadeMgr.uiMgr.Canvas);
        FacadeMgr.BoardMessage(Commands.TipObjEnter, this, data.Value, (Vector2) transform.position);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
}

/// <summary>
/// Base for buttons that handle their own click. A subclass implements OnClicked and needs a Button
/// component on the same object.
/// </summary>
public abstract class GroupButton : MonoBehaviour
{
    protected abstract void OnClicked();

    private void Start()
    {
        // Subscribes in Start, and the subscription is released with the component through AddTo.
        GetComponent<Button>().OnClickAsObservable().Subscribe(x => OnClicked()).AddTo(this);
    }
}
