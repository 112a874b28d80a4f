/*
 * Applies the effect of any object with TrapCtrlEnforceBase when it enters this trigger and undoes
 * the effect on exit, for example the scaling in TrapCtrlEnforceWatchTrigger.
 */
using UnityEngine;

public class TrapEnforceTrigger : TrapCtrlBase
{
    private void OnTriggerEnter(Collider other)
    {
        TrapCtrlEnforceBase trap = other.gameObject.GetComponent<TrapCtrlEnforceBase>();
        if (trap != null)
        {
            trap.EnForce();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        TrapCtrlEnforceBase trap = other.gameObject.GetComponent<TrapCtrlEnforceBase>();
        if (trap != null)
        {
            trap.ReverseEnForce();
        }
    }
}
