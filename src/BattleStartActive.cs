/*
 * Hides its GameObject in Awake and shows it again when the OnStartBattle message arrives,
 * removing that listener when destroyed.
 */
using UnityEngine;

public class BattleStartActive : MonoBehaviour
{
    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnBattleStart);
        gameObject.SetActive(false);
    }

    private  void OnBattleStart(params object[] parms)
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
    }
}
