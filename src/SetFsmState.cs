/*
 * On entering an animator state, switches the object's PlayMaker FSM to FSMStateName when the FSM
 * exists. While the state plays, pressing Stop on a controlled character sets StopDoDefend, stops
 * the character and broadcasts StopCommand.
 */
using SUIFW;
using UnityEngine;

public class SetFsmState : StateMachineBehaviour
{
    CharacterBattleCtrl cbc;
    private static readonly int SkillId = Animator.StringToHash("SkillId");

    public string FSMStateName;
    PlayMakerFSM fsm;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        cbc = animator.gameObject.GetComponent<CharacterBattleCtrl>();
        fsm = animator.GetComponent<PlayMakerFSM>();
        if (fsm != null)
        {
            fsm.SetState(FSMStateName);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        if (cbc != null)
        {
            if (cbc.isCtrl.Value)
            {
                if (InputManager.GetKeyDown(FacadeMgr.inputMgr.Stop))
                {
                    cbc.behaviourType = PlayerBehaviourType.StopDoDefend;
                    cbc.DoStop();
                    FacadeMgr.BoardMessage(Commands.StopCommand,this);
                }
            }

            // Clearing PlayerSkilling each frame lets CharacterAttack accept clicks again, since
            // it ignores input while the flag is set.
            if (cbc.PlayerSkilling)
            {
                cbc.PlayerSkilling = false;
            }

        }


    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
