/// <summary>
/// 按子任务类型创建子任务
/// </summary>
public class QuestObjectiveMgr
{

    /// <summary>
    /// Maps an objective type to a new, empty instance of the matching subclass; callers fill its
    /// fields afterwards.
    /// </summary>
    public static QuestObjectiveBase GetQuestObjective(QuestObjectivesType type)
    {
        switch (type)
        {
            case QuestObjectivesType.CollectItems:
                return new QuestCollectItemsObjective();
            case QuestObjectivesType.DialogMission:
                return new QuestDialogMissionObjective();
            case QuestObjectivesType.EliminateMonsters:
                return new QuestEliminateMonsterObjective();
            case QuestObjectivesType.EscortMission:
                return new QuestEscortMissionObjective();
            case QuestObjectivesType.SearchMission:
                return new QuestSearchMission();
        }
        // A type with no case here yields null, so callers must check the result.
        return null;
    }
}
