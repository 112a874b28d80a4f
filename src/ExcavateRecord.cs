/*
 * Static helpers that key dig records in the shared game data by the active scene name plus a slot
 * index. Record also counts total digs and unlocks a dig achievement on the 1st, 50th and 100th.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExcavateRecord
{
  public static void CheckRecord (GameObject gameObject, int index)
  {
    var mapName = SceneManager.GetActiveScene ().name;
    if (FacadeMgr.gameData.IsExcavated (mapName, index))
      gameObject.SetActive (false);
  }

  public static bool Record (int index, int ExcateTime)
  {
    var mapName = SceneManager.GetActiveScene ().name;
    FacadeMgr.gameData.ChangeExcavatedRecord (mapName, index, ExcateTime);
    FacadeMgr.gameData.ExcavateTime++;
    // These are exact matches, so each achievement fires only when the counter lands on that
    // value.
    switch (FacadeMgr.gameData.ExcavateTime) {
    case 1:
      FacadeMgr.UnLockAchievements ("DIG_ACH_1");
      break;
    case 50:
      FacadeMgr.UnLockAchievements ("DIG_ACH_2");
      break;
    case 100:
      FacadeMgr.UnLockAchievements ("DIG_ACH_3");
      break;
    }  
    // Returns whether the slot now counts as dug, which depends on the value just passed to
    // ChangeExcavatedRecord.
    return FacadeMgr.gameData.IsExcavated (mapName, index);
  }

  public static bool CanExcavate (int index)
  {
    var mapName = SceneManager.GetActiveScene ().name;
    return !FacadeMgr.gameData.IsExcavated (mapName, index);
  }
}
