/*
 * When a playable starts in play mode, casts a horizontal fan of rays from the owner's position
 * plus an offset. It gathers the colliders struck into one shared list and then calls BeHit on
 * each with the owner and skill group. In 射线 mode each ray contributes only its first hit. In 穿透射线
 * mode each ray contributes every hit whose collider has an IBeHit. Every add checks for the same
 * collider first, so a collider is hit at most once per play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class AttackPlayableBehaviour : PlayableBehaviour
{
    public BattleRayInfo data;
    private bool isHit;
    public GameObject owner;
    public Transform transform;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        // Both cast helpers read this field, so it must be set from owner before any ray is cast.
        transform = owner.transform;
        base.OnBehaviourPlay(playable, info);
        if (Application.isPlaying)
        {
            // The cast to int happens before the integer division: 射线角度 = 32 gives count 6, so 3
            // side pairs at ±5, ±10 and ±15 degrees plus the centre ray, 7 rays in all; any angle
            // below 10 gives no side rays.
            var count = (int) data.射线角度 / 5;
            var angerPer = 5f;
            RaycastHit hit;
            var hits = new List<RaycastHit>();
            if (data.战斗判定类型 == BattleType.射线)
            {
                if (CastRadiusRay(Quaternion.Euler(0, 0, 0), data.射线长度, out hit, Color.red, data.检测层级, data.相对位置))
                {
                    if (!hits.Exists(h => h.collider == hit.collider))
                    {
                        hits.Add(hit);
                    }
                }

                // Each pass adds one ray on each side, rotated about the Y axis by (i + 1) * 5
                // degrees.
                for (int i = 0; i < count / 2; i++)
                {
                    if (CastRadiusRay(Quaternion.Euler(0, -1f * angerPer * (i + 1), 0), data.射线长度, out hit,
                        Color.red, data.检测层级,data.相对位置))
                    {
                        if (!hits.Exists(h => h.collider == hit.collider))
                        {
                            hits.Add(hit);
                        }
                    }

                    if (CastRadiusRay(Quaternion.Euler(0, 1f * angerPer * (i + 1), 0), data.射线长度, out hit,
                        Color.red, data.检测层级,data.相对位置))
                    {
                        if (!hits.Exists(h => h.collider == hit.collider))
                        {
                            hits.Add(hit);
                        }
                    }
                }
            }
            else if (data.战斗判定类型 == BattleType.穿透射线)
            {
                CastRadiusRayAll(Quaternion.Euler(0, 0, 0), data.射线长度, hits, Color.red, data.检测层级,data.相对位置);

                for (int i = 0; i < count / 2; i++)
                {
                    CastRadiusRayAll(Quaternion.Euler(0, -1f * angerPer * (i + 1), 0), data.射线长度, hits,
                        Color.red, data.检测层级, data.相对位置);
                    CastRadiusRayAll(Quaternion.Euler(0, 1f * angerPer * (i + 1), 0), data.射线长度, hits,
                        Color.red, data.检测层级, data.相对位置);
                }
            }

            // Dispatch waits until every ray has run, so duplicates across rays have already been
            // removed.
            for (int i = 0; i < hits.Count; i++)
            {
                hits[i].collider.GetComponent<IBeHit>().BeHit(owner, data.SkillGroup);
            }
        }
    }

    public bool CastRadiusRayAll(Quaternion eulerAngler, float range, List<RaycastHit> hits, Color debugColor,
        int layMask,Vector3 offset, float duration = 2f)
    {
        // Drawn for one second for editor visualisation only; it does not affect detection.
        Debug.DrawRay(transform.position + offset, eulerAngler * transform.forward * range, debugColor, 1f);
        // layMask is a layer index shifted into a single-bit mask, so only that one layer is
        // tested.
        var rts = Physics.RaycastAll(transform.position + offset, eulerAngler * transform.forward, range, 1 << layMask);
        for (int i = 0; i < rts.Length; i++)
        {
            if (rts[i].collider.GetComponent<IBeHit>() != null)
            {
                if (!hits.Exists(h => h.collider == rts[i].collider))
                {
                    hits.Add(rts[i]);
                }
            }
        }
        // Reports whether the shared list is non-empty, which can be true from earlier rays even
        // if this ray found nothing.
        return hits.Count != 0;
    }

    public bool CastRadiusRay(Quaternion eulerAngler, float range, out RaycastHit hit, Color debugColor, int layMask,Vector3 offset, float duration = 2f)
    {
        Debug.DrawRay(transform.position + offset, eulerAngler * transform.forward * range, debugColor, 1f);
        return Physics.Raycast(transform.position + offset, eulerAngler * transform.forward, out hit, range, 1 << layMask);
    }
}
