/*
 * Records the god-eye charging value from gameData at Init. When RestartCurrentBattle is
 * broadcast, it writes that value back, so a restarted battle begins with the charging it had on
 * entry.
 */
using UnityEngine;

/// <summary>
/// 战斗充能
/// </summary>
public class GodChargingController : BattleController
{
    public int godEyeCharging;
    public override void Init()
    {
        base.Init();
        if (FacadeMgr.gameData != null)
        {
            godEyeCharging = FacadeMgr.gameData.godBattleData.currentCharging.Value;
        }
        FacadeMgr.AddMessage(Commands.RestartCurrentBattle, this, OnRestart);
    }


    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.RestartCurrentBattle, this);
    }

    void OnRestart(object[] parms)
    {
        // The value saved at Init is written back, undoing any charging gained during the failed
        // attempt.
        FacadeMgr.gameData.godBattleData.currentCharging.Value = godEyeCharging;
    }
}
