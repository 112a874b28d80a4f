/*
 * Each physics step casts a ray along dir.forward, moves the marker objects to the hit point and
 * stretches the line to it. If radius is at least 0.1 and a line exists, a sphere cast along the
 * same path does two things. It applies skill buffs or a HitDetect hit to a struck character at
 * most once per skipTime, and it triggers any ray trap it touches.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using DG.Tweening;

public class RayGroundLayser : MonoBehaviour
{
    public LayerMask layerMask = 1 << 10 | 1 << 8;
    public LayerMask hitTargetMask = 1 << 31;

    public GameObject[] moveObjects;

    public LineRenderer LineRenderer;
    public Transform dir;

    private float acc = 0;
    public float skipTime;

    public List<string> skillConfigId;
    public bool useSkillBuff;

    public float radius = 0f;
    public bool useHitDectect;

    void Start()
    {
        // Starting full means the first character touched is affected at once.
        acc = skipTime;
    }

    private void FixedUpdate()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, dir.forward, out hit, 1000, layerMask))
        {
            foreach (var p_obj in moveObjects)
            {
                p_obj.transform.position = hit.point;
            }

            if (LineRenderer != null)
                LineRenderer.SetPosition(1, new Vector3(0, 0, (hit.point - transform.position).magnitude));
        }

        if (radius < 0.1f || LineRenderer == null) return;

        Debug.DrawRay(transform.position, dir.forward * LineRenderer.GetPosition(1).magnitude, Color.red);

        if (Physics.SphereCast(transform.position, radius, dir.forward, out hit, LineRenderer.GetPosition(1).magnitude,
            hitTargetMask))
        {
            var ctrl = hit.collider.GetComponent<CharacterBattleCtrl>();


            if (ctrl != null)
            {
                // In FixedUpdate deltaTime is the fixed step, so with skipTime 0.5 and a 0.02
                // step, effects repeat every 25 steps of contact. acc grows only during contact
                // and is not reset on leaving.
                acc += Time.deltaTime;
                if (acc >= skipTime)
                {
                    if (!useHitDectect)
                    {
                        foreach (var skillid in skillConfigId)
                        {
                            if (ctrl.isDead)
                            {
                                // Returning here also skips the acc reset and the ray trap
                                // trigger.
                                return;
                            }

                            ctrl?.AddBattleBuff(skillid);
                        }
                    }
                    else
                    {
                        GetComponent<HitDetect>().BeHit(hit.collider.gameObject);
                    }
                    

                    acc = 0;
                }
            }

            var trapCtrl = hit.collider.GetComponent<TrapRayCtrlBase>();

            if (trapCtrl)
            {
                trapCtrl.Trigger();
            }
        }
    }
}
