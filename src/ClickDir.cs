/*
 * Keeps this object attached to whichever character is currently controlled. Each of three
 * broadcast messages supplies a player, and the handler reparents this transform under it, moves
 * it to the parent's origin and resets its world rotation. Handlers are registered in Awake and
 * removed in OnDestroy, and each does nothing when the player is null or of another type.
 */
using UnityEngine;

public class ClickDir : MonoBehaviour
{
    private void Awake()
    {
        FacadeMgr.AddMessage(Commands.CurrentCtrlPlayerChanged, this,this.OnPlayerChange);
        FacadeMgr.AddMessage(Commands.NormalSearchingPlayerCreate, this, this.OnNormalSearchingSystemPlayer);
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, this.OnStartBattle);
    }

    private void OnStartBattle(object[] parms)
    {
        // Unlike the other two handlers, this one reads the player from the battle singleton
        // instead of from the message parameters.
        var player = SimBattle.Instance.CurCtrlPlayer.Value;
        if (player != null)
        {
            this.transform.SetParent(player.transform);
            this.transform.localPosition = Vector3.zero;
            this.transform.rotation = Quaternion.identity;
        }
    }

    private void OnNormalSearchingSystemPlayer(object[] parms)
    {
        var player = parms[0] as GameObject;
        if (player != null)
        {
            this.transform.SetParent(player.transform);
            this.transform.localPosition = Vector3.zero;
            this.transform.rotation = Quaternion.identity;
        }

    }

    private void OnPlayerChange(object[] parms)
    {
        var newplayer = parms[0] as CharacterBattleCtrl;
        if (newplayer != null)
        {
            this.transform.SetParent(newplayer.transform);
            this.transform.localPosition = Vector3.zero;
            this.transform.rotation = Quaternion.identity;
        }
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.CurrentCtrlPlayerChanged, this);
        FacadeMgr.RemoveMessage(Commands.NormalSearchingPlayerCreate, this);
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
    }
}
