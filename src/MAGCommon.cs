/*
 * Instruction: magical damage from `from` to `to`, factor of the magic attack plus fixedCost,
 * growing with the skill level. The numbers are worked out by the game's Lua function IMAGCommon.
 */
public class MAGCommon : InstructionConfig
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
        return new MAGCommon()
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
        LuaSumlator.GetFunction("IMAGCommon")?.Invoke(new object[] { this });
    }
}
