/*
 * Instruction: a black hole that pulls the units around the target together. Its effect is made by
 * the game's Lua function IBlackHole.
 */
public class BlackHole : InstructionConfig
{
    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new BlackHole()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
        };
    }

    public override void Enter()
    {
        base.Enter();
        LuaSumlator.GetFunction("IBlackHole")?.Invoke(new object[] { this });
    }
}
