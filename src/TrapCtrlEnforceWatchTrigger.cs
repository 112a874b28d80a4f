/*
 * Sets the target's scale to targetScaler on EnForce and restores the scale it had at Start on
 * ReverseEnForce, so Start must run before any reverse.
 */
using UnityEngine;

public class TrapCtrlEnforceWatchTrigger : TrapCtrlEnforceBase
{
    public Transform target;
    Vector3 startScaler;
    public Vector3 targetScaler;
    void Start()
    {
        startScaler = target.transform.localScale;
    }
    public override void EnForce()
    {
        base.EnForce();
        target.transform.localScale = targetScaler;
    }
    public override void ReverseEnForce()
    {
        base.ReverseEnForce();
        target.transform.localScale = startScaler;
    }
}
