/*
 * PlayMaker action that, on entering, sets a quest to the given state unless a non-empty condition
 * expression fails.
 */
using HutongGames.PlayMaker;

public class AddEventQuest : FsmStateAction
{
    public string luaCondtion;
    public string questId;
    public int state;
    public override void OnEnter()
    {
        base.OnEnter();
        if (!string.IsNullOrEmpty(luaCondtion)&& !ConditionMgr.CheckCondition(luaCondtion))
        {
            return;
        }
        FacadeMgr.gameData.AddOrChangeQuestStatus(questId, state);
    }
}
