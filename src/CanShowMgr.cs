/*
 * Keeps every registered CanShow and re-evaluates them all when events or prop info change.
 * Destroyed entries are pruned during that pass and again after a new scene loads.
 */
using System.Collections.Generic;

public class CanShowMgr : MonoSingleton<CanShowMgr>
{
    List<CanShow> shows= new List<CanShow>();

    protected override void Awake()
    {
        // A second instance destroys its own object and returns before subscribing, so only one
        // manager receives the messages.
        if (MonoSingleton<CanShowMgr>.Instance != null && MonoSingleton<CanShowMgr>.Instance != this)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        else
        {
            MonoSingleton<CanShowMgr>.Instance = this;
            this.Initialize();
            MonoSingleton<CanShowMgr>.Instance.name = typeof(LocalizationJsons).ToString();
        }
        
        // The list is recreated after singleton setup, so any CanShow registered earlier is
        // dropped.
        shows= new List<CanShow>();
        FacadeMgr.AddMessage(Commands.EventChanged,this,OnEventChange);
        FacadeMgr.AddMessage(Commands.ChangePropInfo,this,OnEventChange);
       FacadeMgr.AddMessage(Commands.StartSceneLoaded,this,OnNewSceneLoad);
    }

    private void OnNewSceneLoad(object[] parms)
    {
        shows.RemoveAll(x => x == null);
    }
    
    private void OnEventChange(object[] parms)
    {
        // Destroyed CanShow objects compare equal to null under Unity's rules. They are removed
        // here, and i steps back so the next entry is not skipped.
        for (int i = 0; i < shows.Count; i++)
        {
            if (shows[i]==null)
            {
                shows.RemoveAt(i);
                i--;
                continue;
            }
            shows[i].ChangeState();
        }
    }

    public void RemoveCanShow(CanShow can)
    {
        shows.Remove(can);
    }
    public void AddCanShow(CanShow can)
    {
        shows.Add(can);
    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.ChangePropInfo, this);
        FacadeMgr.RemoveMessage(Commands.EventChanged, this);
        FacadeMgr.RemoveMessage(Commands.StartSceneLoaded, this);
    }
}
