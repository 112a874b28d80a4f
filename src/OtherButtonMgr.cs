/*
 * Handles the in-battle menu. The auto-battle toggle is forwarded as a broadcast, and restart or
 * leave each open a two-button alert whose confirm callback does the work. The alert is kept in
 * Alert so Close can destroy it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OtherButtonMgr : MonoBehaviour
{
    public GameObject Alert;

    public Toggle autob;

    private void Awake()
    {
        // Every toggle change broadcasts StartCtrlPlayerAutoBattle with the new flag.
        autob.onValueChanged.AddListener((flag) =>
        {
            FacadeMgr.BoardMessage(Commands.StartCtrlPlayerAutoBattle, this, flag);
        });
    }

    public void ResetGame()
    {
        // On confirm, restart is broadcast, battle values are reset and the current scene is
        // reloaded. The cancel action is null.
        Alert = FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
            SimBattle.Instance.ResetAllBattleValue();
            FacadeMgr.sceneMgr.LoadSceneAsync(FacadeMgr.sceneMgr.SceneName);
			PropDropCtrl.Instance?.Finish();
		}, null, Localization.Get(90059), Localization.Get(90060), Localization.Get(401252), Localization.Get(200297));

        
    }

    public void LeftGame()
    {
        Alert = FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            // Leaving counts as a failure through the scene type's BattleFinish, and that object's
            // finish buttons are then removed.
            var finish = SimBattle.Instance.BattleSceneType;
            var battleFinish = SimBattleFinishMgr.GetBattleFinish(finish);
            battleFinish.Fail();
            battleFinish.ResetAllButton();
            
            // Scenes whose name contains FinalMemory return to Apocalypse, and all other scenes
            // return to InGame.
            if (SceneManager.GetActiveScene().name.Contains("FinalMemory"))
            {
                FacadeMgr.sceneMgr.LoadSceneAsync("Apocalypse", LoadSceneMode.Single, 1);
            }
            else
            {
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single, 1);
            }

            // Each player's state is saved before the battle values are reset.
            foreach (var player in SimBattle.Instance.players)
            {
                player.SaveState();
            }

            SimBattle.Instance.ResetAllBattleValue();
			PropDropCtrl.Instance?.Finish();
			FacadeMgr.gameData.BattleResult = 1;
        },
            null,
            Localization.Get(90630),
            Localization.Get(90631),
            Localization.Get(401252),
            Localization.Get(200297));
    }

    public void Close()
    {
        if (Alert != null)
        {
            Destroy(Alert);
        }
    }
}
