/*
 * Sets the fishing rod's visibility to active, on state entry when enter is true or on state exit
 * when it is false.
 */
using UnityEngine;

public class ShowRod : StateMachineBehaviour
{
    public bool active;
    public bool enter;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        if (enter)
        {
            // Every change goes through the rod held by FishMgrCtrl, so that controller must be
            // registered.
            MonoSingleton<NormalSearchSystem>.Instance.GetCtrl<FishMgrCtrl>().fishRod.SetActive(active);

        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (!enter)
        {
            MonoSingleton<NormalSearchSystem>.Instance.GetCtrl<FishMgrCtrl>().fishRod.SetActive(active);
        }
    }
}
