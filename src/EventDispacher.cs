/*
 * Sends the trigger of the last entry whose non-empty showCondition passes ConditionMgr. Falls
 * back to the first entry when none pass.
 */
using HutongGames.PlayMaker;

using UnityEngine;
using System;
[SerializeField]
public class EventConditionTrigger
{
    public String showCondition;
    public String EventTrigger;
}

public class EventDispacher : FsmStateAction
{
    public EventConditionTrigger[] selects;
    public override void OnEnter()
    {
        base.OnEnter();

        // Starts at 0, so entry 0 is the default; later matches overwrite earlier ones.
        int Pos = 0;
        for (int i = 0; i < selects.Length; i++)
        {
            EventConditionTrigger item = selects[i];
            if (!string.IsNullOrEmpty(item.showCondition) && ConditionMgr.CheckCondition(item.showCondition))
            {
                Pos = i;
            }
        }

        // Fails only for an empty array, in which case nothing is sent.
        if (selects.Length > Pos)
        {
            FacadeMgr.eventMgr.SendEvent(selects[Pos].EventTrigger);
        }
    }
}
