/*
 * Swaps the character's movement stat to `speed` for the duration of an animator state and
 * restores the saved value on exit.
 */
using UnityEngine;

public class NavSpeedChange : StateMachineBehaviour
{
    CharacterBattleCtrl cbc;
    public double orginal;
    public double speed;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        // The previous speed is stored on this behaviour, so exit restores whatever was current at
        // the matching entry.
        orginal = cbc.MOV.Value;
        cbc.MOV.Value = speed;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        cbc.MOV.Value = orginal;
    }
}
