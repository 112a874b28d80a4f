/*
 * Lowers the current target's MOV by value when a target enters and adds the same amount back when
 * it leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapSpeedDown : TrapBase
{
    public float value;
    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);
        CurrentTarget.Value.MOV.Value -= value;
    }

    public override void OnTrapTriggerExit(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerExit(target);
        CurrentTarget.Value.MOV.Value += value;
    }
}
