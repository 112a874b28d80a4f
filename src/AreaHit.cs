/*
 * A trigger that hits anything entering it with skillData and the caster in from. Awake passes
 * from down to every AreaHitBehaviour in its children.
 */
using UnityEngine;

// 只是为了获得from和skillData的初始化工作
public class AreaHit : MonoBehaviour
{
    public CharacterCtrlBase from;
    public SkillData skillData;

    public void Awake()
    {
        foreach (var behaviour in GetComponentsInChildren<AreaHitBehaviour>())
        {
            behaviour.from = from;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Sphere colliders are ignored, as are objects on the caster's own layer, so anything
        // sharing that layer takes no hit.
        if (other is SphereCollider)
        {
            return;
        }

        if (other.gameObject.layer == from.gameObject.layer)
        {
            return;
        }

        if (other.GetComponent<IHitAnalysis>() != null)
        {
            other.GetComponent<IHitAnalysis>().BeHit(skillData, from, transform);
        }
    }
}
