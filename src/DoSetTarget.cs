/*
 * While its animator state runs, retargets the character to the nearest enemy whenever its current
 * target is on the character's own layer.
 */
using System;
using UnityEngine;

public class DoSetTarget : StateMachineBehaviour
{
    CharacterBattleCtrl cbc;
    public string skillGroupName;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The CharacterBattleCtrl is looked up once and then cached.
        if (cbc == null)
        {
            cbc = animator.GetComponent<CharacterBattleCtrl>();
        }
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Exceptions are ignored, so a failed lookup skips retargeting for that frame.
        try
        {
            if (cbc.target != null && (cbc.target.layer == cbc.gameObject.layer))
            {
                cbc.SetTarget(TragetFinder.SeekTarget(FindMode.NearEnemy, cbc.gameObject, SkillGroupConfig.GetConfig(skillGroupName)));
            }
        }
        catch (Exception)
        {
        }
    }
}
