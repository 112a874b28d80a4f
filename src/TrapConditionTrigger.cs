/*
 * Fires every listed TrapCtrlBase only when all configured conditions report isTrigger. A null or
 * empty condition list counts as met, so the controllers then fire on every Trigger call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapConditionTrigger : TrapCtrlBase
{
    [Serializable]
    public class TrapConditionConfig
    {
        public TrapTriggerBase Trigger;
    }

    public List<TrapConditionConfig> trapConditions;

    public List<TrapCtrlBase> TrapCtrlBases;

    public override void Trigger()
    {
        bool isTrigger = true;
        base.Trigger();
        if (trapConditions != null)
        {
            foreach (var trapcondition in trapConditions)
            {
                // One false condition keeps the result false for the rest of the loop.
                isTrigger &= trapcondition.Trigger.isTrigger;
            }
        }

        if (isTrigger)
        {
            foreach (var trapbase in TrapCtrlBases)
            {
                trapbase.Trigger();
            }
        }
    }
}
