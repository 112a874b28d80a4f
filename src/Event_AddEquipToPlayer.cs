/*
 * Looks up the prop config and adds one of that prop to the player data with equipping, passing
 * the config's propfuc as an int.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class Event_AddEquipToPlayer : FsmStateAction
{
    public string propId;
    public override void OnEnter()
    {
        base.OnEnter();
        PropConfig config = ConfigInfo.GetProp(propId);
        var player = FacadeMgr.gameData.GetPlayerData();
        FacadeMgr.gameData.AddPropDataAndEquip(player, (int)config.propfuc, config.Id, 1);
    }
}
