/*
 * Holds event definitions loaded from an ES3 save and answers lookups by id or by group, plus
 * which monsters and props an event can bring. The first call to GetEvent or GetEventGroup that
 * finds the static events cache empty loads it. The same pass fills eventGroup, so both caches are
 * built together. Drop data comes two ways. CaculateEventConfig scans the event's PlayMaker
 * template for SetMonsterGroup actions. GetEventInfo reads precomputed EventDropData from the save
 * and rebuilds monster and prop totals from MonsterConfig.
 */
using static Config;
using HutongGames.PlayMaker;
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 事件配置
/// </summary>
public class EventConfig
{
    /// <summary>
    /// Localization key that ShowCardName resolves when debug mode is off.
    /// </summary>
    public int nameId;
    /// <summary>
    /// Static cache of every loaded event, keyed by id. It stays empty until GetEvent or
    /// GetEventGroup loads it from the save.
    /// </summary>
    public static Dictionary<string, EventConfig> events = new Dictionary<string, EventConfig>();
    /// <summary>
    /// Maps a group name to its events. It is filled in the same pass that loads events, and events
    /// without a group land under Special.
    /// </summary>
    public static Dictionary<string, List<EventConfig>> eventGroup = new Dictionary<string, List<EventConfig>>();

    public MEventType eventType;

    public string EventCondition;

    public string EventName;
    /// <summary>
    /// When FacadeMgr's Debug flag is on, returns the raw CardName. Otherwise returns the localized
    /// text for nameId.
    /// </summary>
    public string ShowCardName
    {
        get
        {
            if (MonoSingleton<FacadeMgr>.Instance.Debug)
            {
                return CardName;
            }
            return Localization.Get(nameId);
        }
    }
    public string EventGroup;

    public string EventTemplatePath;

    public UnityEngine.Object eventTemp;

    public string Des;

    public string CardName;


    public string CardSpritePath;



    //如果满足了这个条件，就会完成任务
    public FinishEventType finishEventType;
    //这个对应的子任务
    public string TaskName;

    public int state;

    /// <summary>
    /// Returns null for a null or empty id, an unknown id, or an event that CanPass rejects.
    /// Otherwise returns the shared cached instance, so changes made to it are seen by every later
    /// lookup.
    /// </summary>
    public static EventConfig GetEvent(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        // The load runs whenever events is empty, so a save holding no events is reloaded on each
        // call. Because GetEventGroup checks the same count, groups are built only once, whichever
        // method runs first.
        if (events.Count == 0)
        {
            events = ES3.Load<Dictionary<string, EventConfig>>(AppConst.eventDic, AppConst.EventSave);
            foreach (var item in events)
            {
                if (item.Value.EventGroup == null)
                {
                    item.Value.EventGroup = "Special";
                }
                if (!eventGroup.ContainsKey(item.Value.EventGroup))
                {
                    eventGroup.Add(item.Value.EventGroup, new List<EventConfig>());
                }
                eventGroup[item.Value.EventGroup].Add(item.Value);
            }
        }
        if (events.ContainsKey(id))
        {
            var value = events[id];
            if (value.CanPass())
            {
                return value;
            }
        }


        return null;
    }

    /// <summary>
    /// Returns true for every event, so the CanPass filters in GetEvent and GetEventGroup let all
    /// entries through.
    /// </summary>
    public bool CanPass()
    {

        return true;
    }

