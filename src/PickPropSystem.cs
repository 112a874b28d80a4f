/*
 * Task-item picker: Open lists every prop in FacadeMgr.gameData.props that FillterMgr accepts as a
 * task prop, sorted, and creates or reuses list items through a coroutine. PickProp messages add
 * or remove an EquipData in the static currentPicked collection and mirror it as a non-clickable
 * preview in showSelectLayout. withDraw is interactable only while at least one item is picked.
 * Pressing it sends the Selected event and a ChooseProp message carrying currentPicked, then
 * closes. Every close shows pop message 90619 and sends the UnSelected event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PickPropSystem : MUIBase
{
    /// <summary>
    /// Static so other code can read the current picks; it is recreated in OnAwake and disposed
    /// with this object.
    /// </summary>
    public static ReactiveCollection<EquipData> currentPicked;
    List<EquipData> showList;
    List<ItemInterator<EquipData>> interators;
    public Transform baglayout;
    public Button withDraw;
    private Dictionary<EquipData, GameObject> equips = new Dictionary<EquipData, GameObject>();
    private CanvasGroup cg;
    public Transform showSelectLayout;
    private Coroutine co;

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90619));
        FacadeMgr.eventMgr.SendEvent("UnSelected");
    }

    public override void OnAwake()
    {
        base.OnAwake();
        showList = new List<EquipData>();
        interators = new List<ItemInterator<EquipData>>();
        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() => { Close(); });

        equips.Clear();
        cg = GetComponent<CanvasGroup>();

        currentPicked = new ReactiveCollection<EquipData>().AddTo(this);
        // Count changes drive withDraw: zero picks disables it, any pick enables it.
        currentPicked.ObserveCountChanged().Subscribe(x => { withDraw.interactable = x != 0; }).AddTo(this);
        withDraw.onClick.AddListener(() =>
        {
            FacadeMgr.eventMgr.SendEvent("Selected");
            FacadeMgr.BoardMessage(Commands.ChooseProp, this.gameObject, currentPicked);
            Close();
        });
        command.AddMessage(Commands.PickProp, this, OnPickProp);
    }

    void OnPickProp(params object[] parms)
    {
        // parms[0] is the add-or-remove flag and parms[1] is the EquipData.
        var add = Convert.ToBoolean(parms[0]);
        var data = parms[1] as EquipData;
        if (add)
        {
            AddEquipObj(data);
        }
        else
        {
            RemoveEquipData(data);
        }
    }

    public void AddEquipObj(EquipData data)
    {
        currentPicked.Add(data);
        var obj = ResourceMgr.CreateUIPrefab("PickPropSystem/PropItem", showSelectLayout);
        var inter = obj.AddComponent<PickPropInterator>();
        inter.canClick = false;
        inter.SetView(data);
        // Picking the same EquipData twice throws here, because Dictionary.Add rejects a duplicate
        // key.
        equips.Add(data, obj);
    }

    public void RemoveEquipData(EquipData data)
    {
        currentPicked.Remove(data);
        if (equips.ContainsKey(data))
        {
            Destroy(equips[data]);
            equips.Remove(data);
        }
    }

    public override void Open(params object[] parms)
    {
        // The zero-duration fade starts the panel transparent, then it fades in over one second.
        cg.DOFade(0, 0);
        cg.DOFade(1, 1);
        base.Open(parms);
        // Picks and preview objects are reset on every open, so no selection survives from the
        // last one.
        currentPicked.Clear();
        foreach (var v in equips)
        {
            Destroy(v.Value);
        }

        equips.Clear();
        showList.Clear();
        ShowProps(parms);
    }

    void ShowProps(object[] parms)
    {
        // Stops a list build still running from a previous open before the items are hidden and
        // refilled.
        if (co != null)
        {
            Utility.Instance.StopCoroutine(co);
            co = null;
        }

        for (var i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }

        foreach (var v in FacadeMgr.gameData.props)
        {
            var e = v.Value;
            if (FillterMgr.CanShow(GameTypes.PropFuc.任务, e, e.GetProp(), null, InteratorShowType.OnlyShowTaskProp))
            {
                showList.Add(e);
            }
        }

        // OrderByDescending after OrderBy makes quality the primary key, and LINQ's stable sort
        // keeps propId ascending within equal quality. Example: (propId 3, q2), (1, q1), (2, q2)
        // becomes 2, 3, 1.
        showList = showList.OrderBy(x => x.propId).OrderByDescending(x => x.GetProp().quality).ToList();
        if (showList.Count != 0)
        {
            co = Utility.Instance.CreateFrameDo(showList.Count, 0.01f, (index) => { OnCreate(index); });
        }

        
    }

    /// <summary>
    /// Returns the cached item at index, or null when none exists there yet, so OnCreate knows
    /// whether to create one.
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

    private void OnCreate(int index)
    {
        // No item at this index yet, so one is created and appended; existing items are refilled
        // and shown again after ShowProps hid them.
        if (GetInterator(index) == null)
        {
            var inter = ResourceMgr.CreateUIPrefab("PickPropSystem/PropItem", baglayout)
                .AddComponent<PickPropInterator>();
            interators.Add(inter);
            inter.SetView(showList[index]);
            return;
        }

        interators[index].SetView(showList[index]);
        interators[index].ShowInterator();
    }
}
