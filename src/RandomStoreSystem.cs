/*
 * Store window that draws a random selection of offers from a configured drop group and shows them
 * in a fixed grid, filtered by category buttons. Open reads the drop config name, group name and
 * offer count from its arguments and rolls the selection. It then builds one button per job if any
 * equipment was rolled, plus one for items if any item was rolled, and clicks the button matching
 * the first character's job. Each category button fills showList and redraws the grid, and a
 * shared marker moves onto the clicked button.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RandomStoreSystem : MUIBase
{

    private List<StoreData> store = new List<StoreData>();
    private List<StoreItem> items = new List<StoreItem>();
    public Transform grid;
    public Transform vlayout;
    public Button withDrawBtn;
    private DropConfig dc;
    private DropGroup dg;
    private List<Button> CategoiesBtns;
    private int currentSelectJob;
    private List<OneDropConfig> realDrops = new List<OneDropConfig>();
    private List<OneDropConfig> randList = new List<OneDropConfig>();
    private List<OneDropConfig> showList;
    /// <summary>
    /// Shared by all instances through aoc; it is created once and then re-parented to whichever
    /// category button was last clicked.
    /// </summary>
    public static GameObject selecting;

    public override void OnAwake()
    {
        base.OnAwake();
        grid = Utility.FindChild<Transform>(transform, "grid");
        Button _close = Utility.FindChild<Button>(transform, "Close");
        _close.onClick.AddListener(() =>
        {
            Close();
        });
        // The window fades in from transparent over two seconds.
        var cg = gameObject.AddComponent<CanvasGroup>();
        cg.alpha = 0;
        DOTweenModuleUI.DOFade(cg, 1f, 2f);
        var iter = PropTips.Instance;
        withDrawBtn.onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.WithDrawSystem, WithDrawShowType.WithDrawProps);
        });
    }


    public override void Open(params object[] parms)
    {
        base.Open(parms);
        CreateProp(parms);
        // parms[0] is the drop config name, parms[1] is the group name within it, and parms[2] is
        // the number of offers to roll.
        dc = DropConfig.GetConfig(parms[0].ToString());
        dg = null;
        foreach (var d in dc.dgs)
        {
            if (d.groupName.Equals(parms[1].ToString()))
            {
                dg = d;
                break;
            }
        }
        int showCount = Utility.CTInt(parms[2]);
        realDrops.Clear();
        randList.Clear();
        foreach (var d in dg.dropList)
        {
            realDrops.Add(d);
        }
        // Each roll removes the picked drop from realDrops, so the same drop cannot be offered
        // twice.
        for (int i = 0; i < showCount; i++)
        {
            var index = Utility.RollIndex(0, realDrops.Count);
            randList.Add(realDrops[index]);
            realDrops.RemoveAt(index);
        }
        CreateVBtn();
        // The job enum value picks the first button to click. A value past the button list falls
        // back to button 0, which is the items button when no equipment was rolled.
        var job = (int)FacadeMgr.gameData.mapCharacterInfos.First().Value.battleInfo.job;
        if (job >= CategoiesBtns.Count)
        {
            job = 0;
        }
        CategoiesBtns[job].onClick.Invoke();
    }

    private void CreateVBtn()
    {
        // These flags decide which category buttons are needed, based only on the rolled drops.
        var anyProps = randList.Where(x => x.GetPropConfig().propfuc == GameTypes.PropFuc.道具).Count() != 0;
        var anyEquips = randList.Where(x => x.GetPropConfig().propfuc != GameTypes.PropFuc.道具).Count() != 0;
        var jobLength = GameTypes.GetNumbers(typeof(GameTypes.JobType));
        Utility.ResetCache(CategoiesBtns);
        if (CategoiesBtns == null)
        {
            CategoiesBtns = new List<Button>();
        }
        Debug.Log(anyProps);
        Debug.Log(anyEquips);
        if (anyEquips)
        {
            // One button per job type, in job value order, so Open can select a button by job.
            for (int i = 0; i < jobLength; i++)
            {
                var iter = i;
                var go = ResourceMgr.CreateUIPrefab("StoreSystem/CategoryBtn", vlayout, false);
                var btn = go.GetComponent<Button>();
                var _text = btn.GetComponentInChildren<Text>();
                GameTypes.JobType t = (GameTypes.JobType)iter;
                _text.text = GameTypes.GetJobName(t);
                _text.color = ColorMgr.GetJobType(t);
                CategoiesBtns.Add(btn);
                btn.onClick.AddListener(() =>
                {
                    currentSelectJob = iter;
                    // Keeps rolled drops whose required job flags include the selected job. The
                    // three OrderBy calls are stable, so the final order is by propfuc, then
                    // quality, then buyPrice.
                    showList = randList.Where(x => Utility.BinaryEnum((int)x.GetPropConfig().jobRequired, (GameTypes.JobType)currentSelectJob)).ToList();
                    showList = showList.OrderBy(x => ConfigInfo.GetProp(x.dropPropId).buyPrice).ToList();
                    showList = showList.OrderBy(x => ConfigInfo.GetProp(x.dropPropId).quality).ToList();
                    showList = showList.OrderBy(x => ConfigInfo.GetProp(x.dropPropId).propfuc).ToList();
                    CreateProp();
                    aoc(btn);
                });
            }
        }
        if (anyProps)
        {
            var go = ResourceMgr.CreateUIPrefab("StoreSystem/CategoryBtn", vlayout, false);
            var btn = go.GetComponent<Button>();
            CategoiesBtns.Add(btn);
            var _text = btn.GetComponentInChildren<Text>();
            _text.text = Localization.Get(200071);
            btn.onClick.AddListener(() =>
            {
                // Lists every item-type drop in the whole group, not just the rolled ones.
                showList = dg.dropList.Where(x => x.GetPropConfig().propfuc == GameTypes.PropFuc.道具).ToList();
                CreateProp();
                aoc(btn);
            });
        }
    }

    private void CreateProp(params object[] parms)
    {
        if (dg != null)
        {
            if (items.Count == 0)
            {
                // The grid has 24 slots (6 by 4), created once; offers past the 24th are not
                // shown.
                for (int i = 0; i < 6 * 4; i++)
                {
                    var go = ResourceMgr.CreateUIPrefab("StoreSystem/StoreItem", grid, false);
                    items.Add(go.GetComponent<StoreItem>());
                }
            }
            store.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].gameObject.SetActive(true);
                // Slots beyond the filtered list are hidden, and each visible offer has a quantity
                // of one.
                if (i >= showList.Count)
                {
                    items[i].gameObject.SetActive(false);
                    continue;
                }
                StoreData data = new StoreData();
                data.propId = showList[i].dropPropId;
                data.num = 1;
                store.Add(data);
            }
            for (int i = 0; i < store.Count; i++)
            {
                items[i].SetView(store[i]);
            }
        }

    }

    internal static void aoc(Button btn)
    {
        if (selecting == null)
        {
            selecting = ResourceMgr.CreateUIPrefab("selecting", btn.transform, false);
        }
        // Re-parenting without keeping world position, then zeroing the local position, centres
        // the marker on the clicked button.
        selecting.transform.SetParent(btn.transform, false);
        selecting.transform.localPosition = Vector3.zero;
        Utility.CreateSelecting(btn.transform, "selecting");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        CategoiesBtns.ForEach(x => x.onClick.RemoveAllListeners());
    }
}
