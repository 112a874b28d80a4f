/*
 * On state entry, marks a special event card as being flipped and sets the battle result to 1.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用PLAYMAKER节点表示翻特殊格子
/// </summary>
public class IsFlipingCard : FsmStateAction
{

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.isFlipingEventCard = true;
		FacadeMgr.gameData.BattleResult = 1;
	}
}
