/*
 * Lifts a player character that enters this trigger onto the top face of its box collider, keeping
 * the horizontal position.
 */
using UnityEngine;

public class ReGround : MonoBehaviour
{
    private BoxCollider co;

    void Awake()
    {
        co = GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider other)
    {

        // The object needs both the "Player" tag and a `CharacterBattleCtrl` component.
        if (other.tag == "Player" && other.GetComponent<CharacterBattleCtrl>())
        {
            Vector3 p = other.transform.position;
            // The y value is set to the top of the collider's world-space bounds.
            other.transform.position = new Vector3(p.x, co.bounds.max.y, p.z);
        }
    }
}
