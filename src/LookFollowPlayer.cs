/*
 * Once the battle starts, smoothly turns this object toward the controlled player, which is cached
 * on first use and kept until it is destroyed.
 */
using UnityEngine;

public class LookFollowPlayer : MonoBehaviour
{
    CharacterBattleCtrl target;
    public float rotationSpeed;

    void Update()
    {
        if (SimBattle.StartBattle)
        {
            if (!target)
            {
                target = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
            }

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.transform.position - transform.position), Time.deltaTime * rotationSpeed);
        }
    }
}
