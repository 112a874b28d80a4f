/*
 * Enables root motion for the duration of an animator state. It turns root motion off on exit,
 * whatever it was before entry.
 */
using UnityEngine;

public class RootMotionChange : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.applyRootMotion = true;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.applyRootMotion = false;
    }
}
