/*
 * Unfreezes vertical motion of the character's rigidbody on state entry and, only when exitReverse
 * is set, locks it again on exit.
 */
using UnityEngine;


//进入时解除Y轴冻结，退出时可重新冻结Y轴，不滑下斜坡
public class ReleaseFrzeenY : StateMachineBehaviour
{
    public bool exitReverse = false;
    private CharacterBattleCtrl cbc;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The component found on entry is cached for OnStateExit; if it or its rig is missing,
        // both callbacks do nothing.
        cbc = animator.GetComponent<CharacterBattleCtrl>();
        if (cbc != null && cbc.rig != null)
        {
            cbc.rig.constraints = RigidbodyConstraints.FreezeRotation;
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        if (exitReverse && cbc != null && cbc.rig != null)
        {
            cbc.rig.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        }
    }
}
