/*
 * On state entry, records the configured soul id as the last created soul id.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class DropSoulCharacter : FsmStateAction
{
    public int soulId;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.lastCreateSoulId = soulId;
    }
}
