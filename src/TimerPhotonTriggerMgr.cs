/*
 * Fires every trap on each frame in which all sensors report isTrigger at once; an empty sensor
 * list always counts as lit.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerPhotonTriggerMgr : MonoBehaviour {
    public List<TimerPhotonTrigger> timerPhoton;
    public TrapCtrlBase[] traps;
    private void Update()
    {
        bool sucess = true;
        for (int i = 0; i < timerPhoton.Count; i++)
        {
            sucess &= timerPhoton[i].isTrigger;
        }
        if (sucess)
        {
            foreach (var item in traps)
            {
                item.Trigger();
            }
        }
    }
}
