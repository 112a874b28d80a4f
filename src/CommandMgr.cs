/*
 * Forwards registration and broadcast calls to the global message helpers and remembers each
 * command it registered, so Dispose can unregister all of them.
 */
using System.Collections.Generic;
using UnityEngine;
// 用于存储管理所有路口对应的command命令
[System.Serializable]
public class CommandMgr :System.IDisposable
{
    /// <summary>
    /// Holds one target per command: a second AddMessage for the same command keeps the first
    /// target, so Dispose removes only that pairing.
    /// </summary>
    private Dictionary<Commands, object> keepList;
    public CommandMgr() {
        keepList = new Dictionary<Commands, object>();
    }
    public virtual void AddMessage(Commands str, object go, DoSomething callback)
    {
        //remove命令需要用到go，注册的时候也需要记录下go
        if (!keepList.ContainsKey(str))
        {
            keepList.Add(str, go);
        }
        FacadeMgr.AddMessage(str, go, callback);
    }
    public virtual void SendMessage(Commands com,object go, params object[] parms)
    {
        FacadeMgr.BoardMessage(com, go,parms);
    }
    public virtual void RemoveMessage(Commands str, object go)
    {
        if (keepList.ContainsKey(str))
        {
            keepList.Remove(str);
        }
        FacadeMgr.RemoveMessage(str, go);
    }

    public void Dispose()
    {
        // Entries are copied first because RemoveMessage deletes from keepList, which cannot
        // change while it is being enumerated.
        var cache = new List<KeyValuePair<Commands, object>>();
        foreach (var item in keepList)
        {
            cache.Add(item);
        }
        for (int i = 0; i < cache.Count; i++)
        {
            RemoveMessage(cache[i].Key, cache[i].Value);
        }
    }
}
