/*
 * Instruction: adds value (times the skill level factor) to the target's attribute FieldName while
 * the skill lasts; Exit takes the change back.
 */
public class EffectToAtt : EffectFromAtt
{
    protected override CharacterBattleCtrl Holder => to;

    protected override EffectFromAtt NewInstance() => new EffectToAtt();
}
