/*
 * Owns a SelectionManager instantiated from a prefab with no parent.
 */
using UnityEngine;

public class SelectionCtrlButtonMgr : BattleController
{
    SelectionManager ctrl;
    public SelectionManager Ctrl
    {
        get
        {
            if (ctrl == null)
                ctrl = ResourceMgr.CreateObj("Prefabs/SelectionMgr", null).GetComponent<SelectionManager>();

            return ctrl;
        }
    }

    public override void Init()
    {
        base.Init();

        // Init creates the instance directly and replaces any cached one. The getter creates it
        // again only if it is later destroyed.
        ctrl = ResourceMgr.CreateObj("Prefabs/SelectionMgr", null).GetComponent<SelectionManager>();
    }
}
