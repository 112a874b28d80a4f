/*
 * Condition task that succeeds when SimBattle's alive-player count compares to 数量 as 判断 specifies,
 * and fails otherwise. SimBattle is fetched once per task start.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
[TaskCategory("LORSARIO/检测")]
public class LeftPlayerAmountCheck : Conditional
{
    private SimBattle _simBattle;
    public RangeCompare 判断;
    public int 数量;
    public override void OnStart()
    {
        _simBattle = MonoSingleton<SimBattle>.Instance;
    }
    public override TaskStatus OnUpdate()
    {
        if(UtilityCmpare.CompareValue(判断, _simBattle.GetAlivePlayer(), 数量)) return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
