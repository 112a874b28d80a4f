/*
 * After the battle starts, adds GodTimeEnergyRecovery, truncated to int, to god energy once a
 * second.
 */
using UnityEngine;
using UniRx;
public class GodEnemyRecovery : BattleController
{

    protected override void OnStartBattleWithSimBattle(SimBattle simBattle)
    {
        base.OnStartBattleWithSimBattle(simBattle);

        // AddTo ties the subscription to simBattle, so it is disposed when that object is
        // destroyed. Ticks that arrive after the game finishes change nothing.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(x =>
        {
            if (!simBattle.gameIsFinish)
            {
                FacadeMgr.gameData.godBattleData.ChangeEnergy((int)FacadeMgr.gameData.godBattleData.GodTimeEnergyRecovery);
            }

        })
        .AddTo(simBattle);
    }
}
