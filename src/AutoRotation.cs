/*
 * Animator state behaviour that makes the CharacterBattleCtrl on the animator's object face its
 * target. Separate flags switch this on at state entry, at exit, and on every update while
 * normalized time is within start to end. The component is fetched on each call and must be
 * present.
 */
using UnityEngine;



public class AutoRotation : StateMachineBehaviour
{
    public bool OnEnter;
    public bool OnExit;
    public bool OnUpdate;
    public float start;
    public float end;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnEnter)
            animator.GetComponent<CharacterBattleCtrl>().LookAtTarget();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Both bounds are inclusive, and normalizedTime keeps growing past 1 in looping states.
        if (OnUpdate && stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end)
            animator.GetComponent<CharacterBattleCtrl>().LookAtTarget();
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnExit)
            animator.GetComponent<CharacterBattleCtrl>().LookAtTarget();
    }
}
