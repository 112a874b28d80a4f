/*
 * Closing and comparing actions for event content and the goodwill score.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CloseUI : FsmStateAction
{
    public SystemType uiName;

    public override void OnEnter()
    {
        base.OnEnter();
		// Only ContentEvent is handled; for any other SystemType value this action does nothing
		// and the UI stays open.
		if (uiName == SystemType.ContentEvent)
		{
			TriggerSpeicalBattle();
			FacadeMgr.gameData.isFlipingEventCard = false;
			// Chained assignment clears both last-state strings to empty at once.
			FacadeMgr.gameData.lastActiveState = FacadeMgr.gameData.lastSpecialState = "";
		}
    }

	void TriggerSpeicalBattle()
	{
		FacadeMgr.uiMgr.CloseUI(uiName);
	}
}

public class CompareGodDegree : FsmStateAction
{
	public int enoughDegree;
	public string trueState;
	public string falseState;

	public override void OnEnter()
	{
		base.OnEnter();
		// Inclusive: a score equal to enoughDegree, e.g. 5 against 5, goes to trueState.
		if (FacadeMgr.gameData.GoodDegree >= enoughDegree)
			base.Fsm.SetState(trueState);
		else
			base.Fsm.SetState(falseState);
	}

}
