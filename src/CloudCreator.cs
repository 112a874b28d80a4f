/*
 * Spawns CloudNum random cloud sprites inside this object's box collider and keeps them drifting.
 * The temps ReactiveCollection drives the motion: every Add restarts that cloud through MoveCloud
 * at a new random point in the bounds. Adds come from the initial spawn, from a periodic
 * reshuffle, and from a cloud finishing its drift. All subscriptions are tied to this component's
 * lifetime with AddTo.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;


public class CloudCreator : MonoBehaviour
{
    public List<GameObject> clouds;
    public int CloudNum;
    /// <summary>
    /// Adding a cloud to this collection is what (re)starts its motion.
    /// </summary>
    public ReactiveCollection<GameObject> temps;

    float start;
    /// <summary>
    /// Seconds between forced restarts of one randomly chosen cloud.
    /// </summary>
    float delay = 1;
    private void Start()
    {
        // Bounds are read once, so later collider changes do not move the spawn area.
        Bounds boud = GetComponent<BoxCollider>().bounds;

        temps = new ReactiveCollection<GameObject>().AddTo(this);
        // Subscribed before spawning so that the initial Adds also start each cloud moving.
        temps.ObserveAdd().Subscribe((Value) =>
        {
            MoveCloud(Value.Value, boud);
        }).AddTo(this);

        for (int i = 0; i < CloudNum; i++)
        {
            // clouds must be non-empty; the int Random.Range excludes its upper bound, so every
            // prefab index is valid.
            var temp = Instantiate(clouds[UnityEngine.Random.Range(0, clouds.Count)], transform);
            temp.SetActive(true);
            temps.Add(temp);
        }

        start = Time.time;
        Observable.EveryUpdate().Subscribe((_) =>
                {
                    if (Time.time - start > delay)
                    {
                        var randomIndex = UnityEngine.Random.Range(0, temps.Count);
                        var randomOne = temps[randomIndex];
                        temps.RemoveAt(randomIndex);
                        // RemoveAt followed by Add moves the cloud to the end and fires
                        // ObserveAdd, which restarts it early even mid-drift.
                        temps.Add(randomOne);
                        start = Time.time;
                    }
        }).AddTo(this);
    }

    void MoveCloud(GameObject creatCloud, Bounds boud)
    {
        // Killing existing tweens first stops an earlier drift or fade from completing and
        // re-adding the cloud a second time.
        creatCloud.transform.DOKill();
        creatCloud.GetComponent<SpriteRenderer>().DOKill();
        creatCloud.transform.position = GetRoundPos(boud);
        creatCloud.GetComponent<SpriteRenderer>().DOFade(1, 1);
        try
        {
            // Drifts +200 in local x over 100 seconds, then fades out over 1 second; the final
            // callback removes the cloud and adds it again to start a new pass.
            creatCloud.transform.DOLocalMoveX(creatCloud.transform.localPosition.x + 200, 100).OnComplete(() =>
            {
                creatCloud.GetComponent<SpriteRenderer>().DOFade(0, 1).OnComplete(() =>
                {
                    if (temps != null)
                    {
                        if (temps.Contains(creatCloud))
                        {
                            temps.Remove(creatCloud);
                        }
                        temps.Add(creatCloud);
                    }
                });
            });
        }
        catch (Exception e)
        {
            Debug.LogError("错误" + e);
        }
    }

    Vector3 GetRoundPos(Bounds boud)
    {
        // Each axis is drawn uniformly between that axis's min and max of the bounds.
        var xRange = UnityEngine.Random.Range(boud.center.x - boud.extents.x, boud.center.x + boud.extents.x);
        var yRange = UnityEngine.Random.Range(boud.center.y - boud.extents.y, boud.center.y + boud.extents.y);
        var zRange = UnityEngine.Random.Range(boud.center.z - boud.extents.z, boud.center.z + boud.extents.z);
        return new Vector3(xRange, yRange, zRange);
    }
}
