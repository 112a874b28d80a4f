/*
 * Lists every item whose config has isGodProp from the shared game data in a pooled grid of
 * GodItemInterator views. Open and Refresh both run ShowProps, which hides all pooled views and
 * rebuilds showList. It then calls OnCreate per index from a coroutine, reusing the view at that
 * index or appending a new one. Unlike the other bag panels, the list keeps the order in which
 * props enumerates and is not sorted. Closing resets BagShowType to All.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = System.Random;

public class GodInteratorSystem : MUIBase
{
    public Transform baglayout;
    GameDataMgr currentGData;
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showList;
    Coroutine co;

    public override void OnAwake()
    {
        base.OnAwake();
        
        currentGData = FacadeMgr.gameData;

        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() => { Close(); });

        //items
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();

        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
    }
    
    private void OnChangePropInfo(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);
        Close();
    }

    void AddInterator(ItemInterator<EquipData> data)
    {
        interators.Add(data);
    }

    int GetInteratorCount()
    {
        return interators.Count;
    }

    ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
            return null;

        if (interators.Count == 0)
            return null;

        // With a pool of 2, index 2 or above returns null, which tells OnCreate to instantiate
        // instead of reuse.
        if (interators.Count <= index)
            return null;

        return interators[index];
    }

    void HideInterator(int index)
    {
        // Indices at or past the pool size are ignored rather than throwing.
        if (interators.Count > index)
            interators[index].HideInterator();
    }

    public override void Refresh(params object[] parms)
    {
 
        base.Refresh(parms);
        ShowProps(parms);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
       
        // Open calls ShowProps directly, so base.Refresh does not run on opening.
        ShowProps(parms);
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.gameData.BagShowType = InteratorShowType.All;
    }

//女神毫不客气的全背包搜索
    void FillterData()
    {
        showList.Clear();
        foreach (var node in currentGData.props)
        {
            EquipData data = node.Value;
            if (data.GetProp().isGodProp)
            {
                showList.Add(data);
            }
        }
    }

    void OnCreate(int index)
    {
        if (GetInterator(index) == null)
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", baglayout);
            var cp = go.AddComponent<GodItemInterator>();
            // The new view lands at position index only when indices arrive in ascending order
            // starting at the current pool size.
            interators.Add(cp);
            cp.SetView(showList[index]);
        }
        else
        {
            interators[index].SetView(showList[index]);
            interators[index].ShowInterator();
        }
    }

    void ShowProps(params object[] parms)
    {
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        this.FillterData();

        // Stopping the earlier coroutine keeps an unfinished previous pass from calling OnCreate
        // after showList has been rebuilt.
        if (co != null)
            Utility.Instance.StopCoroutine(co);
        if (showList.Count > 0)
        {
            co = Utility.Instance.CreateFrameDo(showList.Count, 0.01f, (index) =>
            {
                OnCreate(index);
            });
        }
    }
}
