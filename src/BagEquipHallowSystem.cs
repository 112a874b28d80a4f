/*
 * Lists the 神器 items from the shared game data in a pooled grid of HallowBagInterator views. Open
 * and Refresh both end in ShowProps. ShowProps hides every pooled view, rebuilds showList through
 * FillterData, then passes each index to OnCreate from a coroutine. OnCreate reuses the view at
 * that index or appends a new one, so pool positions match list positions. Closing, directly or on
 * a ChangePropInfo message, also broadcasts TipObjExit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class BagEquipHallowSystem : MUIBase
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

        //add commands
        command.AddMessage(Commands.OnHallowClose, this, Close);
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
    ItemInterator<EquipData> GetInterator(int index)
    {
        if (interators == null)
            return null;

        if (interators.Count == 0)
            return null;

        // An index equal to or past the pool size means no view exists yet; with 3 pooled views,
        // index 3 returns null and OnCreate builds a fourth.
        if (interators.Count <= index)
            return null;

        return interators[index];
    }

    public override void Refresh(params object[] parms)
    {
 
        base.Refresh(parms);
        ShowProps(parms);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        Refresh(parms);
    }

    public override void Close(params object[] parms)
    {
        base.Close(parms);
        FacadeMgr.BoardMessage(Commands.TipObjExit,this);
    }

    void FillterData()
    {
        showList.Clear();
        foreach (var node in currentGData.props)
        {
            EquipData data = node.Value;
            if (new NormalFillters().FillterAgrithmsWithHallows(data.GetProp(), GameTypes.PropFuc.神器))
            {
                showList.Add(data);
            }
        }
        // OrderBy is stable, so this second sort makes ownerId the main key and keeps propId order
        // within each owner: (owner 2, prop 5), (1, 9), (1, 3) end as (1, 3), (1, 9), (2, 5).
        showList = showList.OrderBy(x => x.propId).ToList() ;
        showList = showList.OrderBy(x => x.ownerId).ToList();
        
    }
    void OnCreate(int index)
    {
        if (GetInterator(index)==null)
        {
            var go = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", baglayout);
            var cp = go.AddComponent<HallowBagInterator>();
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
        if (interators == null)
        {
            interators = new List<ItemInterator<EquipData>>();
        }
        for (int i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }
        this.FillterData();
        
        // Stopping the earlier coroutine keeps an unfinished previous pass from writing stale
        // entries into the pool.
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
