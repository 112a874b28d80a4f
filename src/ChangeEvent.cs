/*
 * Sets the named event's processing state on entry and then refreshes the neighbouring board
 * cards. If the event does not exist yet, it is created first, unless checkPre is set.
 */
using HutongGames.PlayMaker;

public class ChangeEvent : FsmStateAction
{
    public string EventName;
    public EventProcessingType EventType;
    public bool showEventNameByMessage;
    public bool checkPre;
    public override void OnEnter()
    {
        base.OnEnter();
        //改变
        if (FacadeMgr.gameData.GetEvent(EventName) != null)
        {
            FacadeMgr.gameData.ChangeEventState(EventName, EventType, false);
        }
        else
        {
            // With checkPre, a missing event leaves everything unchanged and also skips the board
            // refresh.
            if (checkPre)
            {
                return;
            }
            FacadeMgr.gameData.AddEvent(EventName);
            FacadeMgr.gameData.ChangeEventState(EventName, EventType, false);
        }
        InGameMgr.Board.RefreshCurrentNeibourdCards();
    }
}
