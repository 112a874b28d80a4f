/*
 * Chains an effect from a hit target to nearby characters. For each CharacterBattleCtrl within
 * radius on the chosen layer, it spawns prefab and aims any ProjectileMover at that character. It
 * copies the source, layer and buff index from info, paired with its own gc. info must already be
 * set, as HitDetect.Start does.
 */
using UnityEngine;

public class RepeatEffect : MonoBehaviour
{
    public Transform orgian;
    public BattleInfo info;
    public GameObject prefab;
    public Vector3 localPos;
    public float duration;
    public string gc;
    public float radius;
    public int repeatNum;
    public RepeatEffectType effectType;
    public bool useInverseLayer;//使用相反的特效层
    public bool containOrigan;
    public void OpenRepeatArea(Transform orgian)
    {
        // repeatNum is a budget checked only on entry. Each spawn spends one and passes the
        // remainder to a RepeatEffect on the spawned object; for example, OneToOne with repeatNum
        // 3 spawns once and passes 2 on.
        if (repeatNum <= 0)
        {
            return;
        }
        this.orgian = orgian;
        var layer = orgian.gameObject.layer;
        if (useInverseLayer)
        {
            // Layer 30 becomes 31, and every other layer, 31 included, becomes 30.
            layer = layer == 30 ? 31 : 30;
        }
        Collider[] cs = Physics.OverlapSphere(orgian.position, radius, 1 << layer);
        for(int i = 0; i < cs.Length; i++)
        {
            var ctrl = cs[i].GetComponent<CharacterBattleCtrl>();
            if (ctrl)
            {
                if (!containOrigan)
                {
                    if(cs[i].gameObject==orgian.gameObject)
                    {
                        continue;
                    }
                }
                var go = ResourceMgr.CreateObj(prefab);
                GameObject.Destroy(go, duration);
                var mover = go.GetComponent<ProjectileMover>();
                if (mover)
                {
                    mover.target = cs[i].gameObject;
                }
                // localPos is in the origin's local space, so the spawn point turns with the
                // target.
                go.transform.position = orgian.transform.TransformPoint(localPos);
                var hct = go.GetComponent<BattleInfo>();
                if (!hct)
                {
                    hct = go.AddComponent<BattleInfo>();
                }
                hct.from = info.from;
                hct.Layer = info.Layer;
                hct.gc = gc;
                hct.buffindex = info.buffindex;
                repeatNum -= 1;
                var rep = go.GetComponent<RepeatEffect>();
                if (rep)
                {
                    rep.repeatNum = repeatNum;
                }
                if (effectType == RepeatEffectType.OneToOne)
                {
                    break;
                }
           
            }
        }
    }
}
