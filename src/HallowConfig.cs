/*
 * Keeps hallow definitions in a static dictionary that the Hallows property loads lazily from an
 * ES3 save. It offers lookups by id, by Name, or by start map, depth and node index. The name
 * index and the map index are each built once, from the loaded dictionary, the first time they are
 * found empty. After that they no longer follow later changes to it.
 */
using static Config;
using System.Collections.Generic;
using UnityEngine;

public class HallowConfig
{
    public int nameId;

    /// <summary>
    /// Keyed by Id. Empty until Hallows or the three-argument GetConfig loads it.
    /// </summary>
    private static Dictionary<string, HallowConfig> hallows = new Dictionary<string, HallowConfig>();
    /// <summary>
    /// Nested index: start map name, then depth, then node index.
    /// </summary>
    private static Dictionary<string, Dictionary<int, Dictionary<int, HallowConfig>>> hallowFinder = new Dictionary<string, Dictionary<int, Dictionary<int, HallowConfig>>>();
    private static Dictionary<string, HallowConfig> hallowByNames = new Dictionary<string, HallowConfig>();

    /// <summary>
    /// 唯一Id
    /// </summary>
    public string Id;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    public string IconPath;
    /// <summary>
    /// 描述一个名词信息，不是效果 
    /// </summary>
    public string Desc;
    /// <summary>
    /// 消耗蓝图
    /// </summary>
    public int Cost;
    /// <summary>
    /// 唯一一个地图ID
    /// </summary>
    public string StartMapName;
    /// <summary>
    /// 强化类型
    /// </summary>
    public HallowInfo.ForceType ForceType;
    /// <summary>
    /// 是否可以使用
    /// </summary>
    public bool canUse;

    /// <summary>
    /// Reloads from the save whenever the dictionary is empty, so a save holding no hallows causes
    /// a load on every access.
    /// </summary>
    public static Dictionary<string, HallowConfig> Hallows
    {
        get
        {
            if (hallows.Count == 0)
            {
                hallows = ES3.Load<Dictionary<string, HallowConfig>>(AppConst.hallowDic, AppConst.HallowSave);
            }
            return hallows;
        }
    }
    public string propId;

    /// <summary>
    /// Returns null for an id that is not in the loaded set.
    /// </summary>
    public static HallowConfig GetConfig(string id)
    {
        if (Hallows.ContainsKey(id))
        {
            return Hallows[id];
        }
        return null;
    }

    public static HallowConfig GetConfigByName(string name)
    {
        // Each Name must be unique and non-null, since Dictionary.Add throws on a repeated or null
        // key.
        if (hallowByNames.Count == 0)
        {
            foreach (var item in Hallows)
            {
                hallowByNames.Add(item.Value.Name, item.Value);
            }
        }
        if (hallowByNames.ContainsKey(name))
        {
            return hallowByNames[name];
        }
        return null;
    }
    /// <summary>
    /// 根据一个信息去找到这个HallowConfig
    /// </summary>
    public static HallowConfig GetConfig(string mapName, int depth, int nodeIndex)
    {
        // Unlike the id and name lookups, this returns no null: the final indexing throws
        // KeyNotFoundException if the map, depth or node is absent.
        if (hallows.Count == 0 && hallows.Count == 0)
        {
            hallows = ES3.Load<Dictionary<string, HallowConfig>>(AppConst.hallowDic, AppConst.HallowSave);
        }
        if (hallowFinder.Count == 0)
        {
            foreach (var item in hallows)
            {
                var hallowConfig = item.Value;
                if (!string.IsNullOrEmpty(hallowConfig.StartMapName))
                    if (!hallowFinder.ContainsKey(hallowConfig.StartMapName))
                    {
                        hallowFinder.Add(hallowConfig.StartMapName, new Dictionary<int, Dictionary<int, HallowConfig>>());


                    }
            }
        }
        Debug.Log(mapName + " depth " + depth + "nodeindex" + nodeIndex);
        return hallowFinder[mapName][depth][nodeIndex];
    }

    public string ShowName
    {
        get
        {
            return Localization.Get( nameId);
        }
    }



    public PropConfig GetProp()
    {
        return ConfigInfo.GetProp(propId);
    }
}
