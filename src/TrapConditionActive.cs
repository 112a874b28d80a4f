/*
 * On Start, checks each configured condition string and, for each one that passes, sets its linked
 * object active or inactive; failing conditions leave objects untouched, and the checks run only
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TrapConditionActive : MonoBehaviour
{
    public List<TrapConditionConfig> ConditionConfigs;
    void Start()
    {
        if(ConditionConfigs!=null)
        {
            foreach(TrapConditionConfig tc in ConditionConfigs)
            {
                if (ConditionMgr.CheckCondition(tc.gramma))
                {
                    tc.obj.SetActive(tc.active);
                }
            }
        }
    }
    [System.Serializable]
    public class TrapConditionConfig
    {
        public string gramma;
        public GameObject obj;
        public bool active;
    }
}
