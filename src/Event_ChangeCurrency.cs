/*
 * Changes the chosen currency by value, negated when add is false; for example, value 10 with add
 * false passes -10.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using static GameTypes;


public class Event_ChangeCurrency : FsmStateAction
{
    public CurrencyType currentType;
    public int value;
    public bool add;
    public override void OnEnter()
    {
        base.OnEnter();
        if (add)
        {
            FacadeMgr.gameData.ChangeCurrency(currentType, value, true);
        }
        else
        {
            FacadeMgr.gameData.ChangeCurrency(currentType, -value, true);
        }
    }
}
