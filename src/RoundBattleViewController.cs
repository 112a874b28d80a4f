/*
 * Creates the RoundView panel on first access and initialises its RoundView component when the
 * battle's first init finishes.
 */
using UnityEngine;

public class RoundBattleViewController : BattleController
{
	private GameObject battleView;
	public GameObject RoundBattleView
	{
		get
		{
			if(battleView==null)
			{
				battleView =  ResourceMgr.CreateUIPrefab("RoundView", FacadeMgr.uiMgr.Canvas);
			}
			return battleView;
		}
	 }

	public override void OnFirstInitIsFinished(params object[] parms)
	{
		base.OnFirstInitIsFinished (parms);
		RoundBattleView.GetComponent<RoundView>().Init();
	}
}
