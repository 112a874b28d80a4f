/*
 * While a player stays inside, keeps ctlPos at the point of collider co closest to that player.
 */
using BattleCore.MPCore;
using UnityEngine;

public class TrapLookMoveLine : TrapBase
{
    public Transform ctlPos;
    public Collider co;
    public float speed;

    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerArea(target);
        ctlPos.position = co.ClosestPoint(target.transform.position);
    }
}
