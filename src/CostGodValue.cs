/*
 * On state entry, passes sub to the god battle data's energy change.
 */
using HutongGames.PlayMaker;

public class CostGodValue : FsmStateAction
{
    public int sub;

    public override void OnEnter()
    {
        base.OnEnter();

        FacadeMgr.gameData.godBattleData.ChangeEnergy(sub);
    }
}
