/*
 * PlayMaker actions for battle and story flow. They change every party member's HP or AP, pick a
 * random death animation, leave a city or map node, open the skill store, grant job coins, heal,
 * show pointers and lock a character's AI target. Each does its work in OnEnter; only some call
 * Finish, so the others leave their state running until another transition.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

#region 战斗相关

public class CostPlayersHP : FsmStateAction
{
    public float ChangeHp;

    public override void OnEnter()
    {
        base.OnEnter();
        foreach (var pair in FacadeMgr.gameData.mapCharacterInfos)
        {
            pair.Value.ChangeHp(ChangeHp);
        }

        // The broadcast runs after all characters change, so status views refresh once.
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this);
    }
}

public class CostPlayersHPPercent : FsmStateAction
{
    public float value;

    public override void OnEnter()
    {
        base.OnEnter();
        foreach (var pair in FacadeMgr.gameData.mapCharacterInfos)
        {
            // The cost is a fraction of each character's current HP, not max HP: value 0.1 at 200
            // HP passes -20.
            pair.Value.ChangeHp(-pair.Value.CurrentHp.Value * value);
        }

        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this);
    }
}

public class CostPlayersAPPercent : FsmStateAction
{
    public float value;

    public override void OnEnter()
    {
        base.OnEnter();
        foreach (var pair in FacadeMgr.gameData.mapCharacterInfos)
        {
            // Same for AP: value 0.5 at 40 AP passes -20.
            pair.Value.ChangeAp((-pair.Value.CurrentAp.Value) * value);
        }

        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this);
    }
}

public class DeadCheck : FsmStateAction
{
    /// <summary>
    /// The animator integer hash is computed once per action instance and read as the count of
    /// death animations.
    /// </summary>
    private int DeadNum = Animator.StringToHash("DeadNum");
    public int total;

    public string animationStateName;

    public override void OnEnter()
    {
        base.OnEnter();
        total = Owner.gameObject.GetComponent<CharacterBattleCtrl>().ani.GetInteger(DeadNum);

        // Equal weights: with 4 animations, each gets 25. The returned index plus 1 is appended to
        // the state name, so index 2 with name Die crosses to Die3.
        var rates = new float[total];
        for (int i = 0; i < rates.Length; i++)
        {
            rates[i] = 100f / total;
        }

        var ran = Utility.RandomByRate100(rates) + 1;
        Owner.GetComponent<Animator>().CrossFade(animationStateName + ran, 0.1f);
    }
}

#endregion

#region 剧情相关

//离开城镇
public class LeaveCity : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Ends the current map before ResetData runs, then loads the main scene.
        FacadeMgr.gameData.OverMap(FacadeMgr.gameData.currentMapRootName.Value);
        FacadeMgr.gameData.ResetData();
        FacadeMgr.sceneMgr.LoadSceneAsync("Main");
    }
}

//剧情结束，需要播放序曲
public class OverMap : FsmStateAction
{
    public override void OnEnter()
    {
        FacadeMgr.gameData.OverMap(FacadeMgr.gameData.currentMapRootName.Value);
    }
}

public class LeaveEndPoint : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Confirming reloads the in-game scene and raises depth by one in both the map save and
        // the game data. Cancelling finishes the action. The prompt shows CurrentDepth + 1.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
            FacadeMgr.gameData.GetCurrentMapSave().currentDepth++;
            FacadeMgr.gameData.CurrentDepth++;
        }, () => { Finish(); }, Localization.Get(90006),
            string.Format(Localization.Get(90007), InGameMgr.Board.currentMapConfig.ShowName,
                FacadeMgr.gameData.CurrentDepth + 1), Localization.Get(401252), Localization.Get(200297));
    }
}

public class LeaveStartPoint : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // At the map's first node, the player returns to the main scene, and the map is ended only
        // when its type is City. Anywhere else, a prompt offers to go back one depth, shown as
        // CurrentDepth - 1.
        if (FacadeMgr.gameData.IsMapBeginNode())
        {
            if (ConfigInfo.GetMapConfig(FacadeMgr.gameData.currentMapRootName.Value).Type == "City")
            {
                FacadeMgr.gameData.OverMap(FacadeMgr.gameData.currentMapRootName.Value);
            }

            FacadeMgr.gameData.ResetData();
            FacadeMgr.sceneMgr.LoadSceneAsync("Main");
        }
        else
        {
            FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
            {
                FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
                FacadeMgr.gameData.CurrentDepth--;
                FacadeMgr.gameData.GetCurrentMapSave().currentDepth--;
            }, () => { Finish(); }, Localization.Get(90006),
                string.Format(Localization.Get(90007), InGameMgr.Board.currentMapConfig.ShowName,
                    FacadeMgr.gameData.CurrentDepth - 1), Localization.Get(401252), Localization.Get(200297));
        }
    }
}

public class LockBtAI : FsmStateAction
{
    private CharacterBattleCtrl cbc;

    public override void OnEnter()
    {
        base.OnEnter();
        cbc = Owner.GetComponent<CharacterBattleCtrl>();
        // Sets the lock flag on the owner's character; UnLockBtAI clears it.
        cbc.isLockingTarget = true;
    }
}

public class OpenSkillStore : FsmStateAction
{
    public string DropConfigName;
    public string DropGroupName;

    public override void OnEnter()
    {
        base.OnEnter();
        // Both names are passed to the store UI as its open parameters, in this order.
        FacadeMgr.uiMgr.OpenUI(SystemType.SkillStore, new object[] {DropConfigName, DropGroupName});
        Finish();
    }
}

public class AddJobCoins : FsmStateAction
{
    public int num;

    public override void OnEnter()
    {
        base.OnEnter();
        // Coins go to the job of the first entry in mapCharacterInfos. First throws
        // InvalidOperationException when that collection is empty.
        GameTypes.JobType job = FacadeMgr.gameData.mapCharacterInfos
            .First().Value.battleInfo.job;
        FacadeMgr.gameData.ChangeCoin(job, num);
        Finish();
    }
}

public class RecoveryPlayersStatus : FsmStateAction
{
    public enum RecoveryType
    {
        RecoveryHp, //恢复血量
        RecoveryAp, //恢复AP
        AllAwardExp,
        RecoveryStima,
        RecoveryGod,
    }

    public RecoveryType recoveryType;
    public float percent;

    public bool limitmax;

    public float maxpercent;


    public override void OnEnter()
    {
        base.OnEnter();
        // The God and Stamina cases ignore limitmax and maxpercent, and AllAwardExp does nothing.
        switch (recoveryType)
        {
            case RecoveryType.RecoveryAp:
                FacadeMgr.gameData.HealAllApPercend(percent, limitmax, maxpercent);
                break;
            case RecoveryType.RecoveryHp:
                FacadeMgr.gameData.HealAllHpPercend(percent, limitmax, maxpercent);
                break;
            case RecoveryType.RecoveryGod:
                FacadeMgr.gameData.HealGodPercend(percent);
                break;
            case RecoveryType.RecoveryStima:
                FacadeMgr.gameData.HealStimaPercend(percent);
                break;
            case RecoveryType.AllAwardExp:
                break;
        }
    }
}

public class ShowPointer : FsmStateAction
{
    public PointerTipType PointerTipType;

    public override void OnEnter()
    {
        base.OnEnter();
        // Showing waits until two end-of-frame points have passed.
        StartCoroutine(waitPointer());
    }

    private System.Collections.IEnumerator waitPointer()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PointerTip.ShowPointerToTarget(PointerTipType);
    }
}

public class SpringSave : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        // Records a spring use against the current map's root name.
        FacadeMgr.gameData.AddSpringUseRecord(FacadeMgr.gameData.currentMapRootName.Value);
    }
}

public class UnLockBtAI : FsmStateAction
{
    private CharacterBattleCtrl cbc;

    public override void OnEnter()
    {
        base.OnEnter();
        cbc = Owner.GetComponent<CharacterBattleCtrl>();
        cbc.isLockingTarget = false;
    }
}

#endregion
