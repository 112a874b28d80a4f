/*
 * Decides when a battle ends and runs the win or fail sequence once. Callers report each dead
 * enemy or player, and when every member of that side is dead, gameIsFinish is set and Win or Fail
 * runs. The isPass flag makes Win and Fail mutually exclusive for one instance, so only the first
 * outcome takes effect. Spawned finish buttons are tracked so ResetAllButton can destroy them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class BattleFinish
{
    public GameObject finish;
    public CharacterBattleCtrl lastdeadPlayer;
    public CharacterBattleCtrl lastdeadEnemy;
    protected BattleSceneType currentType;
	protected bool winstate;
    protected bool isPass;

    protected List<GameObject> finishbtn = new List<GameObject>();

    protected BattleFinish(BattleSceneType currentType)
    {
        this.currentType = currentType;
    }

	/// <summary>
	/// An empty enemy list counts as all dead and goes straight to Win. The dead enemy is kept as
	/// lastdeadEnemy, which is where the special drops are created.
	/// </summary>
	public virtual void CheckEnemeyDeadFinish(CharacterBattleCtrl deadEnemy)
	{
        lastdeadEnemy = deadEnemy;

        var allenemydead = true;
		foreach (var enemy in SimBattle.Instance.enemys)
		{
			if (!enemy.isDead)
			{
				allenemydead = false;
			}
		}

        if (!allenemydead)
        {
            return;
        }

		winstate = allenemydead;
        SimBattle.Instance.gameIsFinish = true;
        Win();
	}

	public virtual void CheckTrapEnd()
	{
		winstate = true;
        SimBattle.Instance.gameIsFinish = true;
        Win();
	}

	public virtual void CheckPlayerDeadFinish(CharacterBattleCtrl deadPlayer)
	{
        lastdeadPlayer = deadPlayer;
		var allPlayerDead = true;
		foreach (var player in SimBattle.Instance.players)
		{
			if (!player.isDead)
			{
				allPlayerDead = false;
			}
		}

		if (!allPlayerDead)
		{
			return;
        }

		// This line is only reached when every player is dead, so winstate is always false here.
		winstate = !allPlayerDead;
        SimBattle.Instance.gameIsFinish = true;
        Fail();
	}

	public virtual void Win()
	{
        // Once either Win or Fail has run, any later call to either returns at once.
        if (isPass)
            return;
        isPass = true;
        FacadeMgr.BoardMessage(Commands.OnEndBattle, SimBattle.Instance, true);

        SoundManager.PlayBGM("BattleWin");
        if (FacadeMgr.gameData != null)
        {
            FacadeMgr.gameData.BattleWin++;

            // Each achievement unlocks only when the counter exactly equals 1, 10, 100 or 1000, so
            // it fires on that single win.
            if (FacadeMgr.gameData.BattleWin == 1)
            {
                FacadeMgr.UnLockAchievements("WIN_ACH_1");
            }
            if (FacadeMgr.gameData.BattleWin == 10)
            {
                FacadeMgr.UnLockAchievements("WIN_ACH_2");
            }
            if (FacadeMgr.gameData.BattleWin == 100)
            {
                FacadeMgr.UnLockAchievements("WIN_ACH_3");
            }
            if (FacadeMgr.gameData.BattleWin == 1000)
            {
                FacadeMgr.UnLockAchievements("WIN_ACH_4");
            }
        }

        if (SimBattle.Instance.monsterConfig != null)
        {
            if (SimBattle.Instance.monsterConfig.ContainSpecialAwards)
            {
                SimBattle.Instance.CreateDrops(FacadeMgr.uiMgr.GetUI<AwardAddtive>(SystemType.AwardAddtive).GetSpecailAwards(), lastdeadEnemy);
            }

            if (!string.IsNullOrEmpty(SimBattle.Instance.monsterConfig.WinLuaCommand))
            {
                ConditionMgr.CheckCondition(SimBattle.Instance.monsterConfig.WinLuaCommand);
            }

            // When exactly one player is in the battle, the single-player command runs in addition
            // to WinLuaCommand.
            if (SimBattle.Instance.players.Count == 1)
            {
                if (!string.IsNullOrEmpty(SimBattle.Instance.monsterConfig.WinSingleluaCommand))
                {
                    ConditionMgr.CheckCondition(SimBattle.Instance.monsterConfig.WinSingleluaCommand);
                }
            }
        }
    }

	public virtual void Fail()
	{
        if (isPass)
            return;
        isPass = true;

        // Restart is broadcast before OnEndBattle with false, so restart handlers run first.
        FacadeMgr.BoardMessage(Commands.RestartCurrentBattle, this);
        FacadeMgr.BoardMessage(Commands.OnEndBattle, SimBattle.Instance, false);
        if (FacadeMgr.gameData != null)
            FacadeMgr.gameData.BattleFail++;
	}
 

    protected void AddIntoClickRemoveList(GameObject go)
    {
        if(finishbtn == null)
        {
            finishbtn = new List<GameObject>();
        }

        finishbtn.Add(go);
    }

    /// <summary>
    /// Destroys every tracked button and empties the list, so the next battle starts with none.
    /// </summary>
    public void ResetAllButton()
    {
        foreach (var item in finishbtn)
        {
            Object.Destroy(item);
        }

        finishbtn.Clear();
    }
}
