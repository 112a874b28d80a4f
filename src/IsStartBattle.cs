/*
 * Behavior Designer conditional that stays Running until SimBattle.StartBattle is true and then
 * succeeds. flag only mirrors that value on each update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
[TaskCategory("PlayerCtrl")]
[TaskDescription("是否开始战斗")]
public class IsStartBattle : BehaviorDesigner.Runtime.Tasks.Conditional
{

    bool flag;

    public override void OnStart()
    {
        flag = false;
    }

    public override TaskStatus OnUpdate()
    {
        flag = SimBattle.StartBattle;
        if (flag == false)
        {
            return TaskStatus.Running;
        }
        else
        {
            return TaskStatus.Success;
        }
    }

}
