using System;
using UnityEngine;

/// <summary>
/// Abstract base for plain managers: Dispose does nothing by default, and Initialize logs a
/// localized message followed by the instance's ToString.
/// </summary>
public abstract class ManagerBase : IManager, IDisposable
{
    public string managerName;

    public ManagerBase()
    {
    }

    public virtual void Dispose()
    {
       
    }

    public virtual void Initialize()
    {
        Debug.Log(Localization.Get(90053) + this);
    }
}
