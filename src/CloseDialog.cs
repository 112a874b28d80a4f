/*
 * PlayMaker action closing the DialogSystem UI on entry, if it exists.
 */
using HutongGames.PlayMaker;

public class CloseDialog: FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        FacadeMgr.uiMgr.GetUI<DialogSystem>(SystemType.DialogSystem)?.Close();
    }
}
