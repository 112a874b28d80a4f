/*
 * Calls ChangeEnergy(600) on godBattleData every time this component is enabled.
 */
using UnityEngine;

public class AddGod : MonoBehaviour
{
    void OnEnable()
    {
        FacadeMgr.gameData.godBattleData.ChangeEnergy(600);
    }
}
