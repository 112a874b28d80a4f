/*
 * Each Trigger fires its configured trigger name on every listed animator, so one event can drive
 * several animators with different triggers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapCtrlAnimatorTrigger : TrapCtrlBase
{
    [Serializable]
    public class AnimatorConfig
    {
        public Animator obj;
        public string triggerName;
    }

    public List<AnimatorConfig> ActiveObjects;

    public override void Trigger()
    {
        base.Trigger();
        if (ActiveObjects != null)
        {
            foreach (var activeObject in ActiveObjects)
            {
                activeObject.obj.SetTrigger(activeObject.triggerName);
            }
        }
    }
}
