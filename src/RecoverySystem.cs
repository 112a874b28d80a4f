/*
 * Bag-style panel that lists the player's 食材 props that have a skill, for the CharacterData passed
 * to Open. Item views are pooled: each refresh hides every view, then reuses views by index and
 * creates more only when the list is longer than the pool. The list refreshes when props change or
 * are used, and the panel closes when the start button is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

public class RecoverySystem : MUIBase
{
    public Transform layout;
    /// <summary>
    /// Pool of item views, one per list position, that is only ever added to. Views beyond the
    /// current list length stay hidden.
    /// </summary>
    List<ItemInterator<EquipData>> interators;

    List<EquipData> showList;
    public CharacterData currentPlayer;
    public Button closeBtn;
    public bool isInBattle;
    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.ChangePropInfo, this, new DoSomething(OnChangePropInfo));
        command.AddMessage(Commands.OnUseProp, this, new DoSomething(OnChangePropInfo));
        command.AddMessage(Commands.OnStartButtonClick, this, new DoSomething(Close));
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        showList = new List<EquipData>();
        interators = new List<ItemInterator<EquipData>>();
    }
    /// <summary>
    /// Tells listeners to close the tooltip before rebuilding, since the item it pointed to may
    /// have changed.
    /// </summary>
    void OnChangePropInfo(object[] parms)
    {
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
        Refresh();
    }
    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        ShowProps();
    }

    void ShowProps()
    {
        showList.Clear();
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        var caches = FacadeMgr.gameData.props;
        foreach (var kv in caches)
        {
            var prop = kv.Value;
            if (prop.GetProp().propfuc==GameTypes.PropFuc.食材)
            {
                if (!string.IsNullOrEmpty(prop.GetProp().skillname))
                {
                    showList.Add(prop);
                }
            }
        }
        // LINQ ordering is stable, so the propId sort survives as the last tie-breaker. The final
        // order is quality descending, then equipLevel descending, then propId ascending.
        showList = showList.OrderBy(x => x.propId).OrderByDescending(x => x.GetProp().quality).ThenByDescending(x => x.GetProp().equipLevel).ToList();
        if (showList.Count != 0)
        {
            for (int i = 0; i < showList.Count; i++)
            {
                OnCreate(i);
            }
        }
    }
    /// <summary>
    /// Returns null when the index is past the end of the pool, which tells OnCreate to create a
    /// new view.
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
    /// <summary>
    /// For example, with 3 pooled views and 5 props, indexes 0 to 2 are reused and shown, while 3
    /// and 4 are created. useInBattle is set only when a view is created.
    /// </summary>
    void OnCreate(int index)
    {
        if (GetInterator(index) == null)
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", layout, false);
            var bi = go.AddComponent<PlayerPropInterator>();
            bi.useInBattle = isInBattle;
            interators.Add(bi);
            bi.SetView(showList[index]);
        }
        else
        {
            interators[index].SetView(showList[index]);
            interators[index].ShowInterator();
        }
    }


    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.BoardMessage(Commands.TipObjExit, this);
    }
    /// <summary>
    /// Expects parms[0] to be the CharacterData and parms[1] a value Utility.CTBoolean turns into
    /// the in-battle flag. The flag is set before Refresh so that newly created views pick it up.
    /// </summary>
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        currentPlayer = parms[0] as CharacterData;
        isInBattle = Utility.CTBoolean(parms[1]);
        Refresh();
    }
}
