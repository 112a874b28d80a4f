/*
 * Sets status 0 in the game data for each cached quest whose non-empty Lua condition passes
 * ConditionMgr.
 */
using System.Collections.Generic;


//任务的触发条件会被检测到，直接放在外面静态调用。
public class QuestTriggerMgr
{
    //持续性检测
    public static void CheckStartQuestState()
    {
        // Reads the cache directly, so nothing runs until quests are loaded.
        foreach (KeyValuePair<string, QuestConfig> quest in QuestConfigInfo.quests)
        {
            if (string.IsNullOrEmpty(quest.Value.LuaCondition) == false)
            {
                if (ConditionMgr.CheckCondition(quest.Value.LuaCondition))
                {
                    FacadeMgr.gameData.AddOrChangeQuestStatus(quest.Key, 0);
                }
            }
        }
    }
}
