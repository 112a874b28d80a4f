/*
 * A pickup that gives the player an item on contact, once per map slot. On enable it hides itself
 * if its slot index is already recorded as dug in the current scene. When the player enters the
 * trigger, it records the slot, adds num of propId to the inventory, then shrinks over one second
 * and destroys itself.
 */
#region Using
using DG.Tweening;
using static GameTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
#endregion

public class ExcavateEnterTrigger : MonoBehaviour
{
  public int num = 1;
  public string propId;
  public bool canExcavate = true;

  public int ExcavateTime = 1;

  public int index;

  // Use this for initialization
  private void Start ()
  {
    FacadeMgr.BoardMessage (Commands.OnTreasureExcavateCollection, this, gameObject);
  }

  private void OnEnable ()
  {
    ExcavateRecord.CheckRecord (gameObject, index);
  }

  #region Override Methods

  private void OnTriggerEnter (Collider other)
  {
    if (other.gameObject.layer != LayerMask.NameToLayer ("Player"))
      return;
    if (!canExcavate)
      return;
    if (!ExcavateRecord.CanExcavate (index))
      return;
    // The predecrement stores ExcavateTime minus one, so the default of 1 records 0.
    ExcavateRecord.Record (index, --ExcavateTime);
    FacadeMgr.gameData.AddEquipByConfig (propId, num, false, true, false);
    transform.DOScale (0, 1).OnComplete (() => {
      Destroy (gameObject);
    });
  }

  #endregion
}
