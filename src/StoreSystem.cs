/*
 * Drives a shop panel that lists props from one drop group, narrowed to the category picked with a
 * group button. Open takes a drop id and group name, builds showList, shows only the category
 * buttons with matching props, then clicks the first visible one. Each click sets selectType and
 * calls RefreshBlocks, which rebuilds, filters and sorts showList before CreateProp fills a reused
 * pool of item views. A BuyLimitProp message runs the same refresh.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class StoreSystem : MUIBase
{
    private List<StoreData> store = new List<StoreData>();
    /// <summary>
    /// Pool of item views created on the first fill and reused afterwards; entries past the list
    /// length are hidden, not destroyed.
    /// </summary>
    private List<StoreItem> items = new List<StoreItem>();
    public Transform grid;
    public Transform vlayout;
    public Button withDrawBtn;
    private ScrollRect _scrollRect;

    public List<Button> groupButton;

    public Transform btnLayout;
    private GameTypes.PropFuc selectType;
    private List<Button> categoriesBtns;
    private List<OneDropConfig> showList;
    /// <summary>
    /// Static, so one marker object is shared by every StoreSystem and moved to whichever button
    /// was clicked last.
    /// </summary>
    public static GameObject selecting;
    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.BuyLimitProp, this, OnBuyLimitProp);
        grid = transform.FindChild<Transform>("grid");
        transform.FindChild<Button>("Close").onClick.AddListener(() =>
        {
            Close();
        });

        var cg = gameObject.AddComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 2);

        PropTips tips = PropTips.Instance;
        selectType = GameTypes.PropFuc.武器;
        _scrollRect = GetComponentInChildren<ScrollRect>();
        categoriesBtns = new List<Button>();
        btnLayout = transform.FindChild<Transform>("btnlayout1");
        btnLayout.AddActionToGroupBtn((gb =>
        {
            foreach (var btn in gb)
            {
                btn.onClick.AddListener(() =>
                {
                    // Button names hold the numeric value of a PropFuc category, so a button named
                    // "3" selects the category whose value is 3.
                    selectType = (GameTypes.PropFuc)Utility.CTInt(btn.name);
                    RefreshBlocks();
                    Selecting(btn);
                });
                groupButton.Add(btn);
            }
        }));
        GameTypes.GetNumbers(typeof(GameTypes.JobType));
        RefreshBlocks();
        // The scroll reset waits two frames so the first layout pass has run before the position
        // is set.
        Utility.Instance.WaitForFrame(2, () =>
        {
            if (_scrollRect != null)
            {
                _scrollRect.verticalNormalizedPosition = 1;
            }
        });

    }

    void OnBuyLimitProp(object[] parms)
    {
        RefreshBlocks();
    }

    void Selecting(Button btn)
    {
        if (selecting == null)
        {
            selecting = ResourceMgr.CreateUIPrefab("selecting", btn.transform);
        }
        selecting.transform.SetParent(btn.transform, false);
        selecting.transform.localPosition = Vector3.zero;
        Utility.CreateSelecting(btn.transform, "selecting");
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Order matters: button visibility reads the unfiltered showList built here, and
        // PickButton's click then filters it down to one category.
        PickShowData(parms);
        SetGroupBttonStates();
        SetJobButtonStates();
        PickButton();
    }

    void PickButton()
    {
        // Invoking onClick runs the listener added in OnAwake, so the first visible category
        // becomes selected and the grid is filled.
        groupButton.First(x => x.gameObject.activeSelf).onClick.Invoke();
    }
    DropConfig dc;
    DropGroup dg;
    void PickShowData(object[] parms)
    {
        // parms[0] is the drop id and parms[1] a group name; the first group in dc.dgs with that
        // groupName is kept in dg for later refreshes.
        string dropId = parms[0].ToString();
        dc = DropConfig.GetConfig(dropId);
        dg = null;
        foreach (DropGroup g in dc.dgs)
        {
            string random = parms[1].ToString();
            if (g.groupName.Equals(random))
            {
                dg = g;
                break;
            }
        }
        showList = dg.dropList.ToList();
        AdditionalStoreInfo(dropId);
    }

    void AdditionalStoreInfo(string dropId)
    {
        if (dropId.Equals(MessageEnum.旅行商人.ToString()))
        {
            // For the MessageEnum.旅行商人 store, props from the group named MessageEnum.通用 are
            // appended to the list.
            DropGroup allGroup = dc.dgs.Find(x => x.groupName.Equals(MessageEnum.通用.ToString()));
            showList.AddRange(allGroup.dropList);
        }
    }

    void SetJobButtonStates()
    {
        foreach (Button b in categoriesBtns)
        {
            Button btn = b;
            b.gameObject.SetActive(showList.Any(x => Utility.BinaryEnum((int)x.GetPropConfig().jobRequired, (GameTypes.JobType)Utility.CTInt(btn.name))));
        }
    }

    void SetGroupBttonStates()
    {
        foreach (Button b in groupButton)
        {
            Button btn = b;
            b.gameObject.SetActive(showList.Any(x => (int)x.GetPropConfig().propfuc == Utility.CTInt(btn.name)));
        }
    }

    void RefreshBlocks()
    {
        if (showList == null)
        {
            showList = new List<OneDropConfig>();
        }
        showList.Clear();
        // Before Open has set dg, as in the OnAwake call, the refresh stops with an empty list.
        if (dg == null)
        {
            return;
        }
        // showList is rebuilt from dg on every refresh because the filter below replaces it;
        // filtering the previous result would lose the other categories.
        showList = dg.dropList.ToList();
        AdditionalStoreInfo(dc.GroupId);
        // Keeps the selected category, then sorts by buy price, quality and category; prices 50
        // and 20 put the 20 first, and equal prices fall back to quality.
        showList = showList.Where(OnCompareType).OrderBy(x => ConfigInfo.GetProp(x.dropPropId).buyPrice)
               .ThenBy(x => ConfigInfo.GetProp(x.dropPropId).quality)
               .ThenBy(x => ConfigInfo.GetProp(x.dropPropId).propfuc).ToList();
        CreateProp();
    }

    bool OnCompareType(OneDropConfig x)
    {
        var conf = x.GetPropConfig();
        var prop = conf.propfuc;
        return conf.propfuc == selectType;
    }

    void CreateProp(params object[] parms)
    {

        if (dg != null)
        {

            if (items.Count == 0)
            {
                // At most 24 props can appear, since the pool has this fixed size and extra list
                // entries get no view.
                for (int i = 0; i < 24; i++)
                {
                    GameObject storeItem = ResourceMgr.CreateUIPrefab("StoreSystem/StoreItem", grid);
                    items.Add(storeItem.GetComponent<StoreItem>());
                }
            }
            store.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(true);
                if (i >= showList.Count)
                {
                    items[i].gameObject.SetActive(false);
                    continue;
                }
                var sd = new StoreData();
                sd.hasNum = showList[i].onlySaleNum;

                sd.propId = showList[i].dropPropId;
                sd.num = showList[i].max;
                store.Add(sd);
            }

            for (int i = 0; i < store.Count; i++)
            {
                items[i].SetView(store[i]);
            }
        }

        // After one frame the scroll returns to the top and the grid layout is rebuilt so newly
        // shown or hidden views are placed.
        Utility.Instance.WaitForFrame(1, () =>
        {
            _scrollRect.verticalNormalizedPosition = 1;
            LayoutRebuilder.ForceRebuildLayoutImmediate(grid.GetComponent<RectTransform>());
        });

    }
}
