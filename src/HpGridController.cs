/*
 * Opens the HPGrid UI through the shared UI manager when the battle starts.
 */
using UnityEngine;

/// <summary>
/// 试炼血条显示分格
/// </summary>
public class HpGridController : BattleController
{
    #region Init And Reset
    protected override void OnStartBattle(object[] parms) 
    {
        base.OnStartBattle(parms);
        FacadeMgr.uiMgr.OpenUI(SystemType.HPGrid);
    }
    #endregion

}
