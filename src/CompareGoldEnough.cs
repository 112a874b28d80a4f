/*
 * Sends "Yes" when money is at least cost, otherwise "No"; an equal amount counts as enough.
 */
using HutongGames.PlayMaker;

public class CompareGoldEnough : FsmStateAction
{
    public int cost;

    public override void OnEnter()
    {
        base.OnEnter();

        if (FacadeMgr.gameData.money.Value >= cost)
        {
            FacadeMgr.eventMgr.SendEvent("Yes");
        }
        else
        {
            FacadeMgr.eventMgr.SendEvent("No");
        }
    }
}
