/*
 * Fixed-size way-card layout: each Open destroys the previous anchor points, spawns five CardPoint
 * prefabs under layout, and after one second spawns a WayCard at each point. The points live in a
 * static list, so PickAWayPoint can hand any caller a random remaining position, removing it, and
 * returns Vector3.zero once none are left. The panel hides itself when OnWayCardClickFinished is
 * broadcast.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PickOtherCardSystem : MUIBase
{
    public Transform center;
    public Transform layout;

    public static List<GameObject> tpoints = new List<GameObject>();

    private List<GameObject> waycards = new List<GameObject>();

    private string cardPointPath = "PickWaySystem/CardPoint";
    private string wayCard = "PickWaySystem/WayCard";

    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.OnWayCardClickFinished, this, OnWayCardClickFinish);
    }

    void OnWayCardClickFinish(params object[] parms)
    {
        gameObject.SetActive(false);
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        var num = 5;
        for (var i = 0; i < tpoints.Count; i++)
        {
            Destroy(tpoints[i].gameObject);
        }

        tpoints.ResetCache();
        waycards.ResetCache();
        for (var i = 0; i < num; i++)
        {
            var point = ResourceMgr.CreateUIPrefab(cardPointPath, layout);
            tpoints.Add(point);
        }

        var seq = DOTween.Sequence();
        seq.AppendInterval(1);
        // Runs after the one-second interval; each card copies its point's position as it is at
        // that moment.
        seq.AppendCallback(() =>
        {
            for (var i = 0; i < num; i++)
            {
                var card = ResourceMgr.CreateUIPrefab(wayCard, transform);
                card.transform.position = tpoints[i].transform.position;
                waycards.Add(card);
            }
        });
        seq.PlayForward();
    }

    public static Vector3 PickAWayPoint()
    {
        if (tpoints.Count > 0)
        {
            var index = Utility.RollIndex(0, tpoints.Count);
            var v = tpoints[index].transform.position;
            // Removing the point means the same position is never handed out twice.
            Destroy(tpoints[index]);
            tpoints.RemoveAt(index);
            return v;
        }

        return Vector3.zero;
    }
}
