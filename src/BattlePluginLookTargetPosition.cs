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
        // The factor is Time.deltaTime, seconds since the last frame, times followSpeed. Slerp
        // clamps values above 1 to the target rotation.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * followSpeed);
    }
}
