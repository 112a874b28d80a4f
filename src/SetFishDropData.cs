/*
 * On state entry, copies the configured group and sub-group ids into the game data's drop ids.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class SetFishDropData : FsmStateAction
{
    public string GroupId;
    public string SubId;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.DropGroupId = GroupId;
        FacadeMgr.gameData.SubDropGroupId = SubId;
    }
}
