/*
 * Ends a trap-defend battle that runs in monster groups. Every enemy death goes through
 * CheckEnemeyDeadFinish, which counts kills in SimBattle. Once the count reaches maxNum, it wins
 * if the current group is the last one; otherwise it clears the field and brings in the next group
 * via NextTrap. Win and Fail follow the trap battle, except that Win stops the players and sets
 * isGod on them. Fail also stops enemies and disposes the battle timers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using System;
using UnityEngine.EventSystems;
using GarleDex.Utility;
using DG.Tweening;
using TMPro;
using I2.Loc;
using Sirenix.OdinInspector;

public class TrapDefendFinish : BattleFinish
{
    public override void CheckEnemeyDeadFinish(CharacterBattleCtrl deadEnemy)
    {
        // Kept so Win can place the loot at the last enemy killed.
        lastdeadEnemy = deadEnemy;
        SimBattle.Instance.killnum += 1;
        // The test is equality, not >=, so only the kill that makes the count exactly maxNum ends
        // the group. With maxNum 5, the fifth death triggers it and a sixth would not.
        if (SimBattle.Instance.killnum == SimBattle.Instance.maxNum)
        {
            if (SimBattle.Instance.currentGroup.Value == SimBattle.Instance.maxMonsterGroup)
            {
                winstate = true;
                // gameIsFinish is set before Win, so the battle is already marked finished while
                // the win sequence runs.
                SimBattle.Instance.gameIsFinish = true;
                Win();
            }
            else
            {
                NextTrap();
            }
        }
    }
    public void NextTrap()
    {
        Time.timeScale = 0.3f;
        Utility.Instance.WaitForSecond(0.6f, () =>
        {
            Time.timeScale = 1;
        });
        var enemyList = SimBattle.Instance.enemys;
        for (int i = 0; i < enemyList.Count; i++)
        {
            // Each enemy object is destroyed 3 seconds later, but the list is cleared at once, so
            // code reading enemys sees none.
            GameObject.Destroy(enemyList[i].gameObject, 3);
        }
        SimBattle.Instance.enemys.Clear();
        // Checked before SwapNextMonsterByGroup runs; the banner numbers the next group as
        // currentGroup + 1.
        if (!SimBattle.Instance.IsFinalGroup())
        {
            finish = FacadeMgr.uiMgr.ShowFinishOk("Next Round" + (SimBattle.Instance.currentGroup.Value + 1), new Color(1, 0.68f, 0, 1));
        }
        else
        {
            finish = FacadeMgr.uiMgr.ShowFinishOk("Final Round", new Color(1, 0.27f, 0.09f, 1));
        }
        // FoodSpwan is broadcast before the next monsters are swapped in.
        FacadeMgr.BoardMessage(Commands.FoodSpwan, this);
        SimBattle.Instance.SwapNextMonsterByGroup();
    }
    public TrapDefendFinish(BattleSceneType currentType) : base(currentType)
    {
    }
    public override void Win()
    {
        base.Win();
        var list = DropConfig.GetDropProp(SimBattle.Instance.monsterConfig);
        Time.timeScale = 0.3f;
        SimBattle.Instance.CreateDrops(list, lastdeadEnemy, true);
        Utility.Instance.WaitForSecond(0.6f, () =>
        {
            Time.timeScale = 1;
        });
        bool isMapLastNode = FacadeMgr.gameData != null ? FacadeMgr.gameData.isMapFinalBossBattle : false;
        finish = FacadeMgr.uiMgr.ShowFinishOk("Survived", new Color(1, 0.68f, 0, 1));
        foreach (var player in SimBattle.Instance.players)
        {
            player.DoStop();
            player.isGod = 1;
        }

        if (FacadeMgr.gameData != null)
        {
            var go = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas);
            AddIntoClickRemoveList(go);
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                {
                    SimBattle.Instance.WaitFinish(isMapLastNode);
                    ResetAllButton();
                }, null, Localization.Get(200096), Localization.Get(90058), Localization.Get(401252), Localization.Get(200297));
            });

        }
    }

    public override void Fail()
    {
        base.Fail();
        var t = Observable.Timer(TimeSpan.FromSeconds(2));
        t.Subscribe(x =>
        {
            Time.timeScale = 1;
        }).AddTo(SimBattle.Instance);
        finish = FacadeMgr.uiMgr.ShowFinishOk("Be Defeated", new Color(1, 0.27f, 0.09f, 1));
        foreach (var enemy in SimBattle.Instance.enemys)
        {
            enemy.DoStop();
        }
        foreach (var timer in SimBattle.Instance.timers)
        {
            // Null entries are skipped and every other timer is disposed.
            if (timer != null)
            {
                timer.Dispose();
            }
        }
        var giveUp = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(giveUp);
        giveUp.GetComponent<Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single);
                foreach (var player in SimBattle.Instance.players)
                {
                    player.SaveState();
                }
                FacadeMgr.gameData.BattleResult = 1;
            }, null, Localization.Get(90630), Localization.Get(90631), Localization.Get(401252), Localization.Get(200297));
        });

        giveUp.GetComponentInChildren<Text>().text = Localization.Get(90630);
        var restart = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(restart);
        restart.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The alert object gets a ButtonRegister marked as RestartAlert, and ActiveMessage is
            // called only after its type is set.
            ButtonRegister register = FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
                SimBattle.Instance.ResetAllBattleValue();
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName, LoadSceneMode.Single);
            }, null, Localization.Get(1000462), Localization.Get(1000461), Localization.Get(401252), Localization.Get(200297)).AddComponent<ButtonRegister>();
            register.buttonRegistertype = ButtonRegister.ButtonRegisterType.RestartAlert;
            register.ActiveMessage();
        });
    }
}
