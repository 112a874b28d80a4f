/*
 * Sets the character rigidbody's isKinematic to state on each frame inside the normalized-time
 * window. There is no exit handler, so the last value set stays after the state ends.
 */
using UnityEngine;

public class KinematicControllerState : StateMachineBehaviour
{
    public bool state;
    public float start;
    public float end =1f;
    private CharacterBattleCtrl cbc;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end && cbc != null && cbc.rig != null)
        {
            cbc.rig.isKinematic = state;
        }
    }

}
