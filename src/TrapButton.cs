/*
 * When a player enters, fires the named trigger on every listed animator.
 */
using BattleCore.MPCore;
using UnityEngine;

public class TrapButton : TrapBase
{
    public Animator[] ani;
    public string triggerName;

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);
        foreach (var animator in ani)
        {
            animator.SetTrigger(triggerName);
        }
    }
}
