/*
 * For each delivered hit, spawns prefab at this position and gives its HitDetect a BattleInfo
 * built from info, with gc overridden. The spawned object is destroyed after destroyTime seconds.
 */
using UnityEngine;

public class HitSubCreator : MonoBehaviour
{
    public BattleInfo info;
    public GameObject prefab;
    public string gc;
    public float destroyTime=2;
    public void CreateSubHit()
    {

        var go = ResourceMgr.CreateObj(prefab);
        
        go.transform.position = this.transform.position;
        var hct = go.GetComponent<HitDetect>();
        hct.bi = BattleInfo.AddBattleInfo(go,info);
        hct.bi.gc = gc;
        Destroy(go, destroyTime);
    }
}
