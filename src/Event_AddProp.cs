/*
 * Adds num of the configured prop through AddEquipByConfig on state entry.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class Event_AddProp : FsmStateAction
{
    public string propId;
    public int num = 1;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.AddEquipByConfig(propId, num);
    }
}
