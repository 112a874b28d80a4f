/*
 * Sets immuneDisruption on the character to setState while an animator state plays. Without
 * useUpdate it is set once on entry. With useUpdate, only frames whose normalizedTime lies in
 * start..end set it, for example 0.2 to 0.6 of the clip. useExitReverse writes the opposite value
 * on exit; otherwise the last value stays.
 */
using UnityEngine;

public class NoStun : StateMachineBehaviour
{
    public bool setState;
    private CharacterBattleCtrl cbc;
    public bool useUpdate;
    public float start;
    public float end;
    public bool useExitReverse;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        if (!useUpdate)
        {
            cbc.immuneDisruption = setState;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (useUpdate)
        {
            if (stateInfo.normalizedTime >= start && stateInfo.normalizedTime <= end)
            {
                cbc.immuneDisruption = setState;
            }
        }
       
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (useExitReverse)
        {
            cbc.immuneDisruption = !setState;
        }
    }

}
