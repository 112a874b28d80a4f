/*
 * Keeps its object active at start only if its condition string passes
 * ConditionMgr.CheckCondition.
 */
using static GameTypes;
using UnityEngine;

public class ActiveLuaCommond : MonoBehaviour
{
  public string luaCommand;

  // Use this for initialization
  private void Start ()
  {
    gameObject.SetActive (ConditionMgr.CheckCondition (luaCommand));
  }
}
