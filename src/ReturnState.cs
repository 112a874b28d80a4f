/*
 * PlayMaker action that plays a SkillMgr group on entering the state. On each update it checks
 * layer 0 of the animator and switches to returnStateName once the state named GroupName reaches
 * normalized time period.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory(ActionCategory.Animator)]
public class ReturnState : FsmStateAction
{
    private SkillMgr Sm;
    public string GroupName;
    public string returnStateName;
    public float period;
    Animator ani;
    private float acc;
    public override void Awake()
    {
        base.Awake();
        Sm = Fsm.GameObject.GetComponent<SkillMgr>();
        ani = Fsm.GameObject.GetComponent<Animator>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        acc = 0;
        Sm.PlayGroup(GroupName);
    }

    public override void OnUpdate()
    {
         AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
         Debug.Log(info.IsName(GroupName) + "" + info.normalizedTime);
        // normalizedTime keeps counting across loops, so a period above 1 waits for later loops.
        if (info.IsName(GroupName) && info.normalizedTime >= period)
        {
            Fsm.SetState(returnStateName);
        }
    }
}
