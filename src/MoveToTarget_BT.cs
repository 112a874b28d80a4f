/*
 * Behavior Designer action that moves its owner toward Target. It enables the owner's NavMeshAgent
 * on start. Each update gets a direction from Utility.GetBoundByTarget and passes it to the
 * owner's CharacterBattleCtrl.DoNav, staying Running until close enough.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

public class MoveToTarget_BT : BehaviorDesigner.Runtime.Tasks.Action
{
    public GameObject self;

    public SharedGameObject Target;
    NavMeshAgent agent;
    public override void OnAwake()
    {
        base.OnAwake();
        self = Owner.gameObject;
        agent = self.GetComponent<NavMeshAgent>();
    }


    public override void OnStart()
    {
        base.OnStart();
        agent.enabled = true;
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate()
    {
        // Target must hold an object, or reading its transform throws.
        var targetPos = Target.Value.transform.position;

        var distance = Vector3.Distance(targetPos, self.transform.position);

        var dir = Utility.GetBoundByTarget(self.transform, Target.Value.transform);
        NavMeshPath path = new NavMeshPath();

        agent.CalculatePath(targetPos, path);

        self.GetComponent<CharacterBattleCtrl>().DoNav(dir);

        // Distance is measured before DoNav runs, so an update starting at 1.4 units succeeds and
        // one at 1.6 keeps running.
        if (distance > 1.5)
        {
            return TaskStatus.Running;
        }

        return TaskStatus.Success;
    }
}
