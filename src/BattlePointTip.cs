/*
 * Shows the battle point count, reading it once when bound and again on each OnBattlePointChange
 * command. The handler is removed in OnDestroy. A context-menu entry shows a test alert built from
 * the current value and that value plus one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BattlePointTip : ValueState
{
	protected override void BindingValue()
	{
		FacadeMgr.AddMessage(Commands.OnBattlePointChange, this, new DoSomething(this.OnBattlePointChange));
		this.text.text = FacadeMgr.gameData.BattlePoint.ToString();
	}

	private void OnDestroy()
	{
		FacadeMgr.RemoveMessage(Commands.OnBattlePointChange, this);
	}

	private void OnBattlePointChange(object[] parms)
	{
		this.text.text = FacadeMgr.gameData.BattlePoint.ToString();
	}

	[ContextMenu("Test")]
	public void TestShowBattlePoint()
	{
		FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(90077), string.Format(Localization.Get(90078), (FacadeMgr.gameData.BattlePoint + 1).ToString()), string.Format(Localization.Get(90019), FacadeMgr.gameData.BattlePoint.ToString()), 1f, delegate(Text text)
		{
			// Zero-duration fades set the alpha at once, so the text starts at half alpha and then
			// gets a punch scale.
			text.DOFade(0f, 0f);
			text.DOFade(0.5f, 0f);
			text.transform.DOPunchScale(Vector3.one, 0.3f, 10, 1f);
		});
	}
}
