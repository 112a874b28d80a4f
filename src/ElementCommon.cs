/*
 * Instruction: damage of element elementName, factor plus fixedCost, on `to` or, when addToTarget
 * is off, on the caster. The numbers are worked out by the game's Lua function
 * IElementCommon.
 */
public class ElementCommon : InstructionConfig
{
    public string elementName;
    public bool addToTarget = true;
    public double fixedCost;
    public double preLevelIncreament;
    public double factor;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new ElementCommon()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            elementName = elementName,
            addToTarget = addToTarget,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor,
        };
    }

    public override void Enter()
    {
        base.Enter();
        LuaSumlator.GetFunction("IElementCommon")?.Invoke(new object[] { this });
    }
}
