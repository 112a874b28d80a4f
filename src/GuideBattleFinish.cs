/*
 * Ends the guided battle with no rewards or replay. Win and Fail each set the time scale back to 1
 * after 2 seconds and destroy any earlier result banner before showing their own. Each adds a
 * single leave button that returns to the InGame scene after confirmation. After the leave button
 * is set up, both methods stop every enemy and set isGod = 1 on it; Fail also stops the players.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

/// <summary>
/// 指引战斗
/// </summary>
public class GuideBattleFinish : BattleFinish
{
    public override void Win()
    {
        base.Win();

        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
        {
            Time.timeScale = 1;
        }).AddTo(MonoSingleton<SimBattle>.Instance);

        // An existing banner is destroyed first, so a later Win or Fail call replaces the earlier
        // result instead of stacking on top of it.
        if (finish != null)
        {
            UnityEngine.Object.Destroy(finish);
        }
        finish = FacadeMgr.uiMgr.ShowFinishOk("Enemy Felled", new Color(255f / 255f, 173f / 255f, 0f / 255f));

        //选择胜利后离开战斗
        GameObject leftEvent = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas,false);

        AddIntoClickRemoveList(leftEvent.gameObject);
        leftEvent.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                ResetAllButton();
                // Leaving only resets the buttons and loads InGame. Nothing is saved and
                // BattleResult is not set.
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single, 1f);
            }, null, "", Localization.Get(90645), Localization.Get(401252), Localization.Get(200297));
        });
        // The enemies are frozen and given isGod = 1 after the button is set up, so they stay idle
        // while the player reads the result.
        foreach (var item in MonoSingleton<SimBattle>.Instance.enemys)
        {
            item.DoStop();
            item.isGod = 1;
        }
    }

    public override void Fail()
    {
        base.Fail();


        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
        {
            Time.timeScale = 1;
        }).AddTo(MonoSingleton<SimBattle>.Instance);

        if (finish != null)
        {
            UnityEngine.Object.Destroy(finish);
        }


        finish = FacadeMgr.uiMgr.ShowFinishOk("Be Defeated", new Color(255f / 255f, 68f / 255f, 23f / 255f));
        
        // On defeat the players are stopped, and the enemies are also stopped and given isGod = 1
        // further down.
        foreach (var item in MonoSingleton<SimBattle>.Instance.players)
        {
            item.DoStop();
        }

        //返回地图
        GameObject leftEvent = ResourceMgr.CreateUIPrefab("LeftEvent", FacadeMgr.uiMgr.Canvas, false);

        AddIntoClickRemoveList(leftEvent.gameObject);
        leftEvent.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
                ResetAllButton();
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single, 1f);
            }, null, "", Localization.Get(90645), Localization.Get(401252), Localization.Get(200297));
        });
        foreach (var item in MonoSingleton<SimBattle>.Instance.enemys)
        {
            item.DoStop();
            item.isGod = 1;
        }
    }


    public GuideBattleFinish(BattleSceneType currentType) : base(currentType)
    {

    }
}
