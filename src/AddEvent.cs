/*
 * Adds the named event to game data when the state is entered, then refreshes the board's
 * neighbouring cards if a board exists.
 */
using HutongGames.PlayMaker;

public class AddEvent : FsmStateAction
{
    public string EventName;
    public bool showEventNameByMessage;

    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.gameData.AddEvent(EventName);
        if (InGameMgr.Board != null)
        {
            InGameMgr.Board.RefreshCurrentNeibourdCards();
        }
    }
}
