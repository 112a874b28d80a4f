/*
 * Opens a UI with a drop group id and flag. It opens at once when delay is exactly 0, otherwise
 * after delay seconds. The action finishes only after the UI opens.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class OpenCharacterUIAndId : FsmStateAction
{
    public SystemType uiName;
    public float delay;
    public int DropGroupId;
    public bool useDropGroup;

    public override void OnEnter()
    {
        base.OnEnter();
        if (delay == 0)
        {
            FacadeMgr.uiMgr.OpenUI(uiName, DropGroupId, useDropGroup);
            base.Finish();
        }
        else
        {
            // This flag is set only on the delayed path, before the wait, and nothing here clears
            // it.
            FacadeMgr.uiMgr.isLoadingOtherScene = true;
            Utility.Instance.WaitForSecond(delay, () =>
            {
                FacadeMgr.uiMgr.OpenUI(uiName, DropGroupId, useDropGroup);
                base.Finish();
            });
        }
    }
}
