/*
 * Sets the SkillId parameter to 0 once per state entry, on the first update where normalized time
 * reaches percent; 1 means the end of the first loop.
 */
using UnityEngine;

public class Test : StateMachineBehaviour
{
    bool cache;
    public float percent = 1f;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cache = false;
    }
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= percent && !cache)
        {
            cache = true;
            animator.SetInteger("SkillId",0);
        }
    }
}
