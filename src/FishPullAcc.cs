/*
 * A tension minigame for landing a catch. On entry it takes the fish controller's first drop as
 * the search system's current drop and sets a goal by quality: common catches pass straight away,
 * better grades get a rolled target, and tension starts at 25 to 40 percent of it. Each frame, a
 * click or the skill key at index 2 adds a random pull and decay drains tension. Reaching the
 * target sets FishingState 5, and sinking to 0.5 or below sets 6. The energy view opens on entry,
 * refreshes each frame and closes on exit.
 */
using System.Linq;
using static GameTypes;
using Lorsario.Scripts.OtherSystem;
using UnityEngine;

public class FishPullAcc : StateMachineBehaviour
{
  private static readonly int FishingState = Animator.StringToHash ("FishingState");
  public Vector2 tensionRange;
  public Vector2 decayRange;

  public Vector2 targetValueRange;
  public float targetValue;

  public float maxTension = 20;
  public float tension;
  public float acctesion;
  public float decayRate = 10;

  public AudioClip PullAudioClip;

  public bool pass;
  public bool dirPass;

  //代表上一个音效
  private AudioSource lastclip;

  /// <summary>
  /// Remembers the inspector value of decayRate on first entry, so each visit starts from it, since
  /// updates only ever raise decayRate.
  /// </summary>
  private float? initialDecayRate;

  public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateEnter (animator, stateInfo, layerIndex);
    tension = 0;
    if (initialDecayRate == null)
      initialDecayRate = decayRate;
    decayRate = initialDecayRate.Value;
    var ctrl = MonoSingleton<NormalSearchSystem>.Instance.GetCtrl<FishMgrCtrl> ();
    ctrl.CreateDropConfig ();
    MonoSingleton<NormalSearchSystem>.Instance.currentDrop = ctrl.currentDrops.First ();
    dirPass = false;
    if (MonoSingleton<NormalSearchSystem>.Instance.currentDrop.config.quality == QualityType.普通) {
      dirPass = true;
    } else if (MonoSingleton<NormalSearchSystem>.Instance.currentDrop.config.quality == QualityType.优秀) {
      targetValue = Utility.RollRound (targetValueRange.x, targetValueRange.x + 100);
    } else if (MonoSingleton<NormalSearchSystem>.Instance.currentDrop.config.quality >= QualityType.稀有) {
      // For example, with targetValueRange.x of 100 the target is rolled from 200 to 300. A common
      // catch keeps the previous targetValue, but dirPass ends the state on the first update.
      targetValue = Utility.RollRound (targetValueRange.x + 100, targetValueRange.x + 200);
    }    
    tension = targetValue * Utility.RollRound (.25f, .4f);
    ProcessingView<FishBiteEnergy>.Instance.Open ();
    pass = false;
  }

  public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (dirPass) {
      animator.SetInteger (FishingState, 5);
      pass = true;
      return;
    }
    if (pass)
      return;
    if (InputManager.GetMouseButtonDown (0) || InputManager.GetKeyDown (FacadeMgr.inputMgr.skills [2])) {
      // Scales the pull for frames longer than 0.02 s: at 0.04 s per frame, a roll of 5 becomes
      // 10, which is then capped at maxTension.
      acctesion = Utility.RollRound (tensionRange.x, tensionRange.y) * Mathf.Max(1, Time.deltaTime / 0.02f);
      if (acctesion >= maxTension)
        acctesion = maxTension;
      tension += acctesion;
      // Destroys the previous pull sound's object so that sounds do not stack.
      if (lastclip != null)
        Destroy (lastclip.gameObject);
      lastclip = SoundManager.PlayEffect (PullAudioClip);
    }
    // Mathf.Lerp clamps the ratio to the range 0 to 1, so tempDecay runs from decayRange.x at zero
    // tension to decayRange.y at the target. Keeping the maximum means the drain never eases
    // within a visit, even after tension falls.
    var tempDecay = Mathf.Lerp (decayRange.x, decayRange.y, tension / targetValue);
    decayRate = Mathf.Max (tempDecay, decayRate);
    tension = Mathf.MoveTowards (tension, 0, decayRate * Time.deltaTime);

    if (tension >= targetValue) {
      animator.SetInteger (FishingState, 5);
      pass = true;
    } else if (tension <= .5f) {
      animator.SetInteger (FishingState, 6);
    }
    ProcessingView<FishBiteEnergy>.Instance.RefreshView (tension, targetValue);
  }

  public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    base.OnStateExit (animator, stateInfo, layerIndex);
    ProcessingView<FishBiteEnergy>.Instance.Close ();
  }
}
