/*
 * Battle plugin that, every duration seconds, spawns num copies of createEffect on the ground at
 * random points within radius. It spawns them all in one frame, or spaces them out with
 * Utility.FrequenceDo using skipTime when frameCreate is set.
 */
using System;
using UniRx;
using UnityEngine;

public class BattleRangeCreateEffect : BattlePluginsBase
{
    public float duration = 1;

    public float radius;
    public GameObject createEffect;
    float acc;

    public int num = 1;
    public bool frameCreate;
    public float skipTime;
    public override void DoStartDo()
    {
        acc += Time.deltaTime;
        if (acc >= duration)
        {
            if (frameCreate)
            {
                Utility.FrequenceDo(skipTime, num, this, (index) =>
                {
                    Do();
                }, true);
            }
            else
            {
                for (int i = 0; i < num; i++)
                {
                    Do();
                }
            }

            acc = 0;
        }
    }

    void Do()
    {
        // insideUnitCircle scaled by radius gives an x/z offset. A downward ray from that point
        // onto the Ground layer places the effect, and a point with no ground within 1000 units
        // spawns nothing.
        var rand = UnityEngine.Random.insideUnitCircle * radius;

        RaycastHit hit;
        if (Physics.Raycast(transform.position + new Vector3(rand.x, 0, rand.y), Vector3.down, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
        {
            ResourceMgr.CreateObj(createEffect, hit.point);
        }
    }
}
