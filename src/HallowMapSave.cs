/*
 * Records which hallow sits at each depth and node of one map, seeded from the map config's hallow
 * entries. ChangeHallowSave moves a hallow to the player's current depth and card index and
 * broadcasts HallowChanged, and GetCurrentNodeHallow reads that same position back. Both build a
 * new HallowDepthNodeInfo key, so they find stored entries only through that type's equality.
 */
using System.Collections.Generic;
using UnityEngine;

public class HallowMapSave
{
    public string mapName;

    public Dictionary<HallowDepthNodeInfo, HallowDepthConfig> saves =
        new Dictionary<HallowDepthNodeInfo, HallowDepthConfig>();

    public HallowMapSave()
    {
    }

    public HallowMapSave(string mapName)
    {
        this.mapName = mapName;
        var list = ConfigInfo.GetMapConfig(mapName)
            .HallowDepthNodeInfos;
        saves = new Dictionary<HallowDepthNodeInfo, HallowDepthConfig>();
        if (list != null)
        {
            foreach (var VARIABLE in list)
            {
                saves.Add(VARIABLE.Key, new HallowDepthConfig(VARIABLE.Value.hallowId));
            }
        }
    }

    /// <summary>
    /// A non-empty id is first cleared from every entry holding it, so the hallow ends up recorded
    /// only at the current node. That node's entry, including eventType, is then replaced, and an
    /// empty or null id simply overwrites it.
    /// </summary>
    public void ChangeHallowSave(string hallowID, CardEventType eventType)
    {
        foreach (var VARIABLE in saves)
        {
            if (!string.IsNullOrEmpty(hallowID) && !hallowID.Equals(""))
            {
                if (VARIABLE.Value.hallowId.Equals(hallowID))
                {
                    VARIABLE.Value.hallowId = "";
                }
            }
        }

        HallowDepthNodeInfo node = new HallowDepthNodeInfo();
        node.depth = FacadeMgr.gameData.CurrentDepth;
        node.node = FacadeMgr.gameData.currentCardIndex;
        node.eventType = eventType;
        saves[node] = new HallowDepthConfig(hallowID);
        
        FacadeMgr.BoardMessage(Commands.HallowChanged,this,hallowID);
    }

    public string GetCurrentNodeHallow()
    {
        HallowDepthNodeInfo node = new HallowDepthNodeInfo();
        node.depth = FacadeMgr.gameData.CurrentDepth;
        node.node = FacadeMgr.gameData.currentCardIndex;
        if (saves.ContainsKey(node))
        {
            return saves[node].hallowId;
        }

        // Null means no entry for this node, while an entry cleared by ChangeHallowSave returns
        // "".
        return null;
    }
}
