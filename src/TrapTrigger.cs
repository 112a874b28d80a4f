/*
 * Calls Trigger on every control when the specified trigger object enters and again when it
 * leaves, setting isTrigger true on entry and false on exit. Other objects only reach the base
 * handlers, and a null ctrls list still updates isTrigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapTrigger : TrapTriggerBase
{
    public TargetObjCtrl trigger;
    public List<TrapCtrlBase> ctrls;

    protected override void OnTrapOtherEnter(TargetObjCtrl cbc)
    {
        base.OnTrapOtherEnter(cbc);
        if (cbc == trigger)
        {
            isTrigger = true;
            if (ctrls != null)
            {
                foreach (var item in ctrls)
                {
                    item.Trigger();
                }
            }
        }
    }

    protected override void OnTrapOtherExit(TargetObjCtrl cbc)
    {
        base.OnTrapOtherExit(cbc);
        if (cbc == trigger)
        {
            isTrigger = false;
            if (ctrls != null)
            {
                foreach (var item in ctrls)
                {
                    item.Trigger();
                }
            }
        }
    }
}
