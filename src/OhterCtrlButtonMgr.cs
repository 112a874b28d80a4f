/*
 * Creates the other-control button panel on first use and fades it in at battle start. At battle
 * end it hides the panel, blocks its input and closes any open alert.
 */
using DG.Tweening;
using UnityEngine;
public class OhterCtrlButtonMgr : BattleController
{
    private GameObject ctrl;

    public GameObject Ctrl
    {
        get
        {
            if (ctrl == null)
                ctrl = ResourceMgr.CreateUIPrefab("Alerts/OtherCtrlButtonMgr", FacadeMgr.uiMgr.Canvas);

            return ctrl;
        }
    }

    protected override void OnStartBattle(params object[] parms)
    {
        base.OnStartBattle(parms);

        var cg = Ctrl.AddComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.DOFade(1, 1);
    }

    protected override void OnFinishBattle(params object[] parms)
    {
        base.OnFinishBattle(parms);

        // This expects the CanvasGroup added in OnStartBattle. Turning off blocksRaycasts and
        // interactable stops clicks on the now invisible panel.
        var cg = Ctrl.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        cg.blocksRaycasts = false;
        cg.interactable = false;
        Ctrl.GetComponent<OtherButtonMgr>().Close();
    }
}
