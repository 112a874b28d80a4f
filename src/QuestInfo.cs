/*
 * One stage of a quest (QuestConfig.messages): its message, where it points the player (map and
 * event), the objectives to meet and the props given when the stage is reached.
 */
using System.Collections.Generic;

public class QuestInfo
{
    /// <summary>
    /// The stage's objectives; callers read the size both as Count and as Length.
    /// </summary>
    public class ObjectiveList : List<QuestObjectiveBase>
    {
        public int Length { get { return Count; } }
    }

    public string Message;
    public string mapName;
    public string EventName;
    public ObjectiveList QuestObjectiveBases = new ObjectiveList();
    public List<AwardInfo> props = new List<AwardInfo>();
}
