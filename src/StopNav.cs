/*
 * PlayMaker action that stops the owner's CharacterBattleCtrl through DoStop when its state is
 * entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class StopNav:FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        Owner.GetComponent<CharacterBattleCtrl>().DoStop();
    }
}
