/*
 * While its state runs, a left click or the third skill key sets the Pull trigger, and leaving the
 * state clears it.
 */
using UnityEngine;

public class Pull : UnityEngine.StateMachineBehaviour
{
    private static readonly int Pull1 = UnityEngine.Animator.StringToHash("Pull");

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(FacadeMgr.inputMgr.skills[2]))
        {
            animator.SetTrigger(Pull1);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        // Clearing on exit keeps a late press from firing Pull in a later state.
        animator.ResetTrigger(Pull1);
    }
}
