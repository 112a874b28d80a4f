/*
 * Creates the RoundTimeView panel under the UI canvas on first access. When the battle's first
 * init finishes, it calls Init on the panel's RoundTimeView component.
 */
using UnityEngine;

public class RoundBattleTimeViewController : BattleController
{
    private GameObject battleView;
    public GameObject RoundBattleView
    {
        get
        {
            if (battleView == null)
            {
                battleView = ResourceMgr.CreateUIPrefab("RoundTimeView", FacadeMgr.uiMgr.Canvas);
            }
            return battleView;
        }
    }

    public override void OnFirstInitIsFinished(params object[] parms)
    {
        base.OnFirstInitIsFinished(parms);
        RoundBattleView.GetComponent<RoundTimeView>().Init();
    }
} 
