/*
 * Behavior Designer conditional that succeeds when the screen ray from Utility.ScreenPointToRay
 * hits an object on layer 10, storing the hit point as the character's lastPressPoint. It fails
 * otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("PlayerCtrl")]
[TaskDescription("射线是否碰撞到地面")]
public class RayHitGround : BehaviorDesigner.Runtime.Tasks.Conditional
{
    bool ishit;
    CharacterBattleCtrl cbc;
    public override void OnAwake()
    {
        base.OnAwake();
        cbc = Owner.gameObject.GetComponent<CharacterBattleCtrl>();

    }

    public override void OnStart()
    {
        this.ishit = false;
    }

    public override TaskStatus OnUpdate()
    {
        // The mask includes layers 10, 30 and 31, so a hit on 30 or 31 is returned but counts as
        // failure. Only a layer-10 collider succeeds.
        var _ray = Utility.ScreenPointToRay((1 << 10) | (1 << 30) | (1 << 31));

        this.ishit = _ray.collider != null && _ray.collider.gameObject.layer == 10;
        if(ishit)
        {
            cbc.lastPressPoint = _ray.point;
        }
        if(!this.ishit)
        {
            return TaskStatus.Failure;
        }
        else
        {
            return TaskStatus.Success;
        }
    }
}
