using UnityEngine;

public class TraceTargetPos : StateMachineBehaviour
{
    CharacterBattleCtrl cbc;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state

    public float startPercent = 0f;
    public float endPercent = 0.6f;
    public bool OnlyCtrl = true;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        cbc = animator.GetComponent<CharacterBattleCtrl>();
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        if (stateInfo.normalizedTime >= startPercent && stateInfo.normalizedTime <= endPercent)
        {
            if (OnlyCtrl)
            {
                if (cbc.isPlayer.Value && cbc.isCtrl.Value)
                {
                    cbc.PreLookTarget();
                }
            }
            else
            {
                cbc.PreLookTarget();
            }
        }
    }
}
