/*
 * Triggers and broadcasts the finished message only the first time; later triggers are ignored.
 */
using UnityEngine;

public class TrapEndPoint : TrapCtrlBase
{
    bool active = false;
    public override void Trigger()
    {
        if (active) return;
        active = true;
        base.Trigger();
        FacadeMgr.BoardMessage(Commands.OnTrapFinished, this);
    }
}
