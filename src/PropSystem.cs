/*
 * Recoverable-items bag: each Open, Refresh or OnUseProp message rebuilds the list from the game
 * data's props, keeping entries whose prop config has isRecovery set. It fills BagItemInterator
 * items under the Content grid through a coroutine. Items are kept across rebuilds: all are hidden
 * first, then the first N are refilled and shown, and new ones are created only when the list
 * grows. An OnTeamSystemClose message also closes the panel.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class PropSystem : MUIBase
{
    private GameDataMgr currentGData;
    List<ItemInterator<EquipData>> interators;
    List<EquipData> showList;
    UnityEngine.UI.Button[] btns;
    public Transform baglayout;
    private Coroutine co;

    public override void OnAwake()
    {
        base.OnAwake();
        // Cached once; every later rebuild reads props through this reference.
        currentGData = FacadeMgr.gameData;
        Utility.FindChild<Button>(this.transform, "Close").onClick.AddListener(() => { Close(); });
        interators = new List<ItemInterator<EquipData>>();
        showList = new List<EquipData>();
        command.AddMessage(Commands.OnUseProp, this, OnChangePropInfo);
        // Replaces any inspector-assigned baglayout with the Content grid's transform.
        baglayout = Utility.FindChild<GridLayoutGroup>(this.transform, "Content").transform;
        command.AddMessage(Commands.OnTeamSystemClose, this, OnClose);
    }

    void OnClose(params object[] params1)
    {
        Close();
    }

    void OnChangePropInfo(params object[] parms)
    {
        ShowProps(parms);
    }

    /// <summary>
    /// Null means no item exists yet at index, which tells OnCreate to create one.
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
        // Cleared first so each rebuild reflects only the current props.
        showList.Clear();
        foreach (var v in currentGData.props.Values)
        {
            if (v.GetProp().isRecovery)
            {
                showList.Add(v);
            }
        }
    }

    private void OnCreate(int index)
    {
        if (GetInterator(index) == null)
        {
            var inter = ResourceMgr.CreateUIPrefab("BagInteratorSystem/PropItem", baglayout)
                .AddComponent<BagItemInterator>();
            interators.Add(inter);
            inter.SetView(showList[index]);
            return;
        }

        interators[index].SetView(showList[index]);
        interators[index].ShowInterator();
    }

    private void ShowProps(object[] parms)
    {
        // Hiding everything first leaves surplus items hidden; for example, six shown and four
        // remaining leaves items 4 and 5 hidden.
        for (var i = 0; i < interators.Count; i++)
        {
            interators[i].HideInterator();
        }

        FillterData();
        // Stops a build still running so it doesn't keep filling items from the previous list.
        if (co != null)
        {
            Utility.Instance.StopCoroutine(co);
        }

        if (showList.Count != 0)
        {
            co = Utility.Instance.CreateFrameDo(showList.Count, 0.01f, (index) => { OnCreate(index); });
        }
    }
}
