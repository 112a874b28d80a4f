/*
 * Removes num items with the configured prop id from game data on state entry.
 */
using HutongGames.PlayMaker;

public class Event_RemovePropById : FsmStateAction
{
    public string propId;
    public int num = 1;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.RemoveEquipByConfigId(propId, num);
    }
}
