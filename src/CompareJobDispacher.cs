/*
 * Sends the first map character's job as integer text; for example, a job value of 2 sends event
 * "2". mapCharacterInfos must be non-empty.
 */
using HutongGames.PlayMaker;
using System.Linq;

public class CompareJobDispacher : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();

        var first = FacadeMgr.gameData.mapCharacterInfos.First();
        FacadeMgr.eventMgr.SendEvent(((int)first.Value.battleInfo.job).ToString());
    }
}
