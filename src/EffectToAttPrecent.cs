/*
 * Instruction: scales the target's attribute FieldName by the multiplier value while the skill
 * lasts; Exit takes the change back.
 */
public class EffectToAttPrecent : EffectFromAttPrecent
{
    protected override CharacterBattleCtrl Holder => to;

    protected override EffectFromAtt NewInstance() => new EffectToAttPrecent();
}
