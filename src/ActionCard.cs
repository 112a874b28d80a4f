/*
 * PlayMaker state actions that let event-card state machines drive the game. Each action's
 * OnEnter, and for a few OnExit, reads its inspector fields and forwards them to FacadeMgr's game
 * data, UI manager, scene manager or event manager. The actions share state through those
 * singletons rather than through each other: SaveEventPath and SaveSpeicalPath set
 * gameData.isFlipingEventCard to true, and FinishCard sets it back to false. EventSelection keeps
 * a static selections array that RefreshContentEventPanel can overwrite, so whichever of the two
 * runs last decides which strings are held. RandomPatches is the only action with an OnUpdate,
 * which it uses to finish after a delayed event has been sent.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventSelection : FsmStateAction
{
    /// <summary>
    /// Static, so one array is shared by every EventSelection instance and is also reassigned by
    /// RefreshContentEventPanel. Assigning an array stores a reference to it, not a copy.
    /// </summary>
    public static FsmString[] selections;
    public FsmString[] selectionText;
    public bool ShowSelections;
    public override void OnEnter()
    {
        base.OnEnter();
        // Publishes this state's selection strings by replacing the shared static array on each
        // entry.
        selections = selectionText;
    }
    public override void OnExit()
    {
        // The null-conditional call skips ClearAllSelections when GetUI returns null for the
        // ContentEvent panel.
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent)?.ClearAllSelections();
    }
}
public class FinishCard : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        var mapInfo = FacadeMgr.gameData.GetCurrentMapSave();
        // Takes the first savePath entry at the current depth whose index matches the current
        // card. ToList()[0] throws ArgumentOutOfRangeException when nothing matches, so the card
        // must be in the saved path.
        var currentNode = mapInfo.GetDepthInfo(mapInfo.currentDepth)
            .savePath
            .Where(save => save.index == InGameMgr.currentCard.index).ToList()[0];
        FinishInfo info = new FinishInfo();

        info.depth = mapInfo.currentDepth;
        // The node index is one less than the card index, so card index 3 is stored as node 2.
        info.nodeIndex = InGameMgr.currentCard.index - 1;
        info.mapName = InGameMgr.Board.currentMapConfig.MapName;
        info.eventId = InGameMgr.currentCard.eventConfig.EventName;
        FacadeMgr.gameData.ChangeFinishEvent(info);
        // Runs after ChangeFinishEvent has recorded info for this node.
        InGameMgr.Board.RefreshMapNodeEventState();
        // Clears the flag that SaveEventPath and SaveSpeicalPath set to true.
        FacadeMgr.gameData.isFlipingEventCard = false;
    }
}

public class GiveCardLevel : FsmStateAction
{
    public string CardLevel;
    public override void OnEnter()
    {
        base.OnEnter();
        // Overwrites the game-wide CardLevel string each time this state is entered.
        FacadeMgr.gameData.CardLevel = CardLevel;
    }
}

public class LastBattle : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.isMapFinalBossBattle = true;
    }
}

public class MoveEvent : FsmStateAction
{
    public string SceneName;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.sceneMgr.LoadSceneAsync(SceneName);
    }
}

public class OpenEventUI : FsmStateAction
{
    /// <summary>
    /// Per-instance guard. Once it is set, later entries into this action skip both base.OnEnter
    /// and OpenUI, so this action opens the panel at most once in its lifetime.
    /// </summary>
    private bool oneTime = false;
    public override void OnEnter()
    {
        if (oneTime)
        {
            return;
        }
        base.OnEnter();
        // Converts the entries of FacadeMgr.dt.param to an array and passes them as the panel's
        // open arguments.
        FacadeMgr.uiMgr.OpenUI(SystemType.ContentEvent,FacadeMgr.dt.param.ToArray());
        oneTime = true;
    }
}

public class RefreshEventUI : FsmStateAction
{
    public bool showSelections = true;
    public FsmString message;
    public override void OnEnter()
    {
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
    }
}

public class ShowSelections : FsmStateAction
{
    public override void OnEnter()
    {
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
    }
}

public class RemoveAllSelectionWhenExit : FsmStateAction
{
    public override void OnExit()
    {
        // Unlike EventSelection.OnExit, there is no null check here, so the ContentEvent panel
        // must be retrievable when this state exits or a NullReferenceException is thrown.
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).ClearAllSelections();
    }
}

public class RefreshContentEventPanel : FsmStateAction
{
    public bool RefreshMessage = true;
    public bool RefreshSelections = true;
    public FsmString message;
    public FsmString[] selections;
    public override void OnEnter()
    {
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
        // When RefreshSelections is true, this state's selections replace the array EventSelection
        // published, so later readers of EventSelection.selections see these strings instead.
        if (RefreshSelections)
        {
            EventSelection.selections = selections;
        }
    }
}

public class OpenMap : FsmStateAction
{
    public string MapName;
    public override void OnEnter()
    {
        FacadeMgr.gameData.FindNewMap(MapName);
        base.OnEnter();
    }
}

public class OpenPropPickSystem : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropSystem);
    }
}

public class OpenTalk : FsmStateAction
{
    public Sprite icon;
    public string name;
    public string message;
    public override void OnEnter()
    {
        base.OnEnter();
        // The arguments go in the order message, name, icon, which differs from the order of the
        // fields.
        MUIMgr.ShowTalkSystem(message,name,icon);
    }
}

/// <summary>
/// Picks one of several events by weight and sends it either now or after a delay, then finishes
/// once the event has gone out.
/// </summary>
[ActionCategory(ActionCategory.StateMachine)]
public class RandomPatches : FsmStateAction
{
    /// <summary>
    /// CompoundArray pairs events[i] with weights[i] in the PlayMaker inspector, so index i of one
    /// array belongs to index i of the other.
    /// </summary>
    [CompoundArray("Events", "Event", "Weight")]
    public FsmEvent[] events;
    [HasFloatSlider(0, 100)]
    public float[] weights;
    public FsmFloat delay;
    /// <summary>
    /// Handle for a scheduled event, which OnUpdate polls to know when to finish.
    /// </summary>
    private DelayedEvent delayedEvent;
    public override void Reset()
    {
        // The default is one event slot that carries the full weight of 100.
        events = new FsmEvent[1];
        weights = new[] { 100f };
        delay = null;
    }
    public override void OnEnter()
    {
        // An empty events array skips the roll and finishes at once.
        if (events.Length > 0)
        {
            // Utility.RandomByRate100 chooses an index from the weights with 100 as the total. A
            // result of -1 means no index was chosen, and then nothing is sent and Finish is not
            // called here.
            var index = Utility.RandomByRate100(weights, 100);
            if (index != -1)
            {
                // Delays below 0.001 seconds, 0 included, send the event immediately and finish in
                // the same frame.
                if (delay.Value < 0.001f)
                {
                    Fsm.Event(events[index]);
                    Finish();
                }
                else
                {
                    // Otherwise PlayMaker schedules the event, and the action stays unfinished
                    // until OnUpdate sees that it was sent.
                    delayedEvent = Fsm.DelayedEvent(events[index], delay.Value);
                }
            }
        }
        else
            Finish();
    }
    public override void OnUpdate()
    {
        if (DelayedEvent.WasSent(delayedEvent))
        {
            Finish();
        }
    }
}

public class RandomStore : FsmStateAction
{
    public int showNum = 0;
    public string storeName;
    public string groupName;
    public override void OnEnter()
    {
        // Opens the store UI with storeName, groupName and showNum in that positional order.
        FacadeMgr.uiMgr.OpenUI(SystemType.RandomStoreSystem, storeName, groupName, showNum);
    }
}

public class RemoveEvent : FsmStateAction
{
    public string EventName;
    public bool showEventNameByMessage;
    public override void OnEnter()
    {
        base.OnEnter();
        // Because of && short-circuiting, RemoveEvent always runs first. The popup appears only
        // when it returned true and showEventNameByMessage is set, with EventName filling the
        // localized format string.
        if (FacadeMgr.gameData.RemoveEvent(EventName) && showEventNameByMessage)
        {
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90076), EventName));
        }
    }
}

public class RemoveProp : FsmStateAction
{
    public AddPropInfo[] props;
    public override void OnEnter()
    {
        base.OnEnter();
        // Each entry calls RemoveEquipByConfigId with its propId and uses info.num as the amount,
        // in array order.
        for (int i = 0; i < props.Length; i++)
        {
            var info = props[i];
            FacadeMgr.gameData.RemoveEquipByConfigId(info.propId,info.num);
        }
    }
}

public class RemovePropRandom : FsmStateAction
{
    public int num = 0;

    [Tooltip("直接删除如果为假则会显示删除菜单")]
    public bool dirRemove = false;
    public PickPropType showType;
    public override void OnEnter()
    {
        base.OnEnter();
        // The candidates exclude any prop flagged isGodProp or CantSell.
        var items = FacadeMgr.gameData.GetPropFromGiveConditions((prop) => (!prop.isGodProp && !prop.CantSell));
        var count = num;
        // Clamps the count to the number of candidates, so num 3 with 2 candidates removes 2.
        if (items.Count < count)
        {
            count = items.Count;
        }

        // With no candidates, a message is shown and FinishPickCard is sent. When num is 0 and
        // candidates exist, the loop does nothing and neither the UI nor this event is triggered.
        if (items.Count == 0)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90031));
            FacadeMgr.eventMgr.SendEvent("FinishPickCard");
            return;
        }

        List<long> longs = new List<long>();

        for (int i = 0; i < count; i++)
        {
            // Both branches take the rolled index out of items, so no candidate is chosen twice
            // within one call.
            var index = Utility.RollIndex(0, items.Count);
            if (dirRemove)
            {
                // Direct mode removes each chosen piece of equipment immediately.
                FacadeMgr.gameData.RemoveEquip(items[index]);
                items.RemoveAt(index);
            }
            else
            {
                var id = items[index];
                longs.Add(id);
                items.RemoveAt(index);
            }
        }

        // In the other mode, the picked ids go to PickPropCardSystem in RemoveProps mode together
        // with count.
        if (!dirRemove && longs.Count > 0)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem, PickPropUseConfig.RemoveProps, showType,
                longs,count);
        }
    }
}

public class SaveEventPath : FsmStateAction
{
    public bool 专场下次自动打开当前所在卡牌节点事件;
    public override void OnEnter()
    {
        base.OnEnter();
        // Marks a card flip as in progress and remembers the event manager's active state name.
        // FinishCard later clears the flag.
        FacadeMgr.gameData.isFlipingEventCard = true;
        FacadeMgr.gameData.lastActiveState = FacadeMgr.eventMgr.ActiveStateName;
    }
}


public class SaveSpeicalPath : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.isFlipingEventCard = true;
        // Does the same as SaveEventPath but stores the state name in lastSpecialState instead of
        // lastActiveState.
        FacadeMgr.gameData.lastSpecialState = FacadeMgr.eventMgr.ActiveStateName;
    }
}

public class SaveEventState : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Records the active state of this action's own FSM, not the event manager's
        // ActiveStateName that SaveEventPath uses.
        FacadeMgr.gameData.lastActiveEventState = Fsm.ActiveState.Name;
    }
}

public class SaveStore : FsmStateAction
{
    public bool WorldSave = false;
    public override void OnEnter()
    {
        base.OnEnter();
        // When WorldSave is true, the save-creation UI opens. When it is false, the game
        // auto-saves at once and shows a localized pop message.
        if (WorldSave)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.CreateSaveSystem);
        }
        else
        {
            GameSaveMgr.AutoSaveGame();
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90589));
        }
    }
}

public class SetMonsterGroup : FsmStateAction
{
    public int GroupId;
    public bool canshowReplay;
    public override void OnEnter()
    {
        base.OnEnter();
        // Both values overwrite any earlier setting on the shared game data.
        FacadeMgr.gameData.LevelGroupId = GroupId;
        FacadeMgr.gameData.canreplay = canshowReplay;
    }
}

public class ShowCardChoose : FsmStateAction
{
    public PickRateType[] _pickRateTypes;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.PickWaySystem, _pickRateTypes);
    }
}

public class ShowGuideTip : FsmStateAction
{
    public int key;
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.GuideBookSystem, key);
    }
}

public class ShowMessage : FsmStateAction
{
    public string Text;
    public FsmInt messageId;
    public override void OnEnter()
    {
        base.OnEnter();
        // The displayed text comes from localizing messageId, and this action is passed as the
        // message sender.
        FacadeMgr.BoardMessage(Commands.ShowMessageOnBoard, this, Localization.Get(messageId.Value));
    }
}

public class ShowMonsterInfos : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.OpenUI(SystemType.ShowMonsterInfoSystem);
    }
}

public class ShowPropChoose : FsmStateAction
{
    public int num = 0;
    public int pickNum = 1;
    public PickPropConfig[] PickPropConfigs;
    public PickPropType PickPropType;
    public override void OnEnter()
    {
        base.OnEnter();
        // Config mode passes the PickPropConfigs array, num and pickNum positionally after the
        // mode and display type.
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem,PickPropUseConfig.ShowbyConfigs, this.PickPropType, PickPropConfigs,num,pickNum);
    }
}

public class ShowPropChooseByGroup : FsmStateAction
{
    public string DropGroupId;
    public PickPropType PickPropType;
    public int num;
    public string pickGroupName = "N";
    public int pickNum = 1;
    public bool checkHasProp;
    public override void OnEnter()
    {
        base.OnEnter();
        // Drop-group mode passes checkHasProp last, after the group id, num, group name and
        // pickNum slots that GiveAllPropsByGroup also uses.
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem,PickPropUseConfig.UseDropGroup, this.PickPropType, DropGroupId, num,pickGroupName,pickNum,checkHasProp);
    }
}
public class GiveAllPropsByGroup : FsmStateAction
{
    public string DropGroupId;
    public PickPropType PickPropType;
    public int num;
    public string pickGroupName = "N";
    public int pickNum = 1;
    public override void OnEnter()
    {
        base.OnEnter();
        // Uses the same argument layout as ShowPropChooseByGroup without checkHasProp, but in
        // GiveAllProps mode.
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem,PickPropUseConfig.GiveAllProps, this.PickPropType, DropGroupId, num,pickGroupName,pickNum);
    }
}

public class GiveAllPropsTreasure : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // A fixed GiveAllProps call that passes a literal group label, the Trasure value cast to
        // int in two slots, and the name of the event manager's FSM template.
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem, PickPropUseConfig.GiveAllProps, PickPropType.DirShow,
            "宝箱", (int) CustomFeeling.Trasure, FacadeMgr.eventMgr.FsmTemplate.name,(int)CustomFeeling.Trasure);
    }
}
public class TaskGiveAllPropsTreasure : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Uses the same layout as GiveAllPropsTreasure, with a different label and the TaskRewards
        // value in both slots.
        FacadeMgr.uiMgr.OpenUI(SystemType.PickPropCardSystem, PickPropUseConfig.GiveAllProps, PickPropType.DirShow,
            "剧情掉落", (int) CustomFeeling.TaskRewards, FacadeMgr.eventMgr.FsmTemplate.name,(int)CustomFeeling.TaskRewards);
    }
}




public class SpringRecoveryCurrentMap : FsmStateAction
{
    public string CanUseTrigger = "1";
    public string NotCanUseTrigger = "2";
    public override void OnEnter()
    {
        base.OnEnter();
        // GetSpring is queried with the current map root name. A true result sends
        // NotCanUseTrigger and returns; otherwise CanUseTrigger is sent, so exactly one of the two
        // events fires per entry.
        if (FacadeMgr.gameData.GetSpring(FacadeMgr.gameData.currentMapRootName.Value))
        {
            FacadeMgr.eventMgr.SendEvent(NotCanUseTrigger);
            return;
        }

        FacadeMgr.eventMgr.SendEvent(CanUseTrigger);
    }
}
