/*
 * Trigger that reacts to the first character to enter: it removes itself, then wins the game if
 * that character is a player, or ends it otherwise.
 */
using UnityEngine;

public class EscapePos : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        var cbc = other.GetComponent<CharacterBattleCtrl>();
        if (cbc)
        {
            GameObject.Destroy(this);
            if (cbc.isPlayer.Value)
            {
                SimBattle.Instance.WinGame();
            }
            else
            {
                SimBattle.Instance.EndGame();
            }
        }
    }
}
