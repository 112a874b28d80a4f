/*
 * Applies a hit when a thrown object's trigger touches something: colliders on the sender's layer
 * are skipped, and any IHitAnalysis receives skillData, the sender and this transform.
 */
using UnityEngine;

public class ThrowHit : MonoBehaviour
{
    public CharacterCtrlBase from;
    public bool OneHit;
    public SkillData skillData;
    /// <summary>
    /// from must be set, here or in the Inspector, before the first contact, because the layer
    /// check reads it.
    /// </summary>
    public void Init(CharacterCtrlBase sender)
    {
        from = sender;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == from.gameObject.layer)
        {
            return;
        }
        if (other.GetComponent<IHitAnalysis>() != null)
        {
            other.GetComponent<IHitAnalysis>().BeHit(new object[] { skillData, from, transform });
            // Disabling the own collider makes later contacts ignored.
            if (OneHit)
            {
                if (GetComponent<Collider>())
                {
                    GetComponent<Collider>().enabled = false;
                }
            }
        }
    }
}
