/*
 * Holds a list of battle controllers and forwards Init, Refresh and Dispose to each one in list
 * order. It also finds a controller by type, caching the result per type.
 */
using System.Collections.Generic;

public class BattleControllerMgr
{
    public List<BattleController> controllers = new List<BattleController>();

    private Dictionary<System.Type, BattleController> controllerCache = new Dictionary<System.Type, BattleController>();

    public void InitAllCtrls(List<BattleController> ctrls)
    {
        // controllerCache is not cleared here, so types looked up earlier keep returning the
        // instances found then.
        controllers = ctrls;
        foreach (var item in controllers)
        {
            item.Init();
        }
    }

    public void RefreshCtrls()
    {
        foreach (var item in controllers)
        {
            item.Refresh();
        }
    }

    public void DisposeAllCtrls()
    {
        foreach (var item in controllers)
        {
            item.Dispose();
        }
    }

    /// <summary>
    /// Returns the first controller assignable to T, so subclasses match. A miss returns null and
    /// is not cached, so the next call scans the list again.
    /// </summary>
    public T GetController<T>() where T : BattleController
    {
        System.Type _type = typeof(T);
        if (controllerCache.ContainsKey(_type))
        {
            return controllerCache[_type] as T;
        }

        foreach (var item in controllers)
        {
            if (item is T)
            {
                var _ctrl = (item as T);
                controllerCache.Add(_type, _ctrl);
                return _ctrl;
            }
        }

        return null;
    }
}
