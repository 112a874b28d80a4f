/*
 * Keeps isLockingTarget true on the animator's CharacterBattleCtrl for every frame the state plays
 * and clears it on exit. The controller is looked up once and cached.
 */
using UnityEngine;

public class NoChangeTarget: StateMachineBehaviour
{
    private CharacterBattleCtrl cbc;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (cbc == null)
        {
            cbc = animator.GetComponent<CharacterBattleCtrl>();
        }

        cbc.isLockingTarget = true;
    }


    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc.isLockingTarget = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc.isLockingTarget = false;
    }
}
