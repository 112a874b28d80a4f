/*
 * Latches the private cache flag once normalizedTime reaches percent and resets it on every entry;
 * no other object is read or changed.
 */
using UnityEngine;
public class SkillingState : StateMachineBehaviour {
    public float percent = 1;
    public bool SkillingFinish;
    bool cache;
    public override void OnStateEnter(Animator animator,
            AnimatorStateInfo stateInfo, int layerIndex)
    {
        cache = false;
        

    }
    public override void OnStateUpdate(Animator animator,
        AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= percent && !cache)
        {
            cache = true;
        }
    }
}
