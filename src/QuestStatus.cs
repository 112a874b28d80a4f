/// <summary>
/// Tracks one quest's stage, starting at -1, and whether it is traced, caching its config on first
/// access by taskId. AddSubTask treats -1 as a no-op success and refuses stages not above the
/// current one. Moving forward removes the collect-item objectives of the stage being left, then
/// grants the awards of the new stage only. For example, going from 0 to 2 takes stage 0's items
/// and gives stage 2's awards, never stage 1's. GetStateConfig returns null outside the messages
/// range.
/// </summary>
public class QuestStatus
{
    public string taskId;
    public bool isTraced;

    //记录状态阶段
    private QuestConfig _questConfig;
    public int currentState = -1;

    public QuestStatus()
    {
    }

    public QuestStatus(string taskId, bool isTraced)
    {
        this.taskId = taskId;
        this.isTraced = isTraced;
    }

    public QuestConfig QuestConfig
    {
        get
        {
            if (_questConfig == null)
            {
                _questConfig = QuestConfigInfo.GetQuest(taskId);
            }

            return _questConfig;
        }
    }

    public bool AddSubTask(int state)
    {
        if (state == -1)
        {
            return true;
        }


        if (state > currentState)
        {
            //移除哭取道具
            var objectives = QuestConfig.GetQuestCollectItemsObjective(taskId, currentState);
            if (objectives.Count > 0)
            {
                foreach (var questCollectItemsObjective in objectives)
                {
                    FacadeMgr.gameData.RemoveEquipByConfigId(questCollectItemsObjective.CollectionPropId,
                        questCollectItemsObjective.CollectionNum);
                }
            }

            //发送奖励
            currentState = state;
            var awards = QuestConfig.GetAwardInfos(taskId, currentState);
            if (awards.Count > 0)
            {
                foreach (var award in awards)
                {
                    FacadeMgr.gameData.AddEquipByConfig(award.propId, award.num);
                }
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    public void ChangeTraceState()
    {
        isTraced = !isTraced;
    }

    public QuestInfo GetStateConfig(int state)
    {
        if (state >= QuestConfig.messages.Count || state < 0)
        {
            return null;
        }

        return QuestConfig.messages[state];
    }

    public int GetLastState()
    {
        return currentState;
    }
}
