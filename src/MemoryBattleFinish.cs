/*
 * Ends a memory battle. On a win it spawns the level drops at the last dead enemy in brief slow
 * motion, shows a banner, stops the players and makes them invulnerable, and offers a leave button
 * that finishes the map node. On a loss it sets time back to normal after two seconds and offers
 * two buttons. Leave goes to Apocalypse from a FinalMemory scene and to InGame otherwise; restart
 * reloads the current scene. Each button opens a two-button confirm, and ResetAllButton runs on
 * confirm.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MemoryBattleFinish:BattleFinish
{

    public MemoryBattleFinish(BattleSceneType currentType) : base(currentType)
    {
    }
    public override void Win()
    {
        base.Win();
        List<DropConfig.DropPropConfig> dropConfigs = DropConfig.GetDropProp(MonoSingleton<SimBattle>.Instance.monsterConfig);
        // Slow motion at 0.3 speed for 0.6 s while the drops appear.
        Time.timeScale = 0.3f;
        MonoSingleton<SimBattle>.Instance.CreateDrops(dropConfigs, lastdeadEnemy);
        Utility.Instance.WaitForSecond(0.6f, () =>
        {
            Time.timeScale = 1;
        });
        // Captured now, so the leave button uses the value from win time.
        var isMapLastNode = FacadeMgr.gameData != null && FacadeMgr.gameData.isMapFinalBossBattle;
        
        finish = FacadeMgr.uiMgr.ShowFinishOk("Enemy Felled", new Color(1, 0.68f, 0));
        foreach (var aliveplayer in MonoSingleton<SimBattle>.Instance.players)
        {
            aliveplayer.DoStop();
            // Players stay in the scene after the win, so they are stopped and isGod is set to 1.
            aliveplayer.isGod = 1;
        }
        
        // Without game data there is no leave button; unlike the normal finish, a win here never
        // offers a restart.
        if (FacadeMgr.gameData!=null)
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
        }
        
    }
  
    public override void Fail()
    {
        base.Fail();
        // AddTo ties the timer to SimBattle, so it is disposed if that object is destroyed first.
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(x => Time.timeScale = 1).AddTo(MonoSingleton<SimBattle>.Instance);
        finish = FacadeMgr.uiMgr.ShowFinishOk("Be Defeated", new Color(1, 0.27f, 0.09f));
        var leftEvent =  ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(leftEvent);
        leftEvent.GetComponent<Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                ResetAllButton();
                // Leaving a FinalMemory scene returns to Apocalypse; any other memory scene
                // returns to InGame.
                if (SceneManager.GetActiveScene().name.Contains("FinalMemory"))
                {
                    FacadeMgr.sceneMgr.LoadSceneAsync(nameof(SceneType.Apocalypse), LoadSceneMode.Single);
                }
                else
                {
                    FacadeMgr.sceneMgr.LoadSceneAsync(nameof(SceneType.InGame), LoadSceneMode.Single);
                }
             
                foreach (var aliveplayer in MonoSingleton<SimBattle>.Instance.players)
                {
                    aliveplayer.SaveState();
                }
                // BattleResult 1 records the loss in game data.
                FacadeMgr.gameData.BattleResult = 1;
            }, null, Localization.Get(90630),
            Localization.Get(90631), Localization.Get(0401252), Localization.Get(0200297));
        });

        leftEvent.GetComponentInChildren<Text>().text = Localization.Get(90630);
        var restartEvent = ResourceMgr.CreateUIPrefab("RestartEvent", FacadeMgr.uiMgr.Canvas);
        AddIntoClickRemoveList(restartEvent);
        restartEvent.GetComponent<Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                // Restart is broadcast before battle values are reset and the same scene reloads
                // in Single mode.
                FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
                MonoSingleton<SimBattle>.Instance.ResetAllBattleValue();
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName, LoadSceneMode.Single);

            }, null, Localization.Get(90059),
            Localization.Get(90060), Localization.Get(0401252), Localization.Get(0200297));
        });
    }
}
