/*
 * Shows the cached items whose prop has propfuc PropFuc.卡片 and quality 3 or higher as a pooled
 * list of item views, lets the player mark one of them, and on confirm replaces the game data
 * cache with that single item before closing. Opening, or a group-change message, rebuilds the
 * list and clears the selection. A prop-info message rebuilds the list without clearing it. The
 * reactive selection collection drives the confirm button, and the panel closes itself on open
 * when nothing qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MeltaNia.UI.PopMenu;
using UniRx;
using UnityEngine.Events;
using static GameTypes;
public class GetHePropSystem: MUIBase
{
    public Button recycleBtn;
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showequipList;
    GameDataMgr currentGData;
    public Transform layout;
    public Transform btnLayout;
    public int showType;
    public Button[] btns;
    [ContextMenu("FindBtns")]
    public void FindBtns()
    {
        btns = btnLayout.GetComponentsInChildren<Button>();
    }
    public override void OnAwake()
    {
        base.OnAwake();
        currentGData = FacadeMgr.gameData;
        interators = new List<ItemInterator<EquipData>>();
        showequipList = new List<EquipData>();
        showType = -1;
        command.AddMessage(Commands.ChangePropInfo, this, OnChangePropInfo);
        command.AddMessage(Commands.ShowWithDrawGroup, this, ChangeGroupType);
         command.AddMessage(Commands.InheritItem, this, UpdateSelling);
        // The confirm button is interactable only while exactly one view is selected;
        // UpdateSelling keeps the count at one, and OnPropSell resets it to zero.
        recy.
            ObserveCountChanged()
            .Subscribe(x => { recycleBtn.interactable = x == 1; })
            .AddTo(this);

        recycleBtn.onClick.AddListener(() =>
        {
            if (recy.Count != 1)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000450));
                return;
            }
            // The cache is replaced as a whole, so after confirming it holds only the selected
            // item, with its owner reset to 0 and keyed by its id.
            FacadeMgr.gameData.caches.Clear();
            foreach (var insp in recy)
            {
                var data = insp.data.Value;
                data.ownerId = 0;
                FacadeMgr.gameData.caches.Add(data.id,data);
            }
            Close();
        });
    }
    void ChangeGroupType(params object[] parms)
    {
        // Ignored while the panel is hidden; only the first parameter is read, converted to an int
        // and stored before the list is rebuilt.
        if (gameObject.activeSelf == false) return;

        if (parms != null && parms.Length > 0)
        {
            var type = Utility.CTInt(parms[0]);
            showType = type;
            OnPropSell();
        }
    }
    public override void Open(params object[] parms)
    {

        base.Open(parms);
        OnPropSell();

        // Nothing qualified, so the panel closes right after opening.
        if (showequipList.Count == 0)
            Close();
    }

    void OnPropSell()
    {
        recy.Clear();
        ShowProps();
        for (int i = 0; i < btns.Length; i++)
        {
            // Buttons named -1 keep their state; every other button is shown only while the player
            // owns at least one prop.
            if (Convert.ToInt32(btns[i].name) != -1)
            {
                var cout = FacadeMgr.gameData.props.Count;
                btns[i].gameObject.SetActive(cout >= 1);
            }
        }
    }
    void OnChangePropInfo(params object[] parms)
    {

        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        ShowProps();
    }

    void FillterData()
    {
        showequipList.Clear();
        foreach (var item in currentGData.caches)
        {
            var showItem = item.Value;
            // ownerId is reset on every cached item, including the ones the filter below drops.
            showItem.ownerId = 0;
            if (showItem.GetProp().propfuc == PropFuc.卡片 && (int)showItem.GetProp().quality >= 3)
                showequipList.Add(showItem);
        }
        // Highest equipLevel comes first, and ties are broken by the higher buyPrice.
        showequipList= showequipList.OrderByDescending(x => x.GetProp().equipLevel)
            .ThenByDescending(x=>x.GetProp().buyPrice)
            .ToList();
    }
    void ShowProps()
    {
        // Views are hidden, not destroyed, so OnCreate can reuse them by index; any view past the
        // new list length stays hidden.
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        FillterData();
        if (showequipList.Count == 0) return;
        for (int i = 0; i < showequipList.Count; i++)
        {
            OnCreate(i);
        }
    }
    ReactiveCollection<InheritItemInterator> recy = new ReactiveCollection<InheritItemInterator>();
    void UpdateSelling(params object[] parms)
    {
        var srcBtn = parms[0] as Button;
        var imteinp = parms[1] as InheritItemInterator;
        // Single selection: all earlier marks are cleared, then the view passed as the second
        // parameter is marked and becomes the only entry.
        foreach (var item in recy)
        {
            item.delete.Value = false;
        }
        imteinp.delete.Value = true;
        recy.Clear();
        recy.Add(imteinp);
    }
    void OnCreate(int index)
    {
        var inp = GetInterator(index);
        var data = showequipList[index];
        // No pooled view exists at this index yet, so a prefab is instantiated under layout and
        // appended; because ShowProps walks the indexes in order, the new view lands at position
        // index.
        if (inp == null)
        {
            var ininp = ResourceMgr.CreateUIPrefab("WithDrawSystem/PropItem", layout).AddComponent<InheritItemInterator>();
            interators.Add(ininp);
            ininp.SetView(data);
            ininp.delete.Value = false;
        }
        else
        {
            var inpp = interators[index];
            inpp.SetView(data);
            inpp.ShowInterator();
            inpp.GetComponent<InheritItemInterator>().delete.Value = false;
        }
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
 

}
