/*
 * On state entry, sets the event manager's state to the current map root name, skipping when no
 * manager exists.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class CityEventDispatcher : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        if (FacadeMgr.eventMgr != null)
        {
            FacadeMgr.eventMgr.SetState(FacadeMgr.gameData.currentMapRootName.Value);
        }
    }
}
