/*
 * Captures the BattleInfo from a linked HitDetect once it appears. On destruction it spawns each
 * prefab in objs at this position and hands that info to the prefab's HitDetect.
 */
using UnityEngine;

public class CeateOtherObj : MonoBehaviour
{
    public GameObject[] objs;
    public HitDetect otherDetect;

    BattleInfo info;
    bool search;

    public void Update()
    {
        if (!search)
        {
            if (otherDetect != null && otherDetect.bi != null)
            {
                search = true;
                info = otherDetect.bi;
            }
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < objs.Length; i++)
        {

            var bi = ResourceMgr.CreateObj(objs[i], transform.position).GetComponentInChildren<HitDetect>(true);
            bi.bi = info;
        }
    }
}
