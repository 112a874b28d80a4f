/*
 * Picks the next movement point for a character and stores it in cbc.lastPressPoint, and always
 * reports Success. 法师, 牧师 and 游侠 jobs move along a random-length direction turned by a random yaw,
 * or bounce off a nearby obstacle instead. Other jobs take a board position from SimBattle.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
using UnityEngine;

[TaskCategory("LORSARIO/行为")] 
public class 随机设置一个路径点 : BehaviorDesigner.Runtime.Tasks.Action
{
    public CharacterBattleCtrl cbc;
    public override void OnStart()
    {

        base.OnStart();
       // cbc is looked up each time the task starts, so OnUpdate depends on OnStart having run
       // first.
       cbc=gameObject.GetComponent<CharacterBattleCtrl>();
    }

    public override TaskStatus OnUpdate()
    {
        cbc.rotation.Kill();

        // With no target nothing is written, and lastPressPoint keeps its previous value.
        if (cbc.target)
        {
            if (cbc.info.job == GameTypes.JobType.法师||cbc.info.job==GameTypes.JobType.牧师||cbc.info.job==GameTypes.JobType.游侠)
            {
                // The integer Random.Range gives a scale of 5 to 9. For example, a unit direction
                // scaled by 7 and turned by 30 degrees gives a 7-unit step angled 30 degrees off
                // it.
                Vector3 reverseDir = RotatedVector(
                    Utility.Instance.GetReverseDir(cbc.transform,10f,60f, 1 << 30) * UnityEngine.Random.Range(5, 10), -45, 45);
                RaycastHit hit;
                // If a collider in layer mask 1 << 8 lies within 4 units ahead of a radius-3
                // sphere, the forward direction is reflected off its surface, flattened onto the
                // ground plane and scaled by 6 to 13. That result replaces the random direction.
                if (Physics.SphereCast(cbc.transform.position, 3.0f, cbc.transform.forward, out hit, 4f, 1 << 8))
                {
                    reverseDir = Vector3.ProjectOnPlane(Vector3.Reflect(cbc.transform.forward, hit.normal), Vector3.up) *
                                 UnityEngine.Random.Range(6, 14);
                    cbc.lastPressPoint = transform.position + reverseDir;
                    return TaskStatus.Success;
                }

                Vector3 endPos = cbc.transform.position + reverseDir;
                cbc.lastPressPoint = endPos;
            }
            else
            {
               
                cbc.lastPressPoint = cbc.target
                    ? MonoSingleton<SimBattle>.Instance.RandomPosInBoard(cbc.target.transform)
                    : MonoSingleton<SimBattle>.Instance.RandomPosInBoard();
            }
        }

        return TaskStatus.Success;
    }

    /// <summary>
    /// Turns a vector about the world up axis by a random angle between l and r degrees, leaving
    /// its length unchanged.
    /// </summary>
    private static Vector3 RotatedVector(Vector3 originalVector, float l, float r)
    {
        float angle = UnityEngine.Random.Range(l, r);
        Quaternion rotation = Quaternion.Euler(0f, angle, 0f);
        Vector3 rotatedVector = rotation * originalVector;
        return rotatedVector;
    }
}
