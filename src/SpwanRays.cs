/*
 * Runs one hit check when an animator state reaches normalizedTime percend, then calls BeHit on
 * each IBeHit in every collected target. The check's shape follows data.战斗判定类型: a sector taken
 * from an overlap sphere, a fan of raycasts, or a sphere cast. Targets are on the opposing layer
 * unless hitself keeps the owner's own layer. isFinshed limits the check to once per state entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpwanRays : StateMachineBehaviour
{
    public BattleRayInfo data;
    GameObject owner;
    Transform transform;
    bool isFinshed;
    public bool hitself;
    public float percend;
    /// <summary>
    /// Public, so the last hit set stays visible. It is cleared before each check and filled
    /// without duplicates.
    /// </summary>
    public List<GameObject> hitTargets;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        isFinshed = false;
        owner = (animator.gameObject);
        transform = animator.transform;

    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Application.isPlaying)
        {

            if (stateInfo.normalizedTime >= percend&&! isFinshed)
            {
                isFinshed = true;
                // Fan spacing: 射线角度 90 gives half 45 and everyAngle 2 degrees.
                int half = (int)data.射线角度 / 2;
                float everyAngle = (float)data.射线角度 / half;//每次射线间隔多少
                if (hitTargets==null)
                {
                    hitTargets = new List<GameObject>();
                }
                hitTargets.Clear();
                int mask = (animator.gameObject.layer);
                if (hitself == false)
                {
                    // Attackers on the Enemy layer target PlayerSelf, and any other layer targets
                    // Enemy.
                    mask = mask == (int)BaseLayerMaskType.Enemy? (int)BaseLayerMaskType.PlayerSelf : (int)BaseLayerMaskType.Enemy;
                }
                if (data.战斗判定类型 == BattleType.射线)
                {
                    Collider[] rays = Physics.OverlapSphere(transform.TransformPoint(data.相对位置),
                   data.射线长度, 1 << mask);
                    foreach (var item in rays)
                    {
                        if (item.GetComponent<IBeHit>() != null)
                        {
                            // Keeps only colliders within half the angle of forward, measured to
                            // the collider's transform position, so 射线角度 90 covers a 90 degree
                            // cone.
                            if (Vector3.Angle(transform.forward, item.transform.position - transform.position) <= data.射线角度 / 2f)
                            {
                                if (!hitTargets.Contains(item.gameObject))
                                {
                                    hitTargets.Add(item.gameObject);
                                }
                            }
                        }
                    }

                }
                else if (data.战斗判定类型 == BattleType.穿透射线)
                {

                    //中心射线
                    CastRadiusRayAll(Quaternion.Euler(0, 0f, 0), data.射线长度, hitTargets, Color.red, mask, data.相对位置,2f);

                    // Casts half / 2 ray pairs, each step everyAngle apart. 射线角度 90 gives 22 pairs
                    // at 2 to 44 degrees on each side, plus the centre ray.
                    for (int i = 0; i < half / 2; i++)
                    {
                        CastRadiusRayAll(Quaternion.Euler(0, -1f * everyAngle * (i + 1), 0), data.射线长度, hitTargets, Color.red, mask, data.相对位置, 2f);
                        CastRadiusRayAll(Quaternion.Euler(0, 1f * everyAngle * (i + 1), 0), data.射线长度, hitTargets, Color.red, mask, data.相对位置, 2f);
                    }

                }
                else if (data.战斗判定类型 == BattleType.球体射线)
                {
                    // The ray origin adds 相对位置 in world space, unlike the TransformPoint used in
                    // the sector case. The radius is 检测层级 halved with integer division, and the
                    // direction is 相对欧拉角 transformed as a vector.
                    var hits = Physics.SphereCastAll(new Ray(transform.position+ data.相对位置, transform.TransformDirection(data.相对欧拉角)), ((int)data.检测层级) / 2, data.射线长度, 1 << mask);
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].collider.GetComponent<IBeHit>() != null && !hitTargets.Contains(hits[i].collider.gameObject))
                        {
                            hitTargets.Add(hits[i].collider.gameObject);
                        }
                    }

                }

                for (int i = 0; i < hitTargets.Count; i++)
                {
                    // Each target passes the attacker, SkillGroup and buffindex to every IBeHit on
                    // itself and its children.
                    var hit = hitTargets[i].GetComponentsInChildren<IBeHit>();
                    if (hit.Length != 0)
                    {
                        for (int j = 0; j < hit.Length; j++)
                        {
                            hit[j].BeHit(animator.gameObject, data.SkillGroup, data.buffindex);
                        }
                    }
                }
            }


        }
    }


    /// <param name="eulerAngler">角度</param>
    /// <param name="range">射线范围</param>
    /// <param name="hits">保存命中的缓存</param>
    /// <param name="debugColor">debug绘制颜色</param>
    /// <param name="layMask">图层检查</param>
    /// <param name="duration">debug线存在时间</param>
    /// <returns></returns>
    public bool CastRadiusRayAll(Quaternion eulerAngler, //射线朝向 用于方向改变
       float range, //射线范围
       List<GameObject> hits, //命中
       Color debugColor,//debug射线显示颜色
       int layMask,//射线检测的图层
       Vector3 offset,//射线位置
       float duration = 2)
    {
        // Casts from the offset position along forward rotated by eulerAngler and adds each new
        // IBeHit collider's object to hits. The return value reports whether hits holds anything,
        // including entries from earlier calls.
        Debug.DrawRay(transform.position + offset, eulerAngler * transform.forward * range, debugColor, 1f);
        RaycastHit[] hits1 = Physics.RaycastAll(transform.position + offset, eulerAngler * transform.forward,
            range, 1 << layMask);
        for (int i = 0; i < hits1.Length; i++)
        {
            var ih = hits1[i].collider.GetComponent<IBeHit>();
            if (ih != null)
            {
                if (!hits.Contains(hits1[i].collider.gameObject))
                {
                    hits.Add(hits1[i].collider.gameObject);
                }
            }
        }

        return hits.Count != 0;
    }

    public bool CastRadiusRay(Quaternion eulerAngler, //射线朝向 用于方向改变
       float range, //射线范围
       out RaycastHit hit,
       Color debugColor,//debug射线显示颜色
       int layMask,//射线检测的图层
       Vector3 offset,//射线位置
       float duration = 2)
    {
        Debug.DrawRay(transform.position + offset,
            eulerAngler * transform.forward * range, debugColor, 1f);
        // Single-hit variant of the same cast; it reports the nearest hit through hit.
        return Physics.Raycast(transform.position + offset, eulerAngler * transform.forward,
            out hit, range, 1 << layMask);
    }
   
}
