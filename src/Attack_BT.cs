/*
 * Behavior Designer action that caches the owner's NavMeshAgent on awake and disables it when the
 * task starts, so the agent stops steering. It then logs Attack and succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

public class Attack_BT : BehaviorDesigner.Runtime.Tasks.Action

{
    public GameObject self;

    public SharedGameObject target;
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
        agent.enabled = false;
    }

    // Update is called once per frame
    public override TaskStatus OnUpdate()
    {
        Debug.Log("Attack");
        return TaskStatus.Success;
    }
}
