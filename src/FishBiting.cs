/*
 * A reaction window for a bite. For a rolled time after entering, a left click or the skill key at
 * index 2 sets FishingState to 3. Once the window passes without input, the parameter becomes 4.
 */
using Lorsario.Scripts.OtherSystem;
using UnityEngine;

public class FishBiting : StateMachineBehaviour
{
  private static readonly int FishingState = Animator.StringToHash ("FishingState");

  public Vector2 timeSplitRange;

  private float acc;
  private float splitTime;

  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    acc = 0;
    splitTime = Utility.RollRound (timeSplitRange.x, timeSplitRange.y);
  }

  public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    var timeDown = 0;
    var timeUp = splitTime;
    // acc starts at 0, so the lower bound always holds. When acc equals splitTime exactly, the
    // input branch wins.
    if (acc >= timeDown && acc <= timeUp) {
      if (InputManager.GetMouseButtonDown (0) || InputManager.GetKeyDown (FacadeMgr.inputMgr.skills [2])) {
        animator.SetInteger (FishingState, 3);
      } 
    } else if (acc >= timeUp) {
      animator.SetInteger (FishingState, 4);
    }
    acc += Time.deltaTime;
  }
}
