/*
 * Static combat formula that decides whether an attack misses, using the attacker's HIT, the
 * defender's ADV and their level gap.
 */
using UnityEngine;

public class BattleFomular
{
    /// <summary>
    /// MISS目标返回true
    /// </summary>
    public static bool IsMiss(CharacterBattleCtrl from, CharacterBattleCtrl to)
    {
        var hitFactor = (from.HIT / (to.ADV + from.HIT));
        // The 0.25 base is multiplied by 1.05 per level the attacker is above the defender, or by
        // 0.8 per level below, e.g. two levels below gives 0.16. It is added to hitFactor, floored
        // at 0.08, and the negated Roll result is returned.
        float missFactor = 0.25f;
        var deltalv = from.currentLevel - to.currentLevel;
        if (deltalv > 0)
        {
            missFactor *= Mathf.Pow(1.05f, Mathf.Abs(deltalv));
        }
        else if(deltalv!=0)
        {
            missFactor *= Mathf.Pow(0.8f, Mathf.Abs(deltalv));
        }

        return !Utility.Roll(Mathf.Max(0.08f, (float)(missFactor + hitFactor)));
    }
}
