/*
 * Once the state's normalized time reaches duration, requests a crossfade to stateName lasting
 * moveTime, and asks again every update until the state is left.
 */
using UnityEngine;
using DG.Tweening;

public class returnState : StateMachineBehaviour
{
    public float duration;
    public string stateName;
    public float moveTime;
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= duration)
        {
            animator.CrossFade(stateName, moveTime);
        }
    }
}
