/*
 * Condition task that succeeds when the CharacterBattleCtrl on this object has a target and the
 * projection distance between targetPos and this object's position meets 判断 against 检测人物距离. With
 * no target, it fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("LORSARIO/检测")]
public class 与目标距离逻辑 : Conditional
{
    public float 检测人物距离;
    public RangeCompare 判断;
    public override TaskStatus OnUpdate()
    {
        CharacterBattleCtrl brain = this.gameObject.GetComponent<CharacterBattleCtrl>();
        if (brain.target != null)
        {
            float d = brain.GetProjectionDistance(brain.targetPos, this.transform.position);
            if (UtilityCmpare.CompareValue(判断, d, 检测人物距离))
            {
                return TaskStatus.Success;
            }
        }
        return TaskStatus.Failure;
    }
}
