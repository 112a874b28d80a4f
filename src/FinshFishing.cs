/*
 * Ends a fishing animation state. Once the state is 90% through, it resets FishingState to 0. If
 * addAward is set, it also spawns the current catch as a fish drop at the animator, increments the
 * fishing counter and unlocks fishing achievements. A per-entry flag limits the award to one per
 * visit to the state.
 */
using System.Collections.Generic;
using Lorsario.Scripts.SearchSystem.Prop;
using UnityEngine;

public class FinshFishing : StateMachineBehaviour
{
  private static readonly int FishingState = Animator.StringToHash ("FishingState");
  public bool addAward;
  /// <summary>
  /// Cleared on every state entry. It stops the award from repeating on later update frames past
  /// the 0.9 mark.
  /// </summary>
  private bool createEd;

  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    createEd = false;
  }

  public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateUpdate (animator, stateInfo, layerIndex);
    if (stateInfo.normalizedTime >= .9f) {
      animator.SetInteger (FishingState, 0);
      if (addAward && !createEd) {
        var ctrl = MonoSingleton<NormalSearchSystem>.Instance.GetCtrl<FishMgrCtrl> ();
        var dropPropConfigs = new List<DropConfig.DropPropConfig> ();
        // With no current drop, the list passed to CreateFishDrop is empty.
        if (MonoSingleton<NormalSearchSystem>.Instance.currentDrop != null)
          dropPropConfigs.Add (MonoSingleton<NormalSearchSystem>.Instance.currentDrop);
        MonoSingleton<PropDropCtrl>.Instance.CreateFishDrop (dropPropConfigs, animator.transform);
        FacadeMgr.gameData.FishingTime++;
        // These are threshold checks, unlike the dig counter's exact matches. At 120 catches,
        // achievements 1 to 3 are requested again on every catch.
        if (FacadeMgr.gameData.FishingTime >= 1)
          FacadeMgr.UnLockAchievements ("FISH_ACH_1");
        if (FacadeMgr.gameData.FishingTime >= 50)
          FacadeMgr.UnLockAchievements ("FISH_ACH_2");
        if (FacadeMgr.gameData.FishingTime >= 100)
          FacadeMgr.UnLockAchievements ("FISH_ACH_3");
        if (FacadeMgr.gameData.FishingTime >= 500)
          FacadeMgr.UnLockAchievements ("FISH_ACH_4");
        createEd = true;
      }
    }
  }
}
