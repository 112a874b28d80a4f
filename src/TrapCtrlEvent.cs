/*
 * Each Trigger calls ChangeEventState on the game data for every listed event, passing its name,
 * its processing type and true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapCtrlEvent : TrapCtrlBase
{
    [Serializable]
    public class TrapEventController
    {
        public string eventName;
        public EventProcessingType EventProcessingType;
    }

    public List<TrapEventController> eventControllers;

    public override void Trigger()
    {
        base.Trigger();
        // A null list does nothing.
        if (eventControllers != null)
        {
            foreach (var eventController in eventControllers)
            {
                FacadeMgr.gameData.ChangeEventState(eventController.eventName, eventController.EventProcessingType, true);
            }
        }
    }
}
