/*
 * Calls DoAllPropSkills on the animator's CharacterBattleCtrl once per state entry, on the first
 * update where normalizedTime reaches duration.
 */
using UnityEngine;

public class DoPropSkills : StateMachineBehaviour {

    //角色战斗控制
    CharacterBattleCtrl cbc;

    public float duration;

    bool isDo;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //在快进到这个状态的时候状态机还没有赋值
        if (cbc == null)
        {
          cbc = animator.GetComponent<CharacterBattleCtrl>();
        }
        // The flag is reset on every entry, so a looping state whose normalizedTime passes 1 still
        // fires once per entry; duration 0.5 fires halfway through the first loop.
        isDo = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (duration <= stateInfo.normalizedTime && !isDo)
        {
            //当时间值大于间隔，执行所有道具技能
            cbc.DoAllPropSkills();
            isDo = true;
        }
    }
}
