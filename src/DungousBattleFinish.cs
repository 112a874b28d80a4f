/*
 * Ends trial battles, which have a single encounter and no wave logic; those battles are decided
 * without any method here. Win follows the same flow as the defence battle. It slows time while
 * drops spawn at lastdeadEnemy, shows the "Enemy Felled" banner, and freezes and protects the
 * players. When gameData exists it also adds leave and optional replay buttons, each behind a
 * two-button confirmation. Fail restores time after 2 seconds and shows the defeat banner. It
 * offers a return to InGame, which saves player state and sets BattleResult to 1, or a restart,
 * which broadcasts RestartCurrentBattle and resets battle values before reloading. Unlike the
 * defence version, Fail here neither stops enemies nor disposes SimBattle timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

/// <summary>
/// 试炼类型战斗
/// </summary>
public class DungousBattleFinish : BattleFinish
{
    public DungousBattleFinish(BattleSceneType currentType) : base(currentType)
    {

    }
    
    public override void Win()
    {
        base.Win();

        // The drop position is whatever lastdeadEnemy holds when Win runs. The time scale goes to
        // 0.3 and is set back to 1 after 0.6 seconds by WaitForSecond.
        List<DropConfig.DropPropConfig> dropProps = DropConfig.GetDropProp(MonoSingleton<SimBattle>.Instance.monsterConfig);

        Time.timeScale = 0.3f;
#pragma warning disable CS0618
        MonoSingleton<SimBattle>.Instance.CreateDrops(dropProps, lastdeadEnemy, true);
#pragma warning restore CS0618
        Utility.Instance.WaitForSecond(0.6f, () => { Time.timeScale = 1f; });

        // The flag is captured before any click, so the leave callback uses the value from the
        // moment of victory. A null gameData gives false.
        bool isMapLastNode = FacadeMgr.gameData != null && FacadeMgr.gameData.isMapFinalBossBattle;
        finish = FacadeMgr.uiMgr.ShowFinishOk("Enemy Felled", new Color(255f / 255f, 173f / 255f, 0f / 255f));

        // Players are stopped and given isGod = 1, keeping them untouched while the result UI
        // waits for input.
        foreach (var item in MonoSingleton<SimBattle>.Instance.players)
        {
            item.DoStop();
            item.isGod = 1;
        }

        //选择胜利后离开战斗
        if (FacadeMgr.gameData != null)
        {
            GameObject leftEvent = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas, false);

            AddIntoClickRemoveList(leftEvent.gameObject);
            leftEvent.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                    // The confirm callback hands the captured final-boss flag to WaitFinish and
                    // then resets the registered buttons.
                    MonoSingleton<SimBattle>.Instance.WaitFinish(isMapLastNode);
                    ResetAllButton();
                }, null, Localization.Get(200096), Localization.Get(90058), Localization.Get(401252), Localization.Get(200297));
            });

            //再来一次
            if (FacadeMgr.gameData.canreplay)
            {
                GameObject restartEvent = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas, false);

                AddIntoClickRemoveList(restartEvent.gameObject);
                restartEvent.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // Replaying first collects the spawned drops. It then resets the buttons and
                    // reloads the current scene after a 2-second wait.
                    FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                        // 保存掉落
                        MonoSingleton<SimBattle>.Instance.CollectionDrops();
                        ResetAllButton();
                        Utility.Instance.WaitForSecond(2f, () =>
                        {
                            // 重开本场战斗...
                            FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName, LoadSceneMode.Single, 1f);
                        });
                    }, null, Localization.Get(90059), Localization.Get(90060), Localization.Get(401252), Localization.Get(200297));
                });
            }
        }
    }

    public override void Fail()
    {
        base.Fail();

        // Time is set back to 1 after 2 seconds. The subscription is bound to the SimBattle
        // component's lifetime through AddTo.
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
        {
            Time.timeScale = 1;
        }).AddTo(MonoSingleton<SimBattle>.Instance);

        finish = FacadeMgr.uiMgr.ShowFinishOk("Be Defeated", new Color(255f / 255f, 68f / 255f, 23f / 255f));


        //返回地图
        GameObject leftEvent = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas, false);

        AddIntoClickRemoveList(leftEvent.gameObject);
        leftEvent.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // Returning to InGame saves each player's state and records BattleResult = 1 in the
            // same confirm callback.
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single, 1f);
                foreach (var item in MonoSingleton<SimBattle>.Instance.players)
                {
                    item.SaveState();
                }
                FacadeMgr.gameData.BattleResult = 1;
            }, null, Localization.Get(90630), Localization.Get(90631), Localization.Get(401252), Localization.Get(200297));
        });
        // The leave button's text is set to the same localized string used as the alert title.
        leftEvent.GetComponentInChildren<Text>().text = Localization.Get(90630);

        //重玩
        GameObject restartEvent = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas, false);

        AddIntoClickRemoveList(restartEvent.gameObject);
        restartEvent.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                // The broadcast runs before ResetAllBattleValue, so listeners such as
                // GodChargingController can restore their saved values before the reset and
                // reload.
                FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
                MonoSingleton<SimBattle>.Instance.ResetAllBattleValue();
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName, LoadSceneMode.Single, 1f);
            }, null, Localization.Get(90059), Localization.Get(90060), Localization.Get(401252), Localization.Get(200297));
        });
    }
}
