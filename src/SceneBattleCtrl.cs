/*
 * Destroys any object entering the trigger that carries a HitDetect or a TrapUseSkillConfig on
 * itself or its children.
 */
using PigeonLib;
using UnityEngine;

public class SceneBattleCtrl : MonoBehaviour
{
    public void OnTriggerEnter(Collider co)
    {
        if (co.GetComponentInChildren<HitDetect>()) Destroy(co.gameObject);
        if (co.GetComponentInChildren<TrapUseSkillConfig>()) Destroy(co.gameObject);
    }
}
