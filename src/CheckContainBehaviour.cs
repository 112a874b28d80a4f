/*
 * Sends the event of the first condition, in array order, whose behaviour ids game data contains.
 * Sends "No" when none match.
 */
using HutongGames.PlayMaker;

public class BehaviourCondition
{
    public int[] behaviourId;
    public string eventName;
}
public class CheckContainBehaviour : FsmStateAction
{
    public BehaviourCondition[] conditions;

    public override void OnEnter()
    {
        base.OnEnter();

        foreach (var item in conditions)
        {
            if (FacadeMgr.gameData.ContainBehaviours(item.behaviourId))
            {
                FacadeMgr.eventMgr.SendEvent(item.eventName);
                return;
            }
        }

        // Also reached when conditions is empty.
        FacadeMgr.eventMgr.SendEvent("No");
    }
}
