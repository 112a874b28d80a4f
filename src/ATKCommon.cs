/*
 * Instruction: physical damage from `from` to `to`, factor of the attack plus fixedCost, growing
 * with the skill level (preLevelIncreament). As for the other damage instructions the numbers are
 * worked out by the game's Lua function IATKCommon.
 */
public class ATKCommon : InstructionConfig
{
    public double fixedCost;
    public double preLevelIncreament;
    public double factor;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new ATKCommon()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor,
        };
    }

    public override void Enter()
    {
        base.Enter();
        LuaSumlator.GetFunction("IATKCommon")?.Invoke(new object[] { this });
    }
}
