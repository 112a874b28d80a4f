/*
 * One monster group (MONSTERS.es3 "monsters", keyed by group id): the monsters and waves of a
 * battle, how it is fought and ended, its drops, special awards and allied NPCs.
 */
using System.Collections.Generic;
using System.Linq;

public class MonsterConfig
{
    /// <summary>
    /// An allied NPC that joins the battle when its Lua condition holds.
    /// </summary>
    public class NpcFriend
    {
        public string luacondition;
        public long monsterId;
    }

    public List<MonsterData> MonsterDatas = new List<MonsterData>();
    public BattleControllerType battleControllerType;
    public BattleSceneType battleType;
    public List<MonsterGroupDropConfig> drops = new List<MonsterGroupDropConfig>();
    public bool ContainSpecialAwards;
    public List<MonsterSepcialDropConfig> specailAwards = new List<MonsterSepcialDropConfig>();
    public List<NpcFriend> npcFriend = new List<NpcFriend>();
    public bool useTimerFinish;
    public int leftTime;
    public string WinLuaCommand;
    public string WinSingleluaCommand;

    private static Dictionary<int, MonsterConfig> groups;

    public static MonsterConfig GetGroup(int groupId)
    {
        if (groups == null)
        {
            groups = ES3.Load<Dictionary<int, MonsterConfig>>(AppConst.monsterDic, AppConst.MonsterGroupSave);
        }
        MonsterConfig config;
        groups.TryGetValue(groupId, out config);
        return config;
    }

    /// <summary>
    /// Monster id to the number spawned of it over all waves.
    /// </summary>
    public Dictionary<int, int> GetMonsters()
    {
        var monsters = new Dictionary<int, int>();
        foreach (var data in MonsterDatas)
        {
            monsters.TryGetValue(data.monsterId, out int num);
            monsters[data.monsterId] = num + data.spwanCount;
        }
        return monsters;
    }

    /// <summary>
    /// Every prop id the group's drop entries can give, each once.
    /// </summary>
    public IEnumerable<string> GetProps()
    {
        var props = new List<string>();
        foreach (var drop in drops)
        {
            var group = DropConfig.GetDropGroupBySubName(drop.dropId, drop.dropSubName);
            props.AddRange(group.dropList.Select(x => x.dropPropId));
        }
        return props.Distinct();
    }
}
