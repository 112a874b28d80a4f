/*
 * On each player entry, schedules every entry to set its object active or inactive after its own
 * delay in seconds; AddTo ties the timers to this trap.
 */
using System;
using UniRx;
using UnityEngine;

public class TrapActive : TrapBase
{
    [Serializable]
    public class TrapObj
    {
        public GameObject obj;
        public bool active;
        public double time;
    }

    public TrapObj[] objs;

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);

        if (objs != null)
        {
            foreach (var trapObj in objs)
            {
                Observable.Timer(TimeSpan.FromSeconds(trapObj.time)).Subscribe(x =>
                {
                    trapObj.obj.SetActive(trapObj.active);
                }).AddTo(this);
            }
        }
    }
}
