/*
 * DoCtrls calls Trigger on every control in ctrls, in list order; a null list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapRayTrigger : TrapTriggerBase
{
    public List<TrapCtrlBase> ctrls;
    public void DoCtrls()
    {
        if (ctrls != null)
        {
            foreach (var item in ctrls)
            {
                item.Trigger();
            }
        }
    }

}
