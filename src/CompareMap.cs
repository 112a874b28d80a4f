/*
 * PlayMaker state action that, on entering the state, compares the current map root name with a
 * list of map and event pairs and sends the paired event.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;

public class CompareMap : FsmStateAction
{
    [Serializable]
    public class MapDispatcher
    {
        public string mapName;
        public string eventName;
    }
    public MapDispatcher[] MapDispatchers;
    public override void OnEnter()
    {
        base.OnEnter();
        if (MapDispatchers != null)
        {
            string p = FacadeMgr.gameData.currentMapRootName.Value;
            for (int i = 0; i < MapDispatchers.Length; i++)
            {
                MapDispatcher map = MapDispatchers[i];
                // Only the first matching entry fires, and no event is sent when none match.
                if (p.Equals(map.mapName))
                {
                    FacadeMgr.eventMgr.SendEvent(map.eventName);
                    break;
                }
            }
        }
    }
}
