/*
 * Runs the dark action of the current board point's card event on that same point, logging an
 * error if any step throws.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;


public class DoDark : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();

        try
        {
            InGameMgr.Board.curretPoint.Value.cardEvent.DoDark(InGameMgr.Board.curretPoint.Value);
        }
        catch (Exception)
        {
            Debug.LogError("执行黑暗");
        }
    }
}
