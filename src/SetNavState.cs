/*
 * Enables or disables the animator object's NavMeshAgent on state entry; the object must have one.
 */
using UnityEngine;


//导航组件开关
public class SetNavState : StateMachineBehaviour
{
    public bool state;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = state;
    }
}
