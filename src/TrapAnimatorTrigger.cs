/*
 * Sets the animator trigger on every frame a player stays inside, using this object's own Animator
 * when none is assigned.
 */
using BattleCore.MPCore;
using UnityEngine;

public class TrapAnimatorTrigger : TrapBase
{
    public Animator ani;

    public string trigger;

    public override void OnStart()
    {
        base.OnStart();
        if (ani == null)
        {
            ani = GetComponent<Animator>();
        }
    }


    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerArea(target);

        ani.SetTrigger(trigger);
    }
}
