/*
 * Raises addStima by the configured amount and passes its negation to ChangeStima; for example, 5
 * adds 5 and calls ChangeStima(-5).
 */
using HutongGames.PlayMaker;
using UnityEngine;



public class Event_ChangeStimaMaxValue : FsmStateAction
{
    public int addStima;

    public override void OnEnter()
    {
        base.OnEnter();

        FacadeMgr.gameData.addStima += addStima;
        FacadeMgr.gameData.ChangeStima(-addStima);
    }
}
