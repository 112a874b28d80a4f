/*
 * A base behaviour for battle plugins. Message handlers set startFollow at battle or round start
 * and clear it at battle end. While it is set, Update calls the subclass's DoStartDo every frame.
 */
using UnityEngine;

public abstract class BattlePluginsBase : MonoBehaviour
{
    public bool startFollow;

    public abstract void DoStartDo();

    private void Start()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.OnRoundBattleStart, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.OnEndBattle, this, OnEnd);
    }

    private void OnEnd(params object[] parms)
    {
        startFollow = false;
    }

    private void OnStartBattle(params object[] parms)
    {
        startFollow = true;
    }

    private void Update()
    {
        if (startFollow)
        {
            DoStartDo();
        }
    }

    /// <summary>
    /// Unregisters the three commands registered in Start, so the message hub keeps no handlers for
    /// a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.OnRoundBattleStart, this);
        FacadeMgr.RemoveMessage(Commands.OnEndBattle, this);
    }
}
