/*
 * Sends the current darkness count as event text, then increments it unless darkness is over. The
 * sent value is therefore the count before the increment.
 */
using HutongGames.PlayMaker;

public class DarknessComming : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.eventMgr.SendEvent(FacadeMgr.gameData.darknessComing.ToString());
        if (FacadeMgr.gameData.IsDarknessOver())
        {
            return;
        }

        FacadeMgr.gameData.darknessComing += 1;
    }
}
