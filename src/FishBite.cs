/*
 * After the state is entered, it waits a random time rolled from range. Then it sets the integer
 * parameter intName to intvalue on every update until the state is left.
 */
using Lorsario.Scripts.OtherSystem;
using UnityEngine;
using UnityEngine.Serialization;
using XLua;

public class FishBite : StateMachineBehaviour
{
  public Vector2 range;

  public string intName;
  public int intvalue;
  private float acc;
  private float waitTime;

  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    acc = 0;
    waitTime = Utility.RollRound (range.x, range.y);
  }

  public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (acc >= waitTime) {
      animator.SetInteger (intName, intvalue);
    }
    acc += Time.deltaTime;
  }
}
