/*
 * Creates the rune skill that matches a skill config's model id.
 */
using UnityEngine;

public class RuneSkillMgr
{
    /// <summary>
    /// Returns a new instance on each call without running it. The caller must call `Do`.
    /// </summary>
    public static RuneSkill CreateRunSkill(CharacterBattleCtrl cbc,SkillConfig sk)
    {
        switch (sk.SkillModelId)
        {
            case "FreyaTenderness":
                return new RuneSkill_FreyaTenderness(cbc,sk);
            case "BaderBlessing":
                return new RuneSkill_BaderBlessing(cbc,sk);
            case "HoddleWorries":
                return new RuneSkill_HoddleWorries(cbc,sk);
            case "SifHair":
                return new RuneSkill_SifHair(cbc,sk);
            case "ThorStrength":
                return new RuneSkill_ThorStrength(cbc,sk);
            case "FreyrHolyLight":
                return new RuneSkill_FreyrHolyLight(cbc,sk);
            case "RockyCunning":
                return new RuneSkill_RockyCunning(cbc,sk);
            case "TyrePillar":
                return new RuneSkill_TyrePillar(cbc,sk);
            case "FrigaKiss":
                return new RuneSkill_FrigaKiss(cbc,sk);
            case "HeimdarGuardian":
                return new RuneSkill_HeimdarGuardian(cbc,sk);
            case "BudleBox":
                return new RuneSkill_BudleBox(cbc,sk);
            // Unknown ids, including misspelled ones, return null, so callers must check the
            // result before calling `Do`.
            default:
                return null;
        }

    }
}
