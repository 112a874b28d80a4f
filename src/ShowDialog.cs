/*
 * Once per entry into its state, shows a random localized line from messageId above the character
 * for 4 seconds when playback reaches percentDo.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowDialog : StateMachineBehaviour
{
    public List<int> messageId;
    public float percentDo;
    private bool isdo;
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= percentDo && !isdo)
        {
            isdo = true;
            FacadeMgr.uiMgr.ShowDialog(animator.transform, Localization.Get(messageId[Utility.RollIndex(0, messageId.Count)]), 4f);
        }
    }
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        // Clearing isdo here lets the line show again on the next entry; looping never repeats it
        // within one stay.
        isdo = false;
    }
}
