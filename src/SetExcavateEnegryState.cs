/*
 * On state entry, opens the dig-progress view when active is set and closes it otherwise, so each
 * animator state picks one of the two.
 */
using UnityEngine;

public class SetExcavateEnegryState : StateMachineBehaviour
{
    public bool active;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (active)
        {
            ProcessingView<ExcavateProcessing>.Instance.Open();
        }
        else
        {
            ProcessingView<ExcavateProcessing>.Instance.Close();
        }
    }
}
