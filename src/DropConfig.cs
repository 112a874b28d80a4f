/*
 * Rolls item drops from drop tables, which are loaded from an ES3 save into a static dictionary
 * keyed by group id. Each DropConfig holds named DropGroups. A group either rolls every entry on
 * its own (DropAll) or picks at most one entry (DropOne). For monster drops, the code rolls each
 * monster drop's rate and, for each roll that passes, rolls the named sub-group.
 * GetPropConfigByGroupId instead picks a sub-group by weight or by name. Results are
 * DropPropConfig pairs of a prop config and a count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System.Linq;
using F8Framework.Core;

/// <summary>
/// 掉落表
/// </summary>
public class DropConfig
{
    /// <summary>
    /// One rolled result: a prop config and how many of it. The string constructor resolves the
    /// config through ConfigInfo.GetProp.
    /// </summary>
    public class DropPropConfig
    {
        public PropConfig config;
        public int num;
        public DropPropConfig(PropConfig config, int num)
        {
            this.config = config;
            this.num = num;
        }
        public DropPropConfig(string propId, int num)
        {
            this.config = ConfigInfo.GetProp(propId);
            this.num = num;
        }
    }
    public string GroupId;
    public List<DropGroup> dgs;
    public DropConfig()
    {
        dgs = new List<DropGroup>();
    }
    /// <summary>
    /// Returns null for a missing monster or for a missing or empty drop list, but returns an empty
    /// list when no roll passes. Each monster drop rolls its dropRate and, on success, adds every
    /// result of its named sub-group.
    /// </summary>
    public static List<DropPropConfig> GetConfig(MonsterConfig monsterConfig)
    {
        List<DropPropConfig> dropProps = new List<DropPropConfig>();
        if (monsterConfig == null)
        {
            return null;
        }
        if (monsterConfig.drops == null)
        {
            return null;
        }
        if (monsterConfig.drops.Count == 0) return null;
        foreach (var d in monsterConfig.drops)
        {
            // 是被选上的掉落组
            if (Utility.Roll100(d.dropRate))
            {
                foreach (var x in DropConfig.GetDropPropBySubName(d.dropId, d.dropSubName))
                {
                    dropProps.Add(x);
                }
            }
        }
        return dropProps;
    }
    /// <summary>
    /// Shared table of drop configs keyed by group id; it is null until ReloadData or the first
    /// GetConfig(string) call.
    /// </summary>
    static Dictionary<string, DropConfig> drop;
    public static void ReloadData()
    {
        drop = ES3.Load<Dictionary<string, DropConfig>>(AppConst.dropDic, AppConst.DropSave);

    }
    /// <summary>
    /// Shuffles in place from the back. On pass i, an index in [0, Count - i) is picked and swapped
    /// into slot Count - 1 - i, so the tail fills with settled items. For three items, pass 0 puts
    /// a random item in slot 2, pass 1 picks from slots 0–1 for slot 1, and pass 2 leaves slot 0.
    /// The seed counter is incremented before each roll.
    /// </summary>
    public static void KunthDurstenfeldShuffle<T>(List<T> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Utility.lastSeed++;
            int a = Utility.RollIndex(0, list.Count - i);
            T temp = list[a];
            list[a] = list[list.Count - i - 1];
            list[list.Count - 1 - i] = temp;
        }
    }
    /// <summary>
    /// First throws InvalidOperationException when no sub-group has that name, and an unknown group
    /// id makes dgs throw NullReferenceException.
    /// </summary>
    public static DropGroup GetDropGroupBySubName(string dropGroupName, string subName)
    {
        var a = DropConfig.GetConfig(dropGroupName).dgs.First(x => x.groupName.Equals(subName));
        return a;
    }
    /// <summary>
    /// Rolls one named sub-group and returns what it drops; a missing name or group fails the same
    /// way as in GetDropGroupBySubName.
    /// </summary>
    public static List<DropPropConfig> GetDropPropBySubName(string dropGroupName, string subName)
    {
        List<DropPropConfig> tempDpcs = new List<DropPropConfig>();
        var a = DropConfig.GetConfig(dropGroupName).dgs.First(x => x.groupName.Equals(subName));

        switch (a.pickMode)
        {
            case DropGroup.DropType.DropAll:
                var list = a.dropList;
                if (list.Count == 0)
                {
                    return tempDpcs;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    // 掉落物掉出
                    var item = list[i];
                    // A rate of exactly 100 skips the roll; any other entry passes or fails
                    // through Roll100 on its own.
                    if (item.rate == 100 || Utility.Roll100(item.rate))
                    {
                        // The count falls between min and max inclusive, because the bound passed
                        // is max + 1; for example, min 1 and max 3 gives 1, 2 or 3.
                        int temp = Utility.RollIndex(item.min, item.max + 1);
                        // A stackable prop becomes one entry with the full count, and any other
                        // prop becomes that many entries of count one.
                        if (ConfigInfo.GetProp(item.dropPropId).canCombine)
                        {
                            tempDpcs.Add(new DropPropConfig(ConfigInfo.GetProp(item.dropPropId), temp));
                        }
                        else
                        {
                            for (int j = 0; j < temp; j++)
                            {
                                tempDpcs.Add(new DropPropConfig(ConfigInfo.GetProp(item.dropPropId), 1));
                            }
                        }
                    }
                }
                break;
            case DropGroup.DropType.DropOne:

                // Works on a copy, so shuffling and removing entries leave the configured dropList
                // as it is.
                List<OneDropConfig> tempPick = new List<OneDropConfig>();
                var temptempPick = a.dropList;
                temptempPick.ForEach(x => { tempPick.Add(x); });


                KunthDurstenfeldShuffle(tempPick);
                OneDropConfig temp1 = null;
                Debug.Log(a.groupName + temptempPick.Count + " " + tempPick.Count);
                if (temptempPick.Count > 0)
                {
                    // Picks a random remaining entry and rolls its rate. A failed entry is removed
                    // and the loop tries again, so the result is the first entry to pass, or null
                    // once every entry has failed. With two entries, if the first one picked
                    // fails, only the other is rolled next.
                    do
                    {
                        var index = Utility.RollIndex(0, tempPick.Count);
                        var config = tempPick[index];
                        if (Utility.Roll100(config.rate))
                        {
                            temp1 = config;
                            break;
                        }
                        else
                        {
                            tempPick.RemoveAt(index);
                        }
                    }
                    while (tempPick.Count > 0);
                }
                if (temp1 != null)
                {
                    int temp = Utility.RollIndex(temp1.min, temp1.max + 1);
                    var propData = ConfigInfo.GetProp(temp1.dropPropId);
                    // 如果该掉落可以合并
                    if (propData.canCombine)
                    {
                        tempDpcs.Add(new DropPropConfig(propData, temp));
                    }
                    else
                    {
                        for (int j = 0; j < temp; j++)
                        {
                            tempDpcs.Add(new DropPropConfig(propData, 1));
                        }
                    }
                }
                break;
        }
        return tempDpcs;
    }


    /// <summary>
    /// Same rolls as GetConfig(MonsterConfig), but an empty list stands in for null.
    /// </summary>
    public static List<DropPropConfig> GetDropProp(MonsterConfig monsterConfig)
    {
        var list = GetConfig(monsterConfig);
        if (list == null)
        {
            list = new List<DropPropConfig>();
        }
        return list;
    }
    /// <summary>
    /// Loads the table from the save file whenever it is null or empty, then returns the group, or
    /// null for an unknown id.
    /// </summary>
    public static DropConfig GetConfig(string id)
    {
        if (DropConfig.drop == null)
        {
            DropConfig.drop = new Dictionary<string, DropConfig>();
        }
        if (DropConfig.drop.Count == 0)
        {
            DropConfig.drop = ES3.Load<Dictionary<string, DropConfig>>(AppConst.dropDic, AppConst.DropSave);
        }
        if (DropConfig.drop.ContainsKey(id))
        {
            return DropConfig.drop[id];
        }
        return null;
    }

    /// <summary>
    /// Picks one sub-group by its rate weight, then rolls it. Unlike GetDropPropBySubName, every
    /// DropAll drop is split into count-one entries, and a DropOne drop is a single entry with its
    /// full count, whatever canCombine says. An unknown group gives an empty list.
    /// </summary>
    public static List<DropPropConfig> GetPropConfigByGroupId(string groupId)
    {
        var list = new List<DropPropConfig>();

        var a = DropConfig.GetConfig(groupId);

        if (a != null)
        {
            // Shuffles the stored dgs list itself, so the sub-group order also changes for later
            // callers.
            KunthDurstenfeldShuffle(a.dgs);
            float[] tempV = a.dgs.Select(x => x.rate).ToArray();
            // The rates are taken in the shuffled order, so the index from RandomByRate100 maps
            // straight back into dgs.
            var temp = a.dgs[Utility.RandomByRate100(tempV, 100)];

            var dropGroups = temp.dropList;
            switch (temp.pickMode)
            {
                case DropGroup.DropType.DropAll:
                    {
                        for (int i = 0; i < dropGroups.Count; i++)
                        {
                            // 掉落物掉出
                            OneDropConfig item = dropGroups[i];

                            if (item.rate == 100 || Utility.Roll100(item.rate))
                            {
                                int temp2 = Utility.RollIndex(item.min, item.max + 1);
                                for (int j = 0; j < temp2; j++)
                                {
                                    list.Add(new DropPropConfig(ConfigInfo.GetProp(item.dropPropId), 1));
                                }
                            }
                        }
                    }
                    break;
                case DropGroup.DropType.DropOne:

                    List<OneDropConfig> tempPick = new List<OneDropConfig>();

                    dropGroups.ForEach(x => { tempPick.Add(x); });
                    OneDropConfig temp1 = null;
                    KunthDurstenfeldShuffle(tempPick);
                    if (dropGroups.Count > 0)
                    {
                        do
                        {
                            var index = Utility.RollIndex(0, tempPick.Count);
                            var config = tempPick[index];
                            if (Utility.Roll100(config.rate))
                            {
                                temp1 = config;
                                break;
                            }
                            else
                            {
                                tempPick.RemoveAt(index);
                            }
                        }
                        while (tempPick.Count > 0);
                    }
                    if (temp1 != null)
                    {
                        int temp2 = Utility.RollIndex(temp1.min, temp1.max + 1);
                        var propData = ConfigInfo.GetProp(temp1.dropPropId);
                        list.Add(new DropPropConfig(propData, temp2));
                    }
                    break;
            }
        }
        return list;
    }
    /// <summary>
    /// Takes the sub-group by name instead of by weight, with no shuffle in its DropOne branch. A
    /// missing name throws from the list indexer; an unknown group id gives an empty list.
    /// </summary>
    public static List<DropPropConfig> GetPropConfigByGroupId(string groupId, string subGroupName)
    {
        var list = new List<DropPropConfig>();
        if (DropConfig.GetConfig(groupId) != null)
        {
            // GetConfig above has already loaded the table, so the dictionary can be indexed
            // directly here.
            var dropGroup = drop[groupId].dgs.Where(x => x.groupName.Equals(subGroupName)).ToList()[0];
            var dropGroups = dropGroup.dropList;
            switch (dropGroup.pickMode)
            {
                case DropGroup.DropType.DropAll:
                    for (int i = 0; i < dropGroups.Count; i++)
                    {
                        // 掉落物掉出
                        OneDropConfig item = dropGroups[i];

                        if (item.rate == 100 || Utility.Roll100(item.rate))
                        {
                            int temp = Utility.RollIndex(item.min, item.max + 1);
                            for (int j = 0; j < temp; j++)
                            {
                                list.Add(new DropPropConfig(ConfigInfo.GetProp(item.dropPropId), 1));
                            }
                        }
                    }
                    break;
                case DropGroup.DropType.DropOne:

                    List<OneDropConfig> tempPick = new List<OneDropConfig>();

                    dropGroups.ForEach(x => { tempPick.Add(x); });
                    OneDropConfig temp1 = null;
                    if (dropGroups.Count > 0)
                    {
                        do
                        {
                            var index = Utility.RollIndex(0, tempPick.Count);
                            var config = tempPick[index];
                            if (Utility.Roll100(config.rate))
                            {
                                temp1 = config;
                                break;
                            }
                            else
                            {
                                tempPick.RemoveAt(index);
                            }
                        }
                        while (tempPick.Count > 0);
                    }
                    if (temp1 != null)
                    {
                        int temp = Utility.RollIndex(temp1.min, temp1.max + 1);
                        var propData = ConfigInfo.GetProp(temp1.dropPropId);
                        list.Add(new DropPropConfig(propData, temp));
                    }
                    break;
            }
        }
        return list;
    }
}
