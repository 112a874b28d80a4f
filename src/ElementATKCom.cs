/*
 * Instruction: physical damage of element elementName from `from` to `to`, factor of the attack
 * plus fixedCost. The numbers are worked out by the game's Lua function IElementATKCom.
 */
public class ElementATKCom : InstructionConfig
{
    public string elementName;
    public double fixedCost;
    public double preLevelIncreament;
    public double factor;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new ElementATKCom()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            elementName = elementName,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor,
        };
    }

    public override void Enter()
    {
        base.Enter();
        LuaSumlator.GetFunction("IElementATKCom")?.Invoke(new object[] { this });
    }
}
