/*
 * PlayMaker action that stops the character on entry and, on each update, turns a mouse click into
 * a move or attack order. A screen ray picks the object under the cursor. Characters on the player
 * or enemy layer become targets, and other hits set a ground point. Clicks are ignored while
 * skilling, while controlled, or before the battle starts.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class CharacterAttack : FsmStateAction
{
    public CharacterBattleCtrl role;

    public override void Awake()
    {
        base.Awake();
        if (role == null)
        {
            role = base.Owner.gameObject.GetComponent<CharacterBattleCtrl>();
        }
    }

    public override void OnEnter()
    {
        role.DoStop();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // The mask -1 << 30 sets bits 30 and 31, and 1 << 10 adds bit 10, so only those three
        // layers are hit.
        RaycastHit ray = Utility.ScreenPointToRay(-1 << 30 | 1 << 10);
        if (role.PlayerSkilling || !SimBattle.StartBattle || ray.collider == null || role.isContrlling)
        {
            return;
        }
        if (Input.GetMouseButtonDown(InputManager.ClickMove))
        {  
            role.WantAttack = false;
            var gameObject = ray.collider.gameObject;
           var enemyCtrl = gameObject.GetComponent<CharacterBattleCtrl>();
            if (gameObject.layer == (int)BaseLayerMaskType.PlayerSelf||
                gameObject.layer == (int)BaseLayerMaskType.Enemy)
            {
                if (enemyCtrl != null)
                {
                    role.SetTarget(gameObject);
                    if (gameObject.layer == (int)BaseLayerMaskType.Enemy)
                    {
                        role.behaviourType = PlayerBehaviourType.MoveToEnemy;
                        role.WantAttack = true;
                    }
                    else
                    {
                        role.behaviourType = PlayerBehaviourType.MoveToPlayer;
                        role.WantAttack = true;
                    }

                    role.lastPressPoint = role.targetPos;
                }
                else
                {
                    // A player-layer or enemy-layer object without CharacterBattleCtrl counts as a
                    // ground click. The ray is re-cast against layers 10 and 0 to find the point.
                    ray = Utility.ScreenPointToRay(1 << 10 | 1 << 0);
                    role.lastPressPoint = ray.point;
                    role.WantAttack = false;
                }
            }
            else
            {
                role.lastPressPoint = ray.point;
                role.behaviourType = PlayerBehaviourType.MoveToPoint;
                role.WantAttack = false;
                // A running attack that is also skilling keeps its SkillId; otherwise SkillId is
                // reset to 0.
                if (role.Attacking && role.PlayerSkilling)
                {
                    return;
                }
                role.ani.SetInteger("SkillId", 0);
            }
            //生成前端动画
            Object.Destroy(ResourceMgr.CreateObj("Effects/" + MessageEnum.鼠标点击, role.lastPressPoint),
                1.5f);
        }
    }


}
