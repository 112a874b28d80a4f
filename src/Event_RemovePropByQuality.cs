/*
 * Passes the quality type, num and time to RemovePropByType on entry; num and time default to 1.
 */
using HutongGames.PlayMaker;

public class Event_RemovePropByQuality : FsmStateAction
{
    public GameTypes.QualityType type;
    public int num = 1;
    public int time = 1;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.RemovePropByType(type, num, time);
    }
}
