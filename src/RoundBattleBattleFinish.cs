/*
 * Runs a battle made of monster waves. Each enemy death checks whether all enemies are dead; if
 * so, the wave counter currentGroup goes up. Past maxMonsterGroup the battle is won; otherwise
 * NextTrap clears the old wave and spawns the next one at random RoundPos points. Win and Fail
 * then show the usual banner and the leave and restart buttons, with the win drops spawned once
 * the slow motion ends. SimBattle's enemys list is shared state and must hold only the current
 * wave for the all-dead check to hold.
 */
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoundBattleBattleFinish:BattleFinish
{
    /// <summary>
    /// Spawn points tagged RoundPos, looked up again for each wave.
    /// </summary>
    private GameObject[] roundPos;
    public RoundBattleBattleFinish(BattleSceneType currentType) : base(currentType)
    {
    }

    public override void CheckEnemeyDeadFinish(CharacterBattleCtrl deadEnemy)
    {
        // Stored even when the wave isn't over, so Win places its drops at the final kill.
        lastdeadEnemy = deadEnemy;
        var result = true;
        // Any living enemy blocks the step; an empty list counts as all dead.
        foreach (CharacterBattleCtrl enemy in MonoSingleton<SimBattle>.Instance.enemys)
        {
            if (enemy.isDead == false)
            {
                result = false;
            }
        }

        if (result == false)
        {
            return;
        }
        
        MonoSingleton<SimBattle>.Instance.currentGroup.Value++;
        // The counter is raised first, then compared. With maxMonsterGroup 3, clearing the wave at
        // 3 gives 4 and wins; clearing it at 2 gives 3 and loads the last wave.
        if (MonoSingleton<SimBattle>.Instance.currentGroup.Value > MonoSingleton<SimBattle>.Instance.maxMonsterGroup)
        {
            winstate = result;
            // gameIsFinish is set before Win runs.
            MonoSingleton<SimBattle>.Instance.gameIsFinish = true;
            Win();
        }
        else
        {
            NextTrap();
        }
    }

    /// <summary>
    /// Clears the defeated wave and queues the next: brief slow motion, corpses destroyed after 3
    /// s, a round banner and an OnRoundBattleStart broadcast, then spawning through
    /// FrequenceFrameDoStatic.
    /// </summary>
    public void NextTrap()
    {
        //下一波之前，干掉怪物，下次开始则注销上一次即可；
        Time.timeScale = 0.3f;
        Utility.Instance.WaitForSecond(0.6f, () =>
        {
            Time.timeScale = 1;
        });
        var monsters = MonoSingleton<SimBattle>.Instance.enemys;
        for (int i = 0; i < monsters.Count; i++)
        {
            GameObject.Destroy(monsters[i].gameObject,3);
        }
        // Cleared at once, before the delayed Destroy calls, so the next all-dead check sees only
        // the new wave.
        MonoSingleton<SimBattle>.Instance.enemys.Clear();
        // When the counter equals maxMonsterGroup the coming wave is the last, so the banner says
        // Final Round in the defeat colour.
        if (MonoSingleton<SimBattle>.Instance.currentGroup.Value<MonoSingleton<SimBattle>.Instance.maxMonsterGroup)
        {
            finish = FacadeMgr.uiMgr.ShowFinishOk("Next Round"+MonoSingleton<SimBattle>.Instance.currentGroup, new Color(1, 0.68f, 0));
        }
        else
        {
            finish = FacadeMgr.uiMgr.ShowFinishOk("Final Round" + MonoSingleton<SimBattle>.Instance.currentGroup, new Color(1, 0.27f, 0.09f));
        }
        roundPos = GameObject.FindGameObjectsWithTag("RoundPos");
        FacadeMgr.BoardMessage(Commands.OnRoundBattleStart, this);
        Utility.FrequenceFrameDoStatic(4, 1, (time) =>
        {
            // New enemies go into enemys; each is started, placed at a random RoundPos and made
            // fully active.
            MonoSingleton<SimBattle>.Instance.CreateNextEnemyObjs();

            foreach (CharacterBattleCtrl newMonster in MonoSingleton<SimBattle>.Instance.enemys)
            {
                newMonster.OnStartBattle(null);
                newMonster.transform.position = roundPos[ Utility.RollRound(0,roundPos.Length)].transform.position;
                newMonster.ActiveAllFunctional(true);
            }

        }).AddTo(MonoSingleton<SimBattle>.Instance);
    }

    public override void Win()
    {
        base.Win();
        var dropConfigs = DropConfig.GetDropProp(MonoSingleton<SimBattle>.Instance.monsterConfig);
        Time.timeScale = 0.3f;
        // Unlike the other finishes, drops appear only after the 0.6 s of slow motion ends.
        Utility.Instance.WaitForSecond(0.6f, () =>
        {
            Time.timeScale = 1;
            MonoSingleton<SimBattle>.Instance.CreateDrops(dropConfigs, lastdeadEnemy);
        });
        // Read now and captured by the leave callback.
        var isMapLastNode = FacadeMgr.gameData != null && FacadeMgr.gameData.isMapFinalBossBattle;
        finish = FacadeMgr.uiMgr.ShowFinishOk("Enemy Felled", new Color(1, 0.68f, 0));
        foreach (var aliveplayer in MonoSingleton<SimBattle>.Instance.players)
        {
            aliveplayer.DoStop();
            aliveplayer.isGod = 1;
        }
        if (FacadeMgr.gameData != null)
        {
            var leftEvent = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas);
            AddIntoClickRemoveList(leftEvent);
            leftEvent.GetComponent<Button>().onClick.AddListener(() =>
            {
                    FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                    {
                        MonoSingleton<SimBattle>.Instance.WaitFinish(isMapLastNode);
                        ResetAllButton();
                    }, null, Localization.Get(200096),
                    Localization.Get(90058), Localization.Get(0401252), Localization.Get(0200297));
            });
            
            // Replay is offered only when canreplay is set; it collects the drops and reloads the
            // current scene after 2 s.
            if (FacadeMgr.gameData.canreplay)
            {
                var restartEvent = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas);
                AddIntoClickRemoveList(restartEvent);
                restartEvent.GetComponent<Button>().onClick.AddListener(() =>
                {
                    FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
                    {
                        MonoSingleton<SimBattle>.Instance.CollectionDrops();
                        ResetAllButton();
                        Utility.Instance.WaitForSecond(2, () =>
                        {
                            FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName);
                        });
                    }, null, Localization.Get(1000462),
                    Localization.Get(1000461), Localization.Get(0401252), Localization.Get(0200297));
                });
            }
        }
    }

    public override void Fail()
    {
        base.Fail();
        // Normal speed returns 2 s after the loss; AddTo disposes the timer together with
        // SimBattle.
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(x=>Time.timeScale=1).AddTo(MonoSingleton<SimBattle>.Instance);
        finish = FacadeMgr.uiMgr.ShowFinishOk("Be Defeated", new Color(1, 0.27f, 0.09f));
        var leftEvent =  ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(leftEvent);
        leftEvent.GetComponent<Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                ResetAllButton();
                // Leaving a lost round battle goes to InGame, saves each player's state and
                // records BattleResult 1.
                FacadeMgr.sceneMgr.LoadSceneAsync(nameof(SceneType.InGame), LoadSceneMode.Single);
                foreach (var aliveplayer in MonoSingleton<SimBattle>.Instance.players)
                {
                    aliveplayer.SaveState();
                }
                
                FacadeMgr.gameData.BattleResult = 1;
            }, null, Localization.Get(200096),
            Localization.Get(90058), Localization.Get(0401252), Localization.Get(0200297));
        });
        var restartEvent = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(restartEvent);
        restartEvent.GetComponent<Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                // Restart broadcasts RestartCurrentBattle and resets battle values, then reloads
                // the same scene in Single mode.
                FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
                MonoSingleton<SimBattle>.Instance.ResetAllBattleValue();
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName, LoadSceneMode.Single);

            }, null, Localization.Get(90059),
            Localization.Get(90060), Localization.Get(0401252), Localization.Get(0200297));
        });
    }
}
