/*
 * One node card of a depth: which board card it is (realIndex, 0-based) and its place in the
 * path (targetIndex), its events in the order they run, the Lua condition for showing it, and the
 * monster group or fish drops its hover tip shows.
 */
using System.Collections.Generic;

public class NodeInfo
{
    public int realIndex;
    public int targetIndex;
    public List<GameEvent> events = new List<GameEvent>();
    public string showLuaCondition;
    public int onlyMonsterGroup;
    public string onlyShowFish;

    /// <summary>
    /// The first event of the node that the player has not finished yet on the current map and
    /// depth, or null when all are done.
    /// </summary>
    public GameEvent GetCurrentRunEvent()
    {
        var data = FacadeMgr.gameData;
        foreach (var gameEvent in events)
        {
            var config = EventConfig.GetEvent(gameEvent.sepcaleventId);
            if (config == null || data == null)
            {
                return gameEvent;
            }
            var info = new FinishInfo
            {
                mapName = data.currentMapRootName.Value,
                depth = data.CurrentDepth,
                nodeIndex = realIndex,
                eventId = config.EventName
            };
            if (!data.GetFinishEvent(info))
            {
                return gameEvent;
            }
        }
        return null;
    }
}
