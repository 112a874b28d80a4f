/*
 * Animator state behaviour with an empty state-enter callback.
 */
using UnityEngine;

public class CheckDead : StateMachineBehaviour
{
    private CharacterBattleCtrl cbc;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
