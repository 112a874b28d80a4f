/*
 * Lists the unequipped items that can be used as combine material, and closes once an item has
 * been added to a combine slot. Open and Refresh both run ShowProps. It hides every pooled entry,
 * rebuilds showList from game data, then reuses or creates one entry per item. Entries are pooled
 * by index in interators, so entry i always shows showList[i], and spare entries stay hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CombineBagSystem : MUIBase
{
    public Transform baglayout;

    private GameDataMgr currentGData;
    private List<ItemInterator<EquipData>> interators;

    private List<EquipData> showList;

    Button[] btns;
    Coroutine co;

    public int groupId;

    public override void OnAwake()
    {
        base.OnAwake();
        currentGData = FacadeMgr.gameData;
        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(delegate { Close(); });
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();
        
        // Any AddToCombieSlot broadcast, from whatever sender, broadcasts TipObjExit and closes
        // this bag.
        command.AddMessage(Commands.AddToCombieSlot, this, OnChangePropInfo);
    }

    private void OnChangePropInfo(object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        Close();
    }

    private void AddInterator(ItemInterator<EquipData> data)
    {
        interators.Add(data);
    }

    private int GetInteratorCount()
    {
        return interators.Count;
    }
    private ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
            return null;
        if (interators.Count == 0)
            return null;
        if (interators.Count <= index)
            return null;
        return interators[index];
    }
    private void HideInterator(int index)
    {
        if (interators.Count > index)
        {
            interators[index].HideInterator();
        }
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        ShowProps(parms);
    }
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        ShowProps(parms);
    }
    public override void Close(params object[] parms)
    {
        base.Close(parms);
    }

    void FillterData()
    {
        showList.Clear();
        foreach (var item in currentGData.props)
        {
            var Data = item.Value;
            // ownerId 0 marks an item that no owner holds, so equipped items never appear.
            if (!Data.GetProp().NoCombineMaterial && Data.ownerId == 0)
            {
                showList.Add(Data);
            }
        }

        // Sorting is descending by quality, then equip level, then rating. ownerId is always 0
        // after the filter, so as the last key it never changes the order.
        showList = (from x in showList
                     orderby x.GetProp().quality descending,
                     x.GetProp().equipLevel descending,
                     x.GetProp().qualityAssessment descending,
                     x.ownerId
                     select x).ToList();
    }

    void OnCreate(int index)
    {
        // GetInterator returns null for an index past the pool, and indices arrive in order, so
        // the pool grows by exactly one entry here.
        if (GetInterator(index) == null)
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", baglayout);
            var itr = go.AddComponent<BagItemInterator>();
            interators.Add(itr);
            itr.SetView(showList[index]);
        }
        else
        {
            interators[index].SetView(showList[index]);
            interators[index].ShowInterator();
        }
    }

    void ShowProps(object[] parms)
    {
        // Hiding everything first keeps spare entries hidden. For example, 5 pooled entries and 3
        // items leave entries 3 and 4 hidden.
        for (int i = 0; i < interators.Count; i++)
            interators[i].HideInterator();
        FillterData();
        if (co != null)
        {
            StopCoroutine(co);
        }

        if (showList.Count != 0)
        {
            for (int i = 0; i < showList.Count; i++)
            {
                OnCreate(i);
            }
        }
    }
}
