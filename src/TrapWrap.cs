/*
 * Teleports an entering collider's CharacterBattleCtrl to otherPort; only when it has none is a
 * SearchMan looked for and teleported instead.
 */
using UnityEngine;

public class TrapWrap : MonoBehaviour
{
    public Transform otherPort;
    private void OnTriggerEnter(Collider other)
    {
        var battle = other.GetComponent<CharacterBattleCtrl>();
        if (battle != null)
        {
            battle.TransportPos(otherPort);
        }
        else 
        {
            var safe = other.GetComponent<SearchMan>();
            if (safe != null)
            {
                safe.TransportPos(otherPort);
            }
        }
    }
}
