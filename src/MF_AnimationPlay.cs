/*
 * PlayMaker action that plays a SkillMgr group on entering the state. After StopTime seconds of
 * updates, it stops the group, mutes all, and either jumps to returnStateName or finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class MF_AnimationPlay : FsmStateAction
{
    private SkillMgr Sm;
    public string GroupName;
    public float StopTime;
    public string returnStateName;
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
        // The timer restarts from zero on each entry, so StopTime is measured from the moment the
        // state was entered.
        acc += UnityEngine.Time.deltaTime;
        if (acc >= StopTime)
        {
            Sm.StopGroup();
            Sm.MuteAll();
            if (!string.IsNullOrEmpty(returnStateName))
                Fsm.SetState(returnStateName);
            else
                Finish();
        }
    }
}
