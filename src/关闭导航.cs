/*
 * Animator state hook: entering the state calls DoStop on the animated object's
 * CharacterBattleCtrl, which must exist or the call throws.
 */
using UnityEngine;

public class 关闭导航 : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<CharacterBattleCtrl>().DoStop();
    }
}
