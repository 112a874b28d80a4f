/*
 * Trap base that only adds a public isTrigger flag for subclasses.
 */
using UnityEngine;

public class TrapTriggerBase : TrapBase
{
    public bool isTrigger;
}
