/*
 * Names for quest objective types (QuestObjectiveBase.ObjectivesType is a QuestObjectivesType):
 * CollectItemsForNpc is the collect objective.
 */
public static class ObjectivesType
{
    public const QuestObjectivesType CollectItemsForNpc = QuestObjectivesType.CollectItems;
}
