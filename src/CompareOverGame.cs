/*
 * Sends "Yes" only when the game is flagged over and OverGameTime is 2 or more, otherwise "No".
 */
using HutongGames.PlayMaker;

public class CompareOverGame : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        if (FacadeMgr.gameData.isOverGame && FacadeMgr.gameData.OverGameTime >= 2)
        {
            FacadeMgr.eventMgr.SendEvent("Yes");
        }
        else
        {
            FacadeMgr.eventMgr.SendEvent("No");
        }
    }
}
