/*
 * One map of the world (MAP.es3 "maps"; Id is set from the key and equals MapName): how it shows on
 * the world map, when it opens, its card board (depths of node cards, hallows on nodes), the
 * monster groups and soul drops it lists, and the scenes its battles load.
 */
using System.Collections.Generic;

public class MapConfig : ConfigBase
{
    public string MapName;
    public string ShowName;
    public string des;
    public string otherDes;
    public string icon;
    public string Type;
    public MapFunType mapFuncType;
    public float imageScaler = 1;

    public bool isStartCity;
    public bool Opened;
    public bool canPlay = true;
    public bool cantDo;
    public string openCondition;
    public string ActiveScripts;
    public string SystemProp;

    public int Depth;
    public MapCreateType MapCreateType;
    public string cardEventGroup;
    public List<DepthInfo> depths = new List<DepthInfo>();
    public Dictionary<HallowDepthNodeInfo, HallowDepthConfig> HallowDepthNodeInfos = new Dictionary<HallowDepthNodeInfo, HallowDepthConfig>();

    public List<int> monster = new List<int>();
    public List<int> soulItem = new List<int>();
    public string normalBattleMap;
    public string bossBattleMap;

    /// <summary>
    /// The nodes of depth (1 is the first), or null past the last depth.
    /// </summary>
    public DepthInfo GetCardEvent(int depth)
    {
        return depth >= 1 && depth <= depths.Count ? depths[depth - 1] : null;
    }
}
