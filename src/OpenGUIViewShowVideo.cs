/*
 * PlayMaker action that, when its state is entered, opens the guide UI with the configured media
 * path and message id.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class OpenGUIViewShowVideo : FsmStateAction
{
    public string guideMediaPath;
    public string messageId;
    public override void OnEnter()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.GuideSystem, guideMediaPath, messageId, true);
    }
}
