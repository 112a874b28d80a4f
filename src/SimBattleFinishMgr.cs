/*
 * Picks the BattleFinish subclass that handles the end of a battle for a given BattleSceneType,
 * and passes that type on to its constructor. Some types share a class: MemoryDefend gets
 * DefendBattleFinish and Training gets MemoryBattleFinish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using System;
using UnityEngine.EventSystems;
using GarleDex.Utility;
using DG.Tweening;
using TMPro;
using Sirenix.OdinInspector;

public class SimBattleFinishMgr
{
    public static BattleFinish GetBattleFinish(BattleSceneType battleSceneType)
    {
        switch (battleSceneType)
        {
            case BattleSceneType.Battle:
                return new NormalBattleFinish(battleSceneType);
            case BattleSceneType.Defend:
                return new DefendBattleFinish(battleSceneType);
            case BattleSceneType.Guide:
                return new GuideBattleFinish(battleSceneType);
            case BattleSceneType.Trap:
                return new TrapBattleFinish(battleSceneType);
            case BattleSceneType.RoundBattle:
                return new RoundBattleBattleFinish(battleSceneType);
            case BattleSceneType.Dungous:
                return new DungousBattleFinish(battleSceneType);
            case BattleSceneType.Memory:
                return new MemoryBattleFinish(battleSceneType);
            case BattleSceneType.TrapDefend:
                return new TrapDefendFinish(battleSceneType);
            case BattleSceneType.MemoryDefend:
                return new DefendBattleFinish(battleSceneType);
            case BattleSceneType.Training:
                return new MemoryBattleFinish(battleSceneType);
            default:
                break;


        }
        // Any scene type without a case ends up here, so callers get null and must check it before
        // calling Win or Fail.
        return null;
    }
}
