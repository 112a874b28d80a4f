/*
 * Patrol task that finds a target with Physics.OverlapSphere. It checks layer 31 within
 * WaringRadius of the owner, stores the first collider found in Target and succeeds. When nothing
 * is found it clears Target and fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

/// <summary>
/// 搜索ai目标 用于巡逻行为树 用射线进行目标检测
/// </summary>
public class SeekTarget_BT : Action
{
    [BehaviorDesigner.Runtime.Tasks.Tooltip("警戒射线半径")]
    public SharedFloat WaringRadius = 3;
    public SharedGameObject Target;
    public GameObject Self;
    public override void OnAwake()
    {
        base.OnAwake();
        Self = Owner.gameObject;
    }
    public override TaskStatus OnUpdate()
    {
        Collider[] cs =Physics.OverlapSphere(Self.transform.position, WaringRadius.Value, 1 << 31);
        if (cs.Length == 0)
        {
            Target.SetValue(null);
            return TaskStatus.Failure;
        }
        Target.SetValue(cs[0].gameObject);
        return TaskStatus.Success;
    }





}
