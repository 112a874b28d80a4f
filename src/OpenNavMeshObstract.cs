/*
 * Enables the animator object's NavMeshAgent on entering this state, exactly as OpenNavMeshAgent
 * does.
 */
using UnityEngine;
using UnityEngine.AI;

public class OpenNavMeshObstract : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Get NavMeshAgent.
        animator.GetComponent<NavMeshAgent>().enabled = true;
    }
}
