/*
 * Enables the animator object's NavMeshAgent each time this state is entered; nothing here
 * disables it.
 */
using UnityEngine;
using UnityEngine.AI;

public class OpenNavMeshAgent : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Get NavMeshAgent.
        animator.GetComponent<NavMeshAgent>().enabled = true;
    }
}
