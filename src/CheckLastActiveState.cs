/*
 * Holds event-flow helpers: an FSM action that resumes a saved state, a factory that turns a
 * condition type into a condition object, and condition classes that test characters, props,
 * events and maps against game data. Character and prop conditions fold their per-entry results
 * left to right through a list of logical operators. Event and map conditions AND every entry
 * together. Each condition object starts with empty lists that must be filled before Condition
 * gives a meaningful answer.
 */
using HutongGames.PlayMaker;

using UnityEngine;
using System.Collections.Generic;

public class CheckLastActiveState : FsmStateAction
{
    public string defaultState;
    public string next;
    public override void OnEnter()
    {
        // A saved state name takes priority over defaultState.
        if (!string.IsNullOrEmpty(FacadeMgr.gameData.lastActiveEventState))
        {
            Fsm.SetState(FacadeMgr.gameData.lastActiveEventState);
        }
        else
        {
            Fsm.SetState(defaultState);
        }
        // Clearing the saved name means it is used for one resume only, and later entries fall
        // back to defaultState.
        FacadeMgr.gameData.lastActiveEventState = "";
        // Sent after SetState, so the event targets the state that was just set.
        Fsm.FsmComponent.SendEvent(next);
    }
}

public class EventLogicalMgr
{
    /// <summary>
    /// Returns a new, empty condition object on each call; types not listed return null.
    /// </summary>
    public static EventConditionBase GetConditionData(GameTypes.EventConditionType conditionType)
    {
        switch (conditionType)
        {
            case GameTypes.EventConditionType.OwnedProp:
                return new PropCondition();
            case GameTypes.EventConditionType.OwnedCharacter:
                return new CharacterCondition();
            case GameTypes.EventConditionType.OwnedHallow:
                return new HallowCondition();
            case GameTypes.EventConditionType.OwnedEvent:
                return new EventCondition();
            case GameTypes.EventConditionType.OwnedMap:
                return new MapCondition();
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a fresh condition of the given type and returns its result, so the outcome is
    /// whatever that class gives for empty lists.
    /// </summary>
    public static bool Conditions(GameTypes.EventConditionType conditionType, params object[] objs)
    {
        EventConditionBase condition = GetConditionData(conditionType);

        return condition.Condition();
    }


}

public abstract class EventConditionBase
{
    public abstract bool Condition();

    /// <summary>
    /// Combines two results: AND and OR use both sides, NOT negates left and ignores right, and any
    /// other operator gives false. For example, left true and right false give true for OR and
    /// false for NOT.
    /// </summary>
    public bool ConnentCondition(bool left, bool right, GameTypes.LogicalOpeartor opeartor)
    {
        switch (opeartor)
        {
            case GameTypes.LogicalOpeartor.AND:
                return left && right;
            case GameTypes.LogicalOpeartor.OR:
                return left || right;
            case GameTypes.LogicalOpeartor.NOT:
                return !left;
        }

        return false;
    }
}

/// <summary>
/// 角色条件判断
/// </summary>
public class CharacterCondition : EventConditionBase
{
    public List<CharacterConditionConfig> pcc;
    /// <summary>
    /// Holds one operator fewer than pcc; operators[i-1] joins entry i to the running result.
    /// </summary>
    public List<GameTypes.LogicalOpeartor> operators;

    public CharacterCondition()
    {
        pcc = new List<CharacterConditionConfig>();
        operators = new List<GameTypes.LogicalOpeartor>();
    }

    public override bool Condition()
    {
        // An empty pcc gives false, whereas the event and map conditions give true when empty.
        if (pcc.Count == 0)
        {
            return false;
        }

        bool bFinish = true;
        int index = 0;
        for (int i = 0; i < pcc.Count; i++)
        {
            bool contain = FacadeMgr.gameData.ContainCharacter(pcc[i].characterId);
            // An entry passes when ownership matches its contain flag, so contain false requires
            // the character to be absent.
            contain = contain == pcc[i].contain;

            if (i > 0)
            {
                // The fold has no precedence, so entries A OR B AND C evaluate as (A || B) && C.
                bFinish = ConnentCondition(bFinish, contain, operators[index]);
                index++;
            }
            else
            {
                bFinish = contain;
            }
        }
        // Logs a localized label followed by the final result.
        Debug.Log(Localization.Get(90417) + bFinish);
        return bFinish;
    }

    public class CharacterConditionConfig
    {
        public string characterId;
        public bool contain;

        public CharacterConditionConfig()
        {
            // Entries default to requiring the character to be present.
            this.contain = true;
        }
    }
}

public class PropCondition : EventConditionBase
{
    public List<PropConditionConfig> pcc;
    public List<GameTypes.LogicalOpeartor> operators;
    public PropCondition()
    {
        pcc = new List<PropConditionConfig>();
        operators = new List<GameTypes.LogicalOpeartor>();
    }

    public override bool Condition()
    {
        if (pcc.Count == 0)
        {
            return false;
        }

        bool bFinish = true;
        int index = 0;
        for (int i = 0; i < pcc.Count; i++)
        {
            // Asks ContainProp with the entry's number, which defaults to 1, and then compares the
            // answer with contain as the character check does.
            bool contain = FacadeMgr.gameData.ContainProp(pcc[i].propId, pcc[i].number);
            contain = contain == pcc[i].contain;

            if (i > 0)
            {
                // Uses the same left-to-right fold as CharacterCondition, with operators[i-1]
                // between entries.
                bFinish = ConnentCondition(bFinish, contain, operators[index]);
                index++;
            }
            else
            {
                bFinish = contain;
            }
        }
        Debug.Log(Localization.Get(90418) + bFinish);

        return bFinish;
    }


    public class PropConditionConfig
    {
        public string propId;
        public bool contain;
        public int number;
        public PropConditionConfig()
        {
            this.contain = true;
            number = 1;
        }
    }
}

/// <summary>
/// 图腾条件判断
/// </summary>
public class HallowCondition : EventConditionBase
{
    public List<HallowInfo> hallows;

    public HallowCondition()
    {
        hallows = new List<HallowInfo>();
    }

    /// <summary>
    /// Returns true regardless of what hallows holds.
    /// </summary>
    public override bool Condition()
    {
        return true;
    }
}

/// <summary>
/// 事件类判断
/// </summary>
public class EventConditionConfig
{
    public string evetId;
    public EventProcessingType processedType;
    public EventConditionConfig()
    {
        this.processedType = EventProcessingType.NoProcess;
    }

}
public class EventCondition : EventConditionBase
{
    public List<EventConditionConfig> process;
    public EventCondition()
    {
        process = new List<EventConditionConfig>();
    }

    public override bool Condition()
    {
        if (process.Count == 0)
        {
            // An empty process list gives true.
            return true;
        }

        bool result = true;
        foreach (var item in process)
        {
            // &= still evaluates every entry after a false; the result is true only if each entry
            // reports finished for its processedType.
            result &= FacadeMgr.gameData.EventFinished(item.evetId, item.processedType);
        }
        return result;
    }
}

/// <summary>
/// 地图类判断
/// </summary>
public class MapCondition : EventConditionBase
{
    public List<MapConditionConfig> maps;
    public MapCondition()
    {
        maps = new List<MapConditionConfig>();
    }

    public override bool Condition()
    {
        if (maps.Count == 0)
        {
            // An empty maps list gives true.
            return true;
        }

        bool result = true;
        foreach (var item in maps)
        {
            // Ownered requires the map to be open and Passed requires it to be passed; any other
            // passType value adds no constraint.
            if (item.passType == MapProcessedType.Ownered)
            {
                result &= FacadeMgr.gameData.HasOpenMap(item.mapName);
            }
            else if (item.passType == MapProcessedType.Passed)
            {
                result &= FacadeMgr.gameData.HasPassedMap(item.mapName);
            }
        }

        return result;
    }

    public enum MapProcessedType
    {
        Ownered = 0,
        Passed = 1,
    }

    public class MapConditionConfig
    {
        public string mapName;
        public MapProcessedType passType;
    }
}
