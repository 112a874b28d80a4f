/*
 * Moves the PlayMaker FSM to winState or failState when the WIN or Fail message arrives; both
 * subscriptions are made in Awake through AddMessageWhenSceneRemove.
 */
using UnityEngine;

public class ResultFSM : MonoBehaviour
{
	public PlayMakerFSM fsm;
	public string winState = "WIN";
	public string failState = "FAIL";
	private void Awake()
	{
		FacadeMgr.AddMessageWhenSceneRemove(Commands.WIN, this, OnWIN);
		FacadeMgr.AddMessageWhenSceneRemove(Commands.Fail, this, OnFail);
	}

	void OnFail(object[] parms)
	{
		fsm.SetState(failState);
	}

	void OnWIN(object[] parms)
	{
		fsm.SetState(winState);
	}
}
