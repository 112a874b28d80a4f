/*
 * While a character stays in the area, adds up frame time and fires every control in ctrls each
 * time duration has passed. time limits the firings: a positive value counts down, a negative one
 * repeats without limit, and zero stops it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapTimerArea : TrapBase
{
    float acc = 0;
    public bool startAcc = false;
    public float duration;
    public List<TrapCtrlBase> ctrls;
    public int time;
    public override void OnStart()
    {
        base.OnStart();
        if (startAcc)
        {
            // Starting the count at duration makes the first call inside the area fire at once.
            acc = duration;
        }
    }
    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerArea(target);
        if (time == 0) return;
        acc += Time.deltaTime;
        if(time>0)
        {
            if (acc >= duration)
            {
                DoTriggers();
                acc = 0;
                time--;
            }
        }
        else if(time<0)
        {
            if(acc>=duration)
            {
                DoTriggers();
                acc = 0;
            }
        }
    }

    void DoTriggers()
    {
        foreach (TrapCtrlBase trapCtrl in ctrls)
        {
            trapCtrl.Trigger();
        }
    }
}
