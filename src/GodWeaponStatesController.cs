/*
 * Holds one BattleSkillTimer for each god weapon, built from each weapon's skill name and level on
 * first access to GodBattleTimer. In EditorMode, an extra EquipData carrying SimBattle.propId is
 * appended when that id is not empty. From battle start, a per-frame subscription passes Time.time
 * to every timer, and it is disposed along with the SimBattle object.
 */
using Hotfix_LT.UI;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 神兵技能的计时器
/// </summary>
public class GodWeaponStatesController : BattleController
{
    private Dictionary<EquipData, BattleSkillTimer> godBattleTimer;

    public Dictionary<EquipData, BattleSkillTimer> GodBattleTimer
    {
        get
        {
            if (godBattleTimer == null)
            {
                godBattleTimer = new Dictionary<EquipData, BattleSkillTimer>();
                // In EditorMode, a non-empty propId adds a test weapon built only from that id. It
                // gets a timer like the real weapons.
                if (MonoSingleton<SimBattle>.Instance.EditorMode)
                {
                    List<EquipData> list = FacadeMgr.gameData.GetGodWeapons();
                    if (!string.IsNullOrEmpty(MonoSingleton<SimBattle>.Instance.propId))
                    {
                        EquipData ed = new EquipData();
                        ed.propId = MonoSingleton<SimBattle>.Instance.propId;
                        // The extra entry is added to the list returned by GetGodWeapons.
                        list.Add(ed);
                    }

                    foreach (var ed in list)
                    {
                        // The keys are EquipData instances, and Dictionary.Add throws if the same
                        // key appears twice in the list.
                        godBattleTimer.Add(ed, new BattleSkillTimer(ed.GetProp().skillname, ed.Lv));
                    }
                }
                else
                {
                    foreach (var ed in FacadeMgr.gameData.GetGodWeapons())
                    {
                        godBattleTimer.Add(ed, new BattleSkillTimer(ed.GetProp().skillname, ed.Lv));
                    }
                }
            }
            return godBattleTimer;
        }
    }


    protected override void OnStartBattleWithSimBattle(SimBattle simBattle)
    {
        base.OnStartBattleWithSimBattle(simBattle);

        // Every Update frame, each timer receives Time.time. Time.time follows the time scale, so
        // skill timers slow down with it during slow motion. AddTo(simBattle) ends the
        // subscription when SimBattle is destroyed.
        Observable.IntervalFrame(1, FrameCountType.Update).Subscribe(x =>
        {
            foreach (var item in GodBattleTimer)
            {
                item.Value.SetTime(Time.time);
            }
        }).AddTo(simBattle);
    }
}
