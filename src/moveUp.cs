/*
 * On entering an Animator state, tweens the object's Rigidbody to world height y over duration
 * seconds, without snapping to whole numbers.
 */
using UnityEngine;
using DG.Tweening;

public class moveUp : StateMachineBehaviour
{
    public float y;
    public float duration;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<Rigidbody>().DOMoveY(y, duration,false);
    }
}
