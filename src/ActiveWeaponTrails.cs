/*
 * Animator state behaviour that, on state entry, opens or closes all weapon trails on the
 * animator's object depending on active. That object needs a WeaponTrailControllers component.
 */
using UnityEngine;



public class ActiveWeaponTrails : StateMachineBehaviour
{
    public bool active;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!active)
            animator.GetComponent<WeaponTrailControllers>().CloseAllTrails();
        else
            animator.GetComponent<WeaponTrailControllers>().OpenAllTrails();
    }
}
