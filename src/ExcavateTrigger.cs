/*
 * A dig spot reached by BattleExcavateProp's area search. CreateProp spawns loot ExcavateTime
 * times using the player's transform, then records the slot. If the game data then marks the slot
 * dug, the spot shrinks away and sets the PlayMaker state. On enable, an already-dug slot hides
 * itself.
 */
#region Using
using DG.Tweening;
using Lorsario.Scripts.SearchSystem.Prop;
using UnityEngine;
#endregion

public class ExcavateTrigger : MonoBehaviour
{
  public bool canExcavate = true;
  public int ExcavateTime = 1;

  public string dropId;
  public string subDropId;

  public int index;

  public PlayMakerFSM fsm;
  public string triggerEvent;

  // Use this for initialization
  private void Start ()
  {
    FacadeMgr.BoardMessage (Commands.OnTreasureExcavateCollection, this, gameObject);
  }

  private void OnEnable ()
  {
    ExcavateRecord.CheckRecord (gameObject, index);
  }

  public void CreateProp ()
  {
    if (!canExcavate)
      return;
    if (!ExcavateRecord.CanExcavate (index))
      return;

    // Here ExcavateTime is a drop count: a value of 3 calls CreateDrops three times.
    for (var i = 0; i < ExcavateTime; i++)
      MonoSingleton<PropDropCtrl>.Instance.CreateDrops (dropId, subDropId, GameObject.FindWithTag ("Player").transform);

    if (ExcavateRecord.Record (index, 0)) {
      transform.DOScale (0, 1).OnComplete (() => {
        Destroy (gameObject);
      });

      if (fsm != null)
        fsm.SetState (triggerEvent);
    }
  }
}
