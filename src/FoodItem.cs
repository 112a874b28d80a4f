/*
 * Pickup that, when a player-controlled character enters its trigger, removes itself, plays a
 * sound and runs each instruction string against that character.
 */
using UnityEngine;
public class FoodItem : MonoBehaviour
{
    public string[] instruction;

    private void OnTriggerEnter(Collider other)
    {
        CharacterBattleCtrl player = other.GetComponent<CharacterBattleCtrl>();
        if (player != null && player.isPlayer.Value)
        {
            // Unity defers Destroy to the end of the frame, so the loop below still runs.
            Destroy(this.gameObject);
            SoundManager.Create2DAudio("Potion");
            for (int i = 0; i < instruction.Length; i++)
            {
                ConditionMgr.LuaCommand(instruction[i], player);
            }
        }
    }
}