    /// <summary>
    /// Returns a new list of the group's events that pass CanPass, or an empty list for an unknown
    /// group, and never returns null. Adding to or removing from the result leaves the cached group
    /// untouched.
    /// </summary>
    public static List<EventConfig> GetEventGroup(string eventGroup)
    {
        // This is the same load-and-group pass as in GetEvent. A change to one copy must go into
        // the other, or the groups would depend on which method ran first.
        if (events.Count == 0)
        {
            events = ES3.Load<Dictionary<string, EventConfig>>(AppConst.eventDic, AppConst.EventSave);
            foreach (var item in events)
            {
                if (item.Value.EventGroup == null)
                {
                    item.Value.EventGroup = "Special";
                }
                if (!EventConfig.eventGroup.ContainsKey(item.Value.EventGroup))
                {
                    EventConfig.eventGroup.Add(item.Value.EventGroup, new List<EventConfig>());
                }
                EventConfig.eventGroup[item.Value.EventGroup].Add(item.Value);
            }
        }
        if (EventConfig.eventGroup.ContainsKey(eventGroup) && EventConfig.eventGroup[eventGroup] != null)
        {
            List<EventConfig> retuenValue = new List<EventConfig>();
            var eventConfigs = EventConfig.eventGroup[eventGroup];
            for (int i = 0; i < eventConfigs.Count; i++)
            {
                if (eventConfigs[i].CanPass() == true)
                {
                    retuenValue.Add(eventConfigs[i]);
                }
            }
            return retuenValue;
        }
        return new List<EventConfig>();
    }
    /// <summary>
    /// 计算这个事件的掉落
    /// </summary>
    public EventDropData CaculateEventConfig()
    {
        // The result starts with just the event id. An event with no template path, or a path that
        // loads nothing, therefore yields empty monster, prop and group sets.
        EventDropData eventDropData = new EventDropData();
        eventDropData.eventId = EventName;
        if (string.IsNullOrEmpty(EventTemplatePath))
        {
            return eventDropData;
        }
        // Resources.Load takes a path relative to a Resources folder, without extension, and
        // returns null when no asset of that type is there.
        var template = Resources.Load<FsmTemplate>(EventTemplatePath);
        if (template == null)
        {
            return eventDropData;
        }

        // Only SetMonsterGroup actions count. For each one, the group id is recorded and the
        // group's monsters and props from MonsterConfig are merged in. Two actions naming group 4
        // count its monsters twice but keep one entry in monsterGroups.
        var fsmstates = template.fsm.States;
        foreach (var state in fsmstates)
        {
            // Each state has its own try, so an error in one state is logged with the template
            // name and the scan goes on with the next. Whatever that state added before failing
            // stays in the result.
            try
            {
                foreach (var item1 in state.Actions)
                {
                    //获取生成怪物的数量
                    if (item1 is SetMonsterGroup monsterGroup)
                    {
                        eventDropData.AddMonsterGroup(monsterGroup.GroupId);
                        var value = MonsterConfig.GetGroup(monsterGroup.GroupId);
                        foreach (var item in value.GetMonsters())
                        {
                            eventDropData.AddMonsterInfo(item.Key, item.Value);
                        }
                        foreach (var item in value.GetProps())
                        {
                            eventDropData.AddPropInfo(item);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {

                Debug.LogError("这个状态错误" + template.name + "\n" + e);
            }

        }

        return eventDropData;
    }
    /// <summary>
    /// 获取事件的数据信息展示
    /// </summary>
    /// <param name="eventName"></param>
    /// <returns></returns>
    public EventDropData GetEventInfo(string eventName)
    {
        // Loads the precomputed drop table on first use. If the load throws, the message is logged
        // and the cache stays empty, so the next call tries again.
        if (_eventDropDatas.Count == 0)
        {
            try
            {
                _eventDropDatas = ES3.Load<Dictionary<string, EventDropData>>(AppConst.eventInfo, AppConst.EventSave);
            }
            catch (System.Exception)
            {
                Debug.Log("不存在这个配置");
            }

        }
        // Returns the cached object itself, or null when the name has no entry. The eventName
        // argument is used as given, not this event's own EventName.
        if (_eventDropDatas.ContainsKey(eventName))
        {
            return _eventDropDatas[eventName];
        }
        return null;
    }

    /// <summary>
    /// Static, so every EventConfig shares one drop table keyed by event name.
    /// </summary>
    public static Dictionary<string, EventDropData> _eventDropDatas = new Dictionary<string, EventDropData>();
    /// <summary>
    /// Summary of what an event can bring: a count per monster id, the set of prop ids and the set
    /// of monster group ids.
    /// </summary>
    public class EventDropData
    {
        /// <summary>
        /// 事件id
        /// </summary>
        public string eventId;
        /// <summary>
        /// 怪物数量
        /// </summary>
        public Dictionary<int, int> monsterAmounts = new Dictionary<int, int>();
        /// <summary>
        /// 道具数量
        /// </summary>
        public HashSet<string> propAmounts = new HashSet<string>();
        /// <summary>
        /// 怪物组
        /// </summary>
        public HashSet<int> monsterGroups = new HashSet<int>();
        /// <summary>
        /// 添加怪物
        /// </summary>
        /// <param name="monster"></param>
        /// <param name="num"></param>
        public void AddMonsterInfo(int monster, int num)
        {
            // Sums counts per monster id: adding monster 12 with 2 and then with 3 leaves 5.
            if (!monsterAmounts.ContainsKey(monster))
            {
                monsterAmounts.Add(monster, num);
            }
            else
            {
                monsterAmounts[monster] += num;
            }
        }
        /// <summary>
        /// 添加道具信息
        /// </summary>
        public void AddPropInfo(string propId)
        {
            // Keeps prop ids only, with no counts, so a prop given by several groups appears once.
            if (!propAmounts.Contains(propId))
            {
                propAmounts.Add(propId);
            }
        }
        /// <summary>
        /// 添加怪物组
        /// </summary>
        /// <param name="groupId"></param>
        public void AddMonsterGroup(int groupId)
        {
            if (!monsterGroups.Contains(groupId))
            {
                monsterGroups.Add(groupId);
            }
        }
    }

    /// <summary>
    /// Builds a fresh EventDropData from the cached entry for this event's EventName, so the shared
    /// cache is not changed. Group ids are copied whole, but monster counts and props are
    /// recomputed from MonsterConfig. An onlymonter of 0 takes every group; any other value takes
    /// only the group with that id. With groups {3, 7} and onlymonter 7, the result lists both
    /// groups but only group 7's monsters and props. Returns null when no cached entry exists.
    /// </summary>
    public EventDropData GetEventInfo(int onlymonter = 0)
    {
        var value = GetEventInfo(EventName);
        if (value != null)
        {
            var cached = value;
            value = new EventDropData();
            value.eventId = cached.eventId;
            value.monsterGroups = new HashSet<int>(cached.monsterGroups);
            foreach (var item in cached.monsterGroups)
            {
                if (onlymonter == 0 || item == onlymonter)
                {
                    var monster = MonsterConfig.GetGroup(item);
                    var monsters = monster.GetMonsters();
                    foreach (var monsterItem in monsters)
                    {
                        value.AddMonsterInfo(monsterItem.Key, monsterItem.Value);
                    }
                    foreach (var propItem in monster.GetProps())
                    {
                        value.AddPropInfo(propItem);
                    }
                }

            }
        }


        return value;
    }
}
