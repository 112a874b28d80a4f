/*
 * On entering its state, shows or hides the search buttons through SearchButtonMgr.Active,
 * depending on showState.
 */
using UnityEngine;

public class SetButtonMgrState : StateMachineBehaviour
{
    public bool showState;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        var bm = MonoSingleton<SearchButtonMgr>.Instance;

        bm.Active(showState);
    }
}
