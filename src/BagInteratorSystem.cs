/*
 * Shows bag items of one function type, chosen by buttons under btnLayout, in a pooled grid of
 * BagItemBase views. Each button's name is parsed as a GameTypes.PropFuc value. A click stores
 * that value in currentType, refreshes the list and moves the "selecting" marker onto the button.
 * Refresh runs ShowProps, which hides buttons for types with no items and hides every pooled view.
 * It then refilters and sorts showList and builds or reuses one view per entry, all in the same
 * frame. Closing broadcasts TipObjExit and destroys the selection marker.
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

public class BagInteratorSystem : MUIBase
{
    public Dropdown dropDown;
    public ReactiveProperty<GameTypes.PropFuc> currentType;
    public Transform baglayout;
    public Transform btnLayout;
    GameDataMgr currentGData;
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showList;
    Button[] btns;
    Coroutine co;

    public override void OnAwake()
    {
        base.OnAwake();
        
        currentGData = FacadeMgr.gameData;
        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() => { Close(); });
        btns = btnLayout.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            var btn = btns[i];
            // The handler reads currentType only at click time, and currentType is created further
            // down this method, so it exists before any click is handled.
            btn.OnClickAsObservable().Subscribe(value =>
                {
                    // int.Parse throws if a button name is not an integer, so every button under
                    // btnLayout must be named with its PropFuc value.
                    currentType.Value = (GameTypes.PropFuc) int.Parse(btn.name);
                    OnTypeChanged(currentType.Value);
                    Utility.CreateSelecting(btn.transform, "selecting");
                }
            ).AddTo(this);
        }
        //items
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();
        currentType = new ReactiveProperty<GameTypes.PropFuc>(FacadeMgr.gameData.CurrentBagSelectType).AddTo(this);
        
        
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
    }

    void RefreshTypeButtions()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            var btn = btns[i];
            var pf =(GameTypes.PropFuc) Convert.ToInt32(btn.name);
            var count = FacadeMgr.gameData.props.Count(x => x.Value.GetProp().propfuc == pf);
            // A type with zero items in props has its button hidden; a count of one or more keeps
            // it visible.
            btn.gameObject.SetActive(count >= 1);
        }
    }
    
    void OnChangePropInfo(params object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);
        Close();
    }
    ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
            return null;

        if (interators.Count == 0)
            return null;

        if (interators.Count <= index)
            return null;

        return interators[index];
    }

    void OnTypeChanged(GameTypes.PropFuc value)
    {
        Refresh();
    }

    public override void Refresh(params object[] parms)
    {
 
        base.Refresh(parms);
        ShowProps(parms);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // Refresh is called without arguments here, so the parameters given to Open reach only
        // base.Open.
        Refresh();
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);
        if (Utility.selecting != null)
            Destroy( Utility.selecting);
    }

    void FillterData()
    {

        showList.Clear();
        //1.fill by type;
        foreach (var node in currentGData.props)
        {
            EquipData data = node.Value;
            if (data.GetProp().propfuc == currentType.Value)
            {
                showList.Add(data);
            }
        }
        showList = showList.OrderBy(x => x.propId).ToList() ;
        showList = showList.OrderByDescending(x => x.GetProp().quality).ToList();
        // With stable sorts the last key applied is the main one. The order is ownerId ascending,
        // then quality descending, then propId ascending; two owner-1 items with quality 3 and 5
        // list the quality 5 one first.
        showList = showList.OrderBy(x => x.ownerId).ToList();
        
    }
    void OnCreate(int index)
    {
        if (GetInterator(index)==null)
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItemBase", baglayout);
            BagItemBase cp = go.AddComponent<BagItemBase>();
            // Appending lands at position index because the loop below calls OnCreate for 0, 1, 2…
            // in order and a view is created only once index reaches the pool size.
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
        RefreshTypeButtions();
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        this.FillterData();

        if (showList.Count > 0)
        {

            for (int j = 0; j < showList.Count; j++)
            {
                OnCreate(j);    
            }
        }
        
    }
}
