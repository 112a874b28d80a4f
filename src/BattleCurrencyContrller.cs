/*
 * Shows the battle currency panel, which is created on first access and faded in from transparent
 * over one second when the battle starts.
 */
using DG.Tweening;
using UnityEngine;

public class BattleCurrencyContrller: BattleController
{
	private GameObject currency;

    /// <summary>
    /// The panel is instantiated lazily under the UI canvas. It is created again if it has been
    /// destroyed, because Unity's null check then succeeds.
    /// </summary>
    public GameObject Currency {
		get {
			if (currency == null)
				currency = ResourceMgr.CreateUIPrefab ("BattleCurrency", FacadeMgr.uiMgr.Canvas);
			return currency;
		}
	}

	protected override void OnStartBattle (params object[] parms)
	{
		base.OnStartBattle(parms);
		var cg = Currency.AddComponent<CanvasGroup> ();
		cg.alpha = 0;
		cg.DOFade (1, 1);
	}
}
