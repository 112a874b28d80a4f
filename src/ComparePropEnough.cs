/*
 * Builds the list of required props from requireProps and, when useQuest is set, from one quest
 * stage's collect-item objectives. It then sends "Yes" or "No" to this FSM according to
 * HasTheseProps.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;

public class ComparePropEnough : FsmStateAction
{
    public AddPropInfo[] requireProps;
    public bool useQuest;
    public string questId;

    /// <summary>
    /// Index into quest.messages that chooses which stage's objectives are added.
    /// </summary>
    public int state;
    public override void OnEnter()
    {
        base.OnEnter();
        // A separate list leaves the configured requireProps array untouched when quest entries
        // are appended.
        List<AddPropInfo> propsNeed = new List<AddPropInfo>();
        if (requireProps != null)
        {
            propsNeed.AddRange(requireProps);
        }

        if (useQuest)
        {
            var quest = QuestConfigInfo.GetQuest(questId);
            for (int i = 0; i < quest.messages[state].QuestObjectiveBases.Length; i++)
            {
                QuestObjectiveBase item = quest.messages[state].QuestObjectiveBases[i];
                if (item.ObjectivesType == ObjectivesType.CollectItemsForNpc)
                {
                    // Objectives of type CollectItemsForNpc are read as
                    // QuestCollectItemsObjective, to take the count and prop id.
                    var q = item as QuestCollectItemsObjective;
                    AddPropInfo info = new AddPropInfo();

                    info.num = q.CollectionNum;
                    info.propId = q.CollectionPropId;
                    propsNeed.Add(info);
                }
            }
        }

        if (FacadeMgr.gameData.HasTheseProps(propsNeed))
        {
            // Sent to this FSM component directly rather than through eventMgr.
            Fsm.FsmComponent.SendEvent("Yes");
        }
        else
        {
            Fsm.FsmComponent.SendEvent("No");
        }

    }
}
