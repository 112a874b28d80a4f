/*
 * Opens a UI by type, then finishes; a delay of up to 0.01 seconds counts as none, while longer
 * delays wait first.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class OpenUI : FsmStateAction
{
	public SystemType uiName;
	public float delay;

	public override void OnEnter()
	{
		base.OnEnter();
		if (delay <= 0.01f)
		{
			FacadeMgr.uiMgr.OpenUI(uiName);
			base.Finish();
		}
		else
		{
			Utility.Instance.WaitForSecond(delay, () =>
			{
				FacadeMgr.uiMgr.OpenUI(uiName);
				base.Finish();
			});
		}

	}
}
