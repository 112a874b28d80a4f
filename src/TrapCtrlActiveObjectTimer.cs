/*
 * Trigger sets every object to its active value and stamps the time. Update then sets it to the
 * opposite once time seconds have passed, so each Trigger causes a temporary change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapCtrlActiveObjectTimer : TrapCtrlBase
{
    [Serializable]
    public class ActiveObject
    {
        public bool isUsed;
        public GameObject obj;
        public bool active;
        public float time;
        public float startTime;
    }

    public List<ActiveObject> ActiveObjects;

    public override void Trigger()
    {
        base.Trigger();
        if (ActiveObjects != null)
        {
            foreach (var activeObject in ActiveObjects)
            {
                activeObject.obj.SetActive(activeObject.active);
                activeObject.isUsed = true;
                // A new Trigger before expiry restarts the wait from now.
                activeObject.startTime = Time.time;
            }
        }
    }

    private void Update()
    {
        foreach (var activeObject in ActiveObjects)
        {
            // With active true and time 3, the object appears on Trigger and disappears three
            // seconds later.
            if (activeObject.isUsed && Time.time - activeObject.startTime >= activeObject.time)
            {
                activeObject.obj.SetActive(!activeObject.active);
                activeObject.startTime = 0;
                activeObject.isUsed = false;
            }
        }
    }
}
