/*
 * Behavior Designer tasks for player control. ClickMoveToPos enables the owner's NavMeshAgent when
 * it starts and then stays Running. RayHitEnemy succeeds only when the cursor ray, masked to
 * layers 10, 30 and 31, lands on a layer 30 object. The last two tasks declare no members.
 */
using UnityEngine.AI;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;


[TaskDescription("点击设置目的地")]
[TaskCategory("PlayerCtrl")]
public class ClickMoveToPos : Conditional
{
    private NavMeshAgent nma;
    public override void OnAwake()
    {
        base.OnAwake();
        nma = Owner.gameObject.GetComponent<NavMeshAgent>();
    }
    public override void OnStart()
    {
        nma.enabled = true;      
    }
    public override TaskStatus OnUpdate()
    {

        return TaskStatus.Running;
    }
}


[TaskDescription("射线是否碰撞到敌人")]
[TaskCategory("PlayerCtrl")]
public class RayHitEnemy : Conditional
{
    bool ishit;
    public override TaskStatus OnUpdate()
    {
        RaycastHit ray = Utility.ScreenPointToRay(-1 << 30 | 1 << 10);
        ishit = ray.collider != null && ray.collider.gameObject.layer == 30;
        if (ishit)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
 
    public override void OnStart()
    {
        ishit = false;
    }
}

[TaskCategory("PlayerCTRL")]
public class MoveToPos : Action
{
}

[TaskCategory("PlayerCTRL")]
public class MouseRayClick4 : Action
{
}
