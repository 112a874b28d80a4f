/*
 * Animator state behaviour that shows one random localized dialog line on the player each time its
 * state is entered, once the state's normalized time reaches percentDo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishingShowDialog : StateMachineBehaviour
{
    public List<int> messageId;
    public float percentDo;
    private bool isdo;
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        // isdo is reset in OnStateEnter and blocks repeats on later frames. For example, with
        // percentDo 0.5 the line appears halfway through the first pass and not again until the
        // next entry.
        if (stateInfo.normalizedTime >= percentDo && !isdo)
        {
            isdo = true;
            MonoSingleton<NormalSearchSystem>.Instance.player
                .ShowDialog(Localization.Get(messageId[Utility.RollIndex(0, messageId.Count)]));
        }
    }
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        isdo = false;
    }
}
