/*
 * Animator state behaviour that, on each state update, caches the animator object's Rigidbody the
 * first time one is needed.
 */
using UnityEngine;

public class CheckDown : StateMachineBehaviour
{
    Rigidbody rig;
    public float speed;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (rig == null)
            rig = animator.GetComponent<Rigidbody>();
    }
}
