/*
 * PlayMaker action that removes the given quest ID, then finishes immediately.
 */
using HutongGames.PlayMaker;

public class RemoveEventQuest: FsmStateAction
{
    public string questId;
    
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.RemoveQuestId(questId);
        Finish();
    }
}
