/*
 * Shakes the camera once per state entry: when normalizedTime first exceeds time, the four shake
 * settings go to CharacterBattleCtrl.ShakeScreen.
 */
using UnityEngine;

public class ShakePowerCreator : StateMachineBehaviour
{
    public float time;
    public float shakeTime;
    public float shakePower;
    public int shakeNum;
    public float shakeRandom;
    /// <summary>
    /// Reset on entry, so re-entering the state shakes again; within one entry only the first
    /// crossing counts.
    /// </summary>
    bool flag;
    public CharacterBattleCtrl cbc;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        flag = false;
        // Replaces any cbc assigned in the Inspector with the animator's own controller.
        cbc = animator.GetComponent<CharacterBattleCtrl>();
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (Application.isPlaying)
        {
            if (stateInfo.normalizedTime > time && !flag)
            {
                flag = true;
                cbc.ShakeScreen(shakeTime, shakePower, shakeNum, shakeRandom);
            }
        }
    }
}
