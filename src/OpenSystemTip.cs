/*
 * PlayMaker action that, when its state is entered, looks up the SystemConfig for systemId and
 * opens the open-system UI with it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class OpenSystemTip : FsmStateAction
{
    public int systemId;

    public override void OnEnter()
    {
        SystemConfig systemConfig = ConfigInfo.SystemConfigInfo[systemId];
        FacadeMgr.uiMgr.OpenUI(SystemType.OpenSystem, systemConfig);
    }
}
