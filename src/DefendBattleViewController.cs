/*
 * Creates the DefendRoundView panel under the UI canvas on first access. When the battle's first
 * init finishes, it initialises the panel's DefendRoundView component.
 */
using UnityEngine;

public class DefendBattleViewController : BattleController
{
    private GameObject battleView;
    public GameObject RoundBattleView
    {
        get
        {
            if(battleView == null)
            {
                battleView = ResourceMgr.CreateUIPrefab("DefendRoundView", FacadeMgr.uiMgr.Canvas);

            }
            return battleView;
        }
    }

    public override void OnFirstInitIsFinished(params object[] parms)
    {
        base.OnFirstInitIsFinished(parms);
        RoundBattleView.GetComponent<DefendRoundView>().Init();
    }
}
