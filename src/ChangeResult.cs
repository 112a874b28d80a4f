/*
 * Sets the battle result in game data to 1 when the state is entered.
 */
using HutongGames.PlayMaker;

public class ChangeResult : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.BattleResult = 1;
    }
}
