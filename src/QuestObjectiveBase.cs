/// <summary>
/// Quest sub-objective types: a base with type, description and exit map and event names, plus
/// subclasses for collecting items, killing monsters, dialog, escort and searching a map event,
/// where only the collect and search kinds build display text from other configs.
/// </summary>
public class QuestObjectiveBase
{
    //子任务类型
    public QuestObjectivesType ObjectivesType;
    //子任务描述
    public string QuestDesc;
    public string ExitMapName;

    public string ExitEventName;
}


//子任务1:收集东西
public class QuestCollectItemsObjective : QuestObjectiveBase
{

    public string CollectionPropId;
    public int CollectionNum = 1;

    public string QuestDes
    { 
        get 
        {
            // The item part is a localized template filled with the prop's name, function and
            // quality, then joined with CollectionNum, so a count of 3 ends in "X 3".
            PropConfig pp = ConfigInfo.GetProp(CollectionPropId);
            return string.Format("收集 {0} X {1}", string.Format(Localization.Get(90383), pp.ShowName, GameTypes.GetPropFucLocalization(pp.propfuc), GameTypes.GetQualityLocalization(pp.quality)), CollectionNum);
        }
    }
}

//子任务2:击杀怪物
public class QuestEliminateMonsterObjective : QuestObjectiveBase
{
    public int MonsterId;
    public int KillNum = 1;
}

//子任务3:完成对话任务
public class QuestDialogMissionObjective : QuestObjectiveBase
{

}

// 子任务4: 护送
public class QuestEscortMissionObjective : QuestObjectiveBase
{
}

public class QuestSearchMission : QuestObjectiveBase
{
    public string MapId;
    public string EventNameId;
    public string QuestDes 
    { 
        get 
        {
            // Builds "map name - event card name" from the map and event configs looked up by id.
            MapConfig cfg = ConfigInfo.GetMapConfig(MapId);
            EventConfig econfig = EventConfig.GetEvent(EventNameId); 
            return string.Format("探索 {0} - {1}", cfg.ShowName, econfig.ShowCardName); 
        }
    }
}
