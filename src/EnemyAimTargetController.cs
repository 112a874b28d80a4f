/*
 * Moves the "Effects/Target" aim marker, created lazily on first use, between characters. When the
 * current player changes, the marker is reparented under that player's target, if any, and tweened
 * to 100 units up. After the start-battle message, each target change snaps it under the new
 * target and tweens it to 2 units up. Only one move tween runs at a time.
 */
using UnityEngine;
using UniRx;
using EZ_Pooled;
using ParticleEffectForUGUI;
using DG.Tweening;

public class EnemyAimTargetController : BattleController
{
    /// <summary>
    /// 是否开始，收到开始战斗之后
    /// </summary>
    private bool start;
    
    /// <summary>
    /// 瞄准移动动画
    /// </summary>
    private Tween move;
    /// <summary>
    /// The marker is created from "Effects/Target" on first access and reused afterwards.
    /// </summary>
    public GameObject AimTarget
    {
        get
        {
            if (aimTarget == null)
            {
                aimTarget = ResourceMgr.CreateObj("Effects/Target");
            }
            return aimTarget;
        }
    }

    private GameObject aimTarget;

    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        // Until this is set, OnTargetChanged ignores target changes.
        start = true;
    }
    protected override void OnCurrentPlayerChanged(CharacterBattleCtrl cbc)
    {
        if (cbc == null) return;

        if (cbc.target != null)
        {
            // With no target, the marker keeps its current parent and only the tween runs.
            AimTarget.transform.SetParent(cbc.target.transform);
        }
        move?.Kill();
        // Any running move is killed first so two tweens never fight over the marker.
        // SetUpdate(true) makes DOTween ignore Time.timeScale, so the 0.2-second move plays at
        // normal speed during the battle's slow motion.
        move = AimTarget.transform.DOLocalMove(Vector3.up * 100, 0.2f).SetUpdate(true);
    }

    protected override void OnTargetChanged(TargetObjCtrl cbc)
    {
        if (cbc == null || !start) return;

        move?.Kill();
        AimTarget.transform.SetParent(cbc.transform);
        // The marker lands 2 local units above the new target in 0.1 seconds, again independent of
        // timeScale.
        move = AimTarget.transform.DOLocalMove(Vector3.up * 2, 0.1f).SetUpdate(true);
        
    }
}
