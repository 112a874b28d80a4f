/*
 * Battle plugin that each frame eases its position toward a point height units above the
 * controlled player, closing a Time.deltaTime*followSpeed fraction of the gap.
 */
using UnityEngine;

public class BattlePluginLookAt : BattlePluginsBase
{
    public float followSpeed = 1;
    public float height;

    public override void DoStartDo()
    {
        var target = SimBattle.Instance.CurCtrlPlayer.Value.transform.position + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * followSpeed);
    }
}
