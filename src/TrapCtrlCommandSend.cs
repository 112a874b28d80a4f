/*
 * Trigger broadcasts the chosen command through FacadeMgr, passing this component.
 */
using UnityEngine;

public class TrapCtrlCommandSend : TrapCtrlBase
{
    public Commands Commands;

    public override void Trigger()
    {
        base.Trigger();
        FacadeMgr.BoardMessage(Commands, this);
    }
}
