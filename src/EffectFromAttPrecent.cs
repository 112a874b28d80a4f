/*
 * Instruction: scales the caster's attribute FieldName by the multiplier value while the skill
 * lasts; Exit takes the change back.
 */
public class EffectFromAttPrecent : InstructionConfig
{
    public string FieldName;
    public double value;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new EffectFromAttPrecent()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            FieldName = FieldName,
            value = value,
        };
    }

    public override void Enter()
    {
        base.Enter();
        if (from == null)
        {
            return;
        }
        // value is a multiplier (1.2 = +20%), for enchant skills the added fraction itself.
        var rate = skillConfig != null && skillConfig.type == SkillType.EnchantSkill ? value : value - 1;
        var current = InstrctionEffectUtility.GetAttribute(from, FieldName);
        InstrctionEffectUtility.Apply(this, from, FieldName, current * rate * GetSkillLevelFactor());
    }

    public override void Exit()
    {
        base.Exit();
        InstrctionEffectUtility.Undo(this, from, FieldName);
    }
}
