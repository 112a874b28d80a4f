/*
 * Animator state behaviour that opens weapon trails while the state's normalized time lies between
 * starttime and endTime, and closes them on exit when exitClose is set. The WeaponTrailControllers
 * is looked up, or added if missing, on the first entry and then cached for later entries.
 */
using UnityEngine;

public class ActiveWeaponTrailsByTime : StateMachineBehaviour
{
    public float starttime;
    public float endTime;
    public bool exitClose = true;
    bool active;
    WeaponTrailControllers wtc;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (wtc == null)
        {
            wtc = animator.GetComponent<WeaponTrailControllers>();
            if (wtc == null)
                wtc = animator.gameObject.AddComponent<WeaponTrailControllers>();
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Both bounds are inclusive, and trails are reopened every frame inside the window but not
        // closed there. normalizedTime counts loops, so in a looping state 1.3 falls outside a 0.2
        // to 0.5 window.
        if (stateInfo.normalizedTime >= starttime && stateInfo.normalizedTime <= endTime)
        {
            wtc?.OpenAllTrails();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (exitClose)
            wtc?.CloseAllTrails();
    }
}
