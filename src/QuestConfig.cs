/*
 * Holds one quest's data: display name, type, level, quality, an optional Lua start condition and
 * per-state QuestInfo entries. The lookup helpers fetch a quest by id from QuestConfigInfo, index
 * its messages by state, and return an empty list when the id or state is out of range.
 */
using System.Collections.Generic;

public class QuestConfig
{
    public int nameId;
    /// <summary>
    /// In debug mode the raw name is shown instead of the localized text for nameId.
    /// </summary>
    public string ShowName { get { return MonoSingleton<FacadeMgr>.Instance.Debug ? name : Localization.Get(nameId); } }
    public GameQuestType questType;
    public string name;
    public List<QuestInfo> messages;
    public int level;
    public GameTypes.QualityType quality;
    public bool startTrack;
    public string LuaCondition;

    public string GetGameQuestType()
    {
        switch (questType)
        {
            // StartQuest and GuideQuest share one label; any type without a case gives an empty
            // string.
            case GameQuestType.MainQuest: return Localization.Get(90614);
            case GameQuestType.StartQuest: return Localization.Get(90615);
            case GameQuestType.SubTaskQuest: return Localization.Get(90616);
            case GameQuestType.GuideQuest: return Localization.Get(90615);
            default:return"";
        }
    }

    public QuestConfig() { }

    public QuestConfig(string name)
    {
        this.name = name;
        messages = new List<QuestInfo>();
        level = 1;
        quality = GameTypes.QualityType.优秀;
    }

    public string GetQuestName()
    {
        // Wraps the display name in a rich-text color tag built from the quality's hex color.
        return string.Format("<color=#{0}>{1}</color>", ColorMgr.GetPropQualityHex(quality), ShowName);
    }

    public QuestConfig GetConfig(string id)
    {
        // Reads the global cache and ignores this instance's own fields, so any QuestConfig can
        // serve as the entry point.
        return QuestConfigInfo.GetQuest(id);
    }

    //得到收集任务的对象
    public List<QuestCollectItemsObjective> GetQuestCollectItemsObjective(string id, int state)
    {
        List<QuestCollectItemsObjective> Collections = new List<QuestCollectItemsObjective>();
        QuestConfig qcfg = GetConfig(id);
        // State 0 is accepted here; an unknown id, a state out of range or a null objective list
        // yields an empty list, and only collect-item objectives are kept.
        if(qcfg != null 
            && state >=0 
            && state < qcfg.messages.Count 
            && GetConfig(id).messages[state].QuestObjectiveBases != null)
        {
            foreach(QuestObjectiveBase qc in GetConfig(id).messages[state].QuestObjectiveBases)
            {
                if(qc is QuestCollectItemsObjective)
                {
                    Collections.Add(qc as QuestCollectItemsObjective);
                }
            }
        }
        return Collections;
    }

    // 获得指定状态下的所有奖励物
    public List<AwardInfo> GetAwardInfos(string id, int state)
    {
        List<AwardInfo> qis = new List<AwardInfo>();
        QuestConfig qcfg = GetConfig(id);
        // Here state must be from 1 to messages.Count - 1, so state 0 returns an empty list; the
        // returned list is new, though its AwardInfo items are the config's own.
        if(qcfg != null && state > 0 && state < qcfg.messages.Count)
        {
            QuestInfo qinfo = qcfg.messages[state];
            if(qinfo.props != null)
            {
                foreach(AwardInfo ai in qinfo.props)
                {
                    qis.Add(ai);
                }
            }
        }

        return qis;
    }
}
