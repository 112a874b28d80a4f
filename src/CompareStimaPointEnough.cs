/*
 * Sends "Yes" when stima is at least cost, otherwise "No"; an equal amount counts as enough.
 */
using HutongGames.PlayMaker;

public class CompareStimaPointEnough : FsmStateAction
{
    public int cost;

    public override void OnEnter()
    {
        base.OnEnter();

        if (FacadeMgr.gameData.stima.Value >= cost)
        {
            FacadeMgr.eventMgr.SendEvent("Yes");
        }
        else
        {
            FacadeMgr.eventMgr.SendEvent("No");
        }
    }
}
