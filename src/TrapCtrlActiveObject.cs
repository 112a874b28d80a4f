/*
 * Each Trigger sets every object's active state; entries with loopActive flip their stored value
 * afterwards, so they alternate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapCtrlActiveObject : TrapCtrlBase
{
    [Serializable]
    public class ActiveObject
    {
        public GameObject obj;
        public bool active;
        public bool loopActive;
    }

    public List<ActiveObject> ActiveObjects;

    public override void Trigger()
    {
        base.Trigger();
        if (ActiveObjects != null)
        {
            foreach (var activeObject in ActiveObjects)
            {
                if (activeObject.loopActive)
                {
                    activeObject.obj.SetActive(activeObject.active);
                    // With active true, the first Trigger shows the object, the second hides it
                    // and the third shows it again.
                    activeObject.active = !activeObject.active;
                }
                else
                {
                    activeObject.obj.SetActive(activeObject.active);
                }
            }
        }
    }
}
