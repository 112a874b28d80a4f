/*
 * A UI panel that registers for team-setting refresh messages when it wakes.
 */
using SimpleJSON;
using UnityEngine;

public class PlayerController  : MUIBase
{

    public Transform layout;
    public GameObject playerItem;

    public override void OnAwake()
    {
        base.OnAwake();
        // The handler is registered on the panel's own `command` object, not on the global
        // `FacadeMgr`.
        command.AddMessage(Commands.OnTeamSettingRefresh, this, OnRefresh);
    }

    private void OnRefresh(object[] parms)
    {

    }
}
