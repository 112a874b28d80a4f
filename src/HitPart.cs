/*
 * Relays hits on this collider to the CharacterBattleCtrl on itself or a parent, after moving to
 * the Enemy layer with a kinematic Rigidbody; without one, hits are dropped.
 */
using UnityEngine;

public class HitPart : MonoBehaviour, IBeHit
{
    private CharacterBattleCtrl cbc;
    public Collider co;

    void Start()
    {
        cbc = GetComponentInParent<CharacterBattleCtrl>();
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        gameObject.AddComponent<Rigidbody>().isKinematic = true;
        co = GetComponent<Collider>();
    }

    public void BeHit(params object[] datas)
    {
        if (cbc != null)
        {
            cbc.BeHit(datas);
        }
    }
}
