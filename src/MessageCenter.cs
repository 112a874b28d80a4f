/*
 * The game's message bus behind FacadeMgr.AddMessage/BoardMessage/RemoveMessage. A target holds
 * at most one handler per command (registering again replaces it). A broadcast calls every handler
 * of the command with the broadcast's parameters only (not the sender), in registration order: a
 * handler removed during the broadcast is not called, one added during it is called by it too (a
 * manager created by one handler, like AttackBtnMgr under BattleCtrlHUD, hears the message it missed).
 * Handlers whose target is a destroyed engine object are dropped. Handlers registered "only for the
 * current scene" are dropped by SceneMgr when it loads the next scene. Dispose drops every handler
 * and leaves the bus usable (GameDataMgr.Dispose registers EffectMgr again right after).
 */
using System.Collections.Generic;

public class MessageCenter : ManagerBase
{
    class Handler
    {
        public object target;
        public DoSomething callback;
        public bool sceneOnly;
    }

    readonly Dictionary<Commands, List<Handler>> handlers = new Dictionary<Commands, List<Handler>>();

    public void RegiseterMessage(Commands command, object target, DoSomething callback)
    {
        Register(command, target, callback, false);
    }

    public void RegiseterMessageOnlyCurrentScene(Commands command, object target, DoSomething callback)
    {
        Register(command, target, callback, true);
    }

    public void BoradCastMessage(Commands command, object sender, params object[] prams)
    {
        if (!handlers.TryGetValue(command, out var list))
        {
            return;
        }
        var called = new HashSet<Handler>();
        Handler handler;
        while ((handler = list.Find(h => !called.Contains(h))) != null)
        {
            called.Add(handler);
            if (handler.target is UnityEngine.Object unityObject && unityObject == null)
            {
                list.Remove(handler);
                continue;
            }
            handler.callback?.Invoke(prams);
        }
    }

    public void RemoveMessageByTarget(Commands command, object target)
    {
        if (handlers.TryGetValue(command, out var list))
        {
            list.RemoveAll(h => ReferenceEquals(h.target, target));
        }
    }

    // Drops the handlers registered only for the scene that is ending.
    public void RemoveSceneMessages()
    {
        foreach (var list in handlers.Values)
        {
            list.RemoveAll(h => h.sceneOnly);
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        handlers.Clear();
    }

    void Register(Commands command, object target, DoSomething callback, bool sceneOnly)
    {
        if (!handlers.TryGetValue(command, out var list))
        {
            handlers[command] = list = new List<Handler>();
        }
        var handler = list.Find(h => ReferenceEquals(h.target, target));
        if (handler == null)
        {
            list.Add(handler = new Handler { target = target });
        }
        handler.callback = callback;
        handler.sceneOnly = sceneOnly;
    }
}
