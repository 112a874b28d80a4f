/*
 * Sends "Yes" when skill points are at least cost, otherwise "No"; an equal amount counts as
 * enough.
 */
using HutongGames.PlayMaker;

public class CompareSkillPointEnough : FsmStateAction
{
    public int cost;

    public override void OnEnter()
    {
        base.OnEnter();

        if (FacadeMgr.gameData.skillPoint.Value >= cost)
        {
            FacadeMgr.eventMgr.SendEvent("Yes");
        }
        else
        {
            FacadeMgr.eventMgr.SendEvent("No");
        }
    }
}
