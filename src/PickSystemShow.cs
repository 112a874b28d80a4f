/*
 * Shows or hides the character slots on the pick screen according to the enemy setup.
 */
using UnityEngine;

public class PickSystemShow : MonoBehaviour
{
    public Transform[] slots;

    void ResetLayout()
    {
        if (MonoSingleton<SimBattle>.Instance.monsterConfig == null)
        {
            // Slot 0 is always left as it is. Slots 1 to 4 are hidden when there is no monster
            // config or the battle is a single battle, and shown otherwise, so slots needs at
            // least five entries.
            for (int i = 1; i < 5; i++)
            {
                slots[i].gameObject.SetActive(false);
            }

            return;
        }

        if (MonoSingleton<SimBattle>.Instance.monsterConfig.battleControllerType == BattleControllerType.SigleBattle)
        {
            for (int i = 1; i < 5; i++)
            {
                slots[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 1; i < 5; i++)
            {
                slots[i].gameObject.SetActive(true);
            }
        }
    }
}
