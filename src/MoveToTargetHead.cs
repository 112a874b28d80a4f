/*
 * On entering an animator state, tweens the animated object over `duration` seconds to a point
 * plus `offset`. When `seekTarget` is set, the point is the first living player in battle.
 * Otherwise, or when no player is alive, it is the scene object named "BossPoint".
 */
using DG.Tweening;
using UnityEngine;


public class MoveToTargetHead : StateMachineBehaviour
{

    public Vector3 offset;
    public float duration;
    public bool seekTarget;
    public GameObject point;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The scene lookup runs on every state entry, so a "BossPoint" found later replaces the
        // one cached in `point`.
        GameObject found = GameObject.Find("BossPoint");
        if (found != null)
        {
            point = found;
        }
        else if (point == null)
        {
            // With no "BossPoint" and nothing assigned, an empty object at the world origin is
            // created, so the tween heads to `offset` itself.
            point = new GameObject();
        }
        if (!seekTarget)
        {
            animator.transform.DOMove(point.transform.position + offset, duration);
            
        }
        else
        {
            CharacterBattleCtrl pc = null;
            // Players are scanned in list order, and the first one not dead wins.
            foreach (var item in SimBattle.Instance.players)
            {
                if (!item.isDead)
                {
                    pc = item;
                    break;
                }
            }
            if (pc != null)
            {
                animator.transform.DOMove(pc.transform.position + offset,duration);
            }
            else
            {
                animator.transform.DOMove(point.transform.position + offset, duration);
            }
            
        }
        
    }
}
