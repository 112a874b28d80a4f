/*
 * Runs the base trigger, then broadcasts that this trap has finished.
 */
using UnityEngine;

public class TrapCtrlColor : TrapCtrlBase
{
    public Color color;
    public override void Trigger()
    {
        base.Trigger();
        FacadeMgr.BoardMessage(Commands.OnTrapFinished, this);
    }
}
