/*
 * Battle plugin that spawns createEffect at its own position and facing, at random intervals. Each
 * enable copies SimBattle.StartBattle into startFollow and draws an interval from durationRange
 * through RollRound. DoStartDo adds up frame time and draws a new interval after each spawn.
 */
using UnityEngine;

public class BattleCreateEffectLineCaster : BattlePluginsBase
{
    public float duration;
    public Vector2 durationRange;
    public GameObject createEffect;
    float acc;

    void OnEnable()
    {
        startFollow = SimBattle.StartBattle;
        GetRandomDuration();
    }

    void GetRandomDuration()
    {
        duration = Utility.RollRound(durationRange.x, durationRange.y);
    }

    public override void DoStartDo()
    {
        acc += Time.deltaTime;
        if (acc >= duration)
        {
            Do();
            acc = 0;
            GetRandomDuration();
        }
    }

    void Do()
    {
        var gameobj = ResourceMgr.CreateObj(createEffect, transform.position);
        gameobj.transform.forward = transform.forward;
    }

}
