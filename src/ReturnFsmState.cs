/*
 * Hands control back when an animator state nears its end: past the normalizedTime threshold it
 * either reactivates defence or clears SkillId, and leaving the state clears the skill flags on
 * CharacterBattleCtrl.
 */
using UnityEngine;

public class ReturnFsmState : StateMachineBehaviour
{
    /// <summary>
    /// Fraction of normalizedTime; the default 1 means the end of the first play-through, while 0.8
    /// would act at 80%.
    /// </summary>
    public float percent = 1;
    bool cache;
    CharacterBattleCtrl cbc;
    public override void OnStateEnter(Animator animator,
        AnimatorStateInfo stateInfo, int layerIndex)
    {
        cache = false;
        cbc = animator.gameObject.GetComponent<CharacterBattleCtrl>();
    }
    public override void OnStateUpdate(Animator animator,
            AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= percent && !cache)
        {
            cache = true;
            // 接管时 特殊处理
            if (cbc.isContrlling)
            {
                cbc.ActiveDefend();
            }
            else
            {
                animator.SetInteger("SkillId", 0);
            }
        }
    }
    public override void OnStateExit(Animator animator,
        AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        cbc.PlayerSkilling = false;
        // Only states tagged N clear normalAttacking; other states leave it as it was set.
        if(stateInfo.IsTag("N")){
            cbc.normalAttacking = false;
        }
    }
}
