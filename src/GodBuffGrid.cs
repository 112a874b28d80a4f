/*
 * Creates the buff grid panel at battle start. It hides the panel during pause by setting its
 * CanvasGroup alpha to 0 and restores it to 1 on leaving pause.
 */
using UnityEngine;

public class GodBuffGrid : BattleController
{
    public BuffGridViewSystem bgvs;

    private CanvasGroup cg;

    protected override void OnStartBattle(params object[] parms)
    {
        base.OnStartBattle(parms);

        bgvs = ResourceMgr.CreateUIPrefab("BuffGrid/buffgrid", FacadeMgr.uiMgr.Canvas).GetComponent<BuffGridViewSystem>();
        cg = bgvs.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// OnPause and OnExit rely on OnStartBattle having already set cg.
    /// </summary>
    public override void OnPause(object[] parms)
    {
        base.OnPause(parms);
        cg.alpha = 0;
    }

    public override void OnExit(object[] parms)
    {
        base.OnExit(parms);
        cg.alpha = 1;
    }
}
