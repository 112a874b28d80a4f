/*
 * Battle plugin that each frame turns this object toward the controlled player about the vertical
 * axis only.
 */
using UnityEngine;

public class BattlePluginLookTargetPosition : BattlePluginsBase
{
    public float followSpeed = 1;

    public override void DoStartDo()
    {
        var dir = SimBattle.Instance.CurCtrlPlayer.Value.transform.position - transform.position;
        dir = Vector3.ProjectOnPlane(dir, Vector3.up);
        // The factor is Time.time, seconds since startup, times followSpeed. SlerpUnclamped
        // extrapolates beyond the target rotation for values above 1.
        transform.rotation = Quaternion.SlerpUnclamped(transform.rotation, Quaternion.LookRotation(dir), Time.time * followSpeed);
    }
}
