/*
 * Battle plugin that, every duration seconds, spawns createEffect as a child and destroys it two
 * seconds later.
 */
using System;
using UniRx;
using UnityEngine;

public class BattleDurationCreateEffect : BattlePluginsBase
{
    public float duration = 1;
    public GameObject createEffect;
    public GameObject hitEffect;
    float acc;

    public override void DoStartDo()
    {
        acc += Time.deltaTime;
        if (acc >= duration)
        {
            Do();
            acc = 0;
        }
    }

    void Do()
    {
        var gameobj = ResourceMgr.CreateObj(createEffect, transform, false);
        UnityEngine.Object.Destroy(gameobj, 2);
        gameobj.SetActive(true);
        // At that two-second mark, a downward ray onto the Ground layer from the current position
        // places hitEffect. The subscription is disposed with this component, so nothing spawns if
        // it is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(x =>
        {
            RaycastHit hit;
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
            {
                ResourceMgr.CreateObj(hitEffect, hit.point);
            }
        }).AddTo(this);
    }

}
