/*
 * Drives navigation only while the state's normalized time lies between `start` and `end`, and
 * stops the character outside that window and on exit. Under player control it walks to the last
 * pressed point. Otherwise it chases the current target's position.
 */
using UnityEngine;

public class NavMove : StateMachineBehaviour {
    CharacterBattleCtrl cbc;
    public float start;
    public float end;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // The controller is cached on entry, and the update and exit callbacks rely on it.
        cbc = animator.GetComponent<CharacterBattleCtrl>();

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Example: with start 0.2 and end 0.8, movement stops at normalized time 0.1 or 0.9 and
        // runs at 0.5.
        if (stateInfo.normalizedTime > end || stateInfo.normalizedTime < start) {
            cbc.DoStop();
        }
        else {
            if (cbc.isCtrl.Value) {
                cbc.DoNav(cbc.lastPressPoint);
            }
            else {
                if (cbc.target != null) {
                    cbc.DoNav(cbc.targetPos);
                }


                // Keeping the press point at the current position means a later switch to player
                // control starts from here, not from an old click.
                cbc.lastPressPoint = cbc.transform.position;
            }
        }

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        cbc.DoStop();
    }
}
