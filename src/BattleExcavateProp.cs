/*
 * When the attached animator state begins, it digs at the animator's position. Each nearby
 * collider with a dig trigger spawns its prop, and each one with a trap treasure spawns its drop.
 */
using Lorsario.Scripts.Map;
using Lorsario.Scripts.SearchSystem.Prop;
using UnityEngine;

public class BattleExcavateProp : StateMachineBehaviour
{
  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    var position = animator.transform.position;
    // Searches a 1.5-unit radius on all layers but CantWatch. A collider carrying both components
    // triggers both.
    foreach (var hitCollider in Physics.OverlapSphere (position, 1.5f, ~(1 << LayerMask.NameToLayer ("CantWatch")))) {
      var excavateTrigger = hitCollider.GetComponent<ExcavateTrigger> ();
      if (excavateTrigger != null)
        excavateTrigger.CreateProp ();

      var trapTreasure = hitCollider.GetComponent<TrapTreasure>();
      if (trapTreasure != null)
        trapTreasure.CreateDrop();
    }
  }
}
