/*
 * Moves the FSM to HasStateName if any on-fight entry holds a value other than -1, otherwise to
 * NoHasStateName.
 */
using HutongGames.PlayMaker;

public class CheckHasOnFightPlayers : FsmStateAction
{
    public string HasStateName;
    public string NoHasStateName;
    public override void OnEnter()
    {
        base.OnEnter();

        foreach (var item in FacadeMgr.gameData.onfightDatas)
        {
            // One non -1 value is enough, and an empty collection goes to NoHasStateName.
            if (item.Value != -1L)
            {
                this.Fsm.SetState(HasStateName);
                return;
            }
        }
        this.Fsm.SetState(NoHasStateName);
    }
}
