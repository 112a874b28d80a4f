/*
 * Serializable save records for map progress. MapStateInfo flags whether a map is finished, and
 * MapSaveData keeps one DepthSaveData per depth plus the current depth and node. Each
 * DepthSaveData stores the step, start position, marked nodes and the NodeSaveData path for that
 * depth.
 */
using System;
//保存地区是否完成信息
using System.Collections.Generic;

[Serializable]
public struct MapStateInfo
{
    public string mapName;
    public bool isFinished;

    public MapStateInfo(string mapName, bool isFinished)
    {
        this.mapName = mapName;
        this.isFinished = isFinished;
    }
}

[Serializable]
public class MapSaveData
{
    public string MapName;
    public int currentDepth;
    public int currentNode;
    public Dictionary<int, DepthSaveData> Depths = new Dictionary<int, DepthSaveData>();

    /// <summary>
    /// Keyed by saveData.currentdepth; a later save for the same depth replaces the earlier one.
    /// </summary>
    public void AddDepthInfo(DepthSaveData saveData)
    {
        if (!Depths.ContainsKey(saveData.currentdepth))
        {
            Depths.Add(saveData.currentdepth, saveData);
        }
        else
        {
            Depths[saveData.currentdepth] = saveData;
        }
    }

    /// <summary>
    /// A missing depth yields null instead of a KeyNotFoundException.
    /// </summary>
    public DepthSaveData GetDepthInfo(int depth)
    {
        if (!Depths.ContainsKey(depth))
        {
            return null;
        }

        return Depths[depth];
    }
}

[Serializable]
public class DepthSaveData
{
    public string MapName;
    public int currentStep;
    public int currentdepth;
    public int startPos;
    public List<int> markedNode;
    public List<NodeSaveData> savePath;
}

[Serializable]
public class NodeSaveData
{
    public int index;
    public bool flipd;
    public bool seeked;
    public string eventId;
    public int costStima;
}
