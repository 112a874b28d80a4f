/*
 * Drives CharacterBattleCtrl.PlayerSkilling from an animator state: the controller is looked up on
 * entry, then Skilling is written to it on every update frame.
 */
using UnityEngine;

public class PlayerControllerParams : StateMachineBehaviour
{
    public bool Skilling;
    public bool Enter;
    CharacterBattleCtrl cbc;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        cbc = animator.gameObject.GetComponent<CharacterBattleCtrl>();
        // Enter only decides whether Skilling is applied on the entry frame; the update writes it
        // regardless, so with Enter false the value lands one update later.
        if (Enter)
        {
            cbc.PlayerSkilling = Skilling;
        }
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        cbc.PlayerSkilling = Skilling;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
