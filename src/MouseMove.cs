/*
 * A PlayMaker action that steers a battle character every frame according to its behaviour type:
 * approach and attack an enemy, approach a player, or walk to a clicked point. While the character
 * is casting, being controlled, or battle has not started, only animation sync and the target
 * reset run. When role is not assigned, it is taken from the owner.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class MouseMove : FsmStateAction
{
    public CharacterBattleCtrl role;

    public override void Awake()
    {
        base.Awake();
        if (role == null)
        {
            role = Owner.gameObject.GetComponent<CharacterBattleCtrl>();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Animation sync and the reset for None run before the early return, so they happen even
        // outside battle or mid-skill.
        role.SeekAnimation();
        if (role.behaviourType == PlayerBehaviourType.None)
        {
            role.ResetNearTarget();
        }
        if (role.PlayerSkilling || !SimBattle.StartBattle || role.isContrlling)
        {
            return;
        }

        switch (role.behaviourType)
        {
            case PlayerBehaviourType.None:
                break;
            case PlayerBehaviourType.MoveToEnemy:
                if (role.IsAimEnemy())
                {
                    // Targets flagged noNav are chased at their raw position; other targets
                    // through Utility.RoundPos from the last point.
                    if (role.target.GetComponent<CharacterBattleCtrl>().charData.noNav)
                    {
                        HitPart hit = role.target.GetComponentInChildren<HitPart>();

                        // Within normal attack range of the target's bounds, the role stops and
                        // attacks, checking after the stop that it still aims at an enemy.
                        if (role.GetDistanceFromTargetBound() <= role.NormalAttackArea)
                        {
                            role.DoStop();
                            if (role.IsAimEnemy())
                                role.DoTargetAttack();
                        }
                        else
                        {
                            role.lastPressPoint = role.targetPos;
                            role.DoNav(role.lastPressPoint);
                        }
                    }
                    else
                    {
                        if (role.GetDistanceFromTargetBound() <= role.NormalAttackArea)
                        {
                            role.DoStop();
                            if (role.IsAimEnemy())
                                role.DoTargetAttack();
                        }
                        else
                        {
                            role.lastPressPoint = Utility.RoundPos(role.lastPressPoint, role.targetPos);
                            role.DoNav(role.lastPressPoint);
                        }
                    }
                }

                break;
            case PlayerBehaviourType.MoveToPlayer:
                if (role.IsAimPlayer())
                {
                    // For a player target, arrival means being within the collider radius times
                    // the attack range; for example, radius 0.5 and area 3 stop within 1.5.
                    if (role.GetDistanceByMovePos(role.lastPressPoint) <= role.cc.radius * role.NormalAttackArea)
                    {
                        role.DoStop();
                    }
                    else
                    {
                        role.DoNav(role.lastPressPoint);
                    }
                }

                break;
            case PlayerBehaviourType.MoveToPoint:
                // For a point, arrival means being within the collider radius scaled by the x
                // scale; for example, 0.5 × 2 stops within 1 unit.
                if (role.GetDistanceByMovePos(role.lastPressPoint) <= role.cc.radius * role.transform.localScale.x)
                {
                    role.DoStop();
                }
                else
                {
                    role.DoNav(role.lastPressPoint);
                }

                // Moving to a point clears WantAttack on every frame of the move.
                role.WantAttack = false;
                break;
            default:
                break;
        }
    }
}
