/*
 * Instruction: scales the caster's attribute FieldName by the multiplier value while the skill
 * lasts; Exit takes the change back.
 */
public class EffectFromAttPrecent : EffectFromAtt
{
    protected override EffectFromAtt NewInstance() => new EffectFromAttPrecent();

    protected override double Change()
    {
        // value is a multiplier (1.2 = +20%), for enchant skills the added fraction itself.
        var rate = skillConfig != null && skillConfig.type == SkillType.EnchantSkill ? value : value - 1;
        return InstrctionEffectUtility.GetAttribute(Holder, FieldName) * rate;
    }
}
