/*
 * Base class with empty apply and undo hooks for subclasses to override.
 */
using UnityEngine;

public class TrapCtrlEnforceBase : TrapCtrlBase
{
    public virtual void EnForce()
    {

    }
    public virtual void ReverseEnForce()
    {

    }
}
