/*
 * Instruction: physical damage from `from` to `to`, factor of the attack plus fixedCost, growing
 * with the skill level (preLevelIncreament). As for the other damage instructions, which derive from
 * it, the numbers are worked out by the game's Lua function named by LuaFunction (IATKCommon).
 */
public class ATKCommon : InstructionConfig
{
    public double fixedCost;
    public double preLevelIncreament;
    public double factor;

    protected virtual string LuaFunction => "IATKCommon";

    protected virtual ATKCommon NewInstance() => new ATKCommon();

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        var copy = NewInstance();
        copy.InstructionType = InstructionType;
        copy.skillLevel = skillLevel;
        copy.levelFactor = levelFactor;
        copy.fixedCost = fixedCost;
        copy.preLevelIncreament = preLevelIncreament;
        copy.factor = factor;
        return copy;
    }

    public override void Enter()
    {
        base.Enter();
        LuaSumlator.GetFunction(LuaFunction)?.Invoke(new object[] { this });
    }
}
