/*
 * Sets SearchMan.working on state entry, which makes its action methods ignore calls while true.
 */
using UnityEngine;

//修改work状态
public class WorkingState : StateMachineBehaviour
{
    public bool state;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<SearchMan>().working = state;
    }
}
