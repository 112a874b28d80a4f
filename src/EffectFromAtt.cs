/*
 * Instruction: adds value (times the skill level factor) to the caster's attribute FieldName while
 * the skill lasts; Exit takes the change back. The other attribute instructions derive from it.
 */
public class EffectFromAtt : InstructionConfig
{
    public string FieldName;
    public double value;

    // Whose attribute changes: the caster here, the target in the "To" instructions.
    protected virtual CharacterBattleCtrl Holder => from;

    protected virtual EffectFromAtt NewInstance() => new EffectFromAtt();

    // The change before the skill level factor.
    protected virtual double Change() => value;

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
        copy.FieldName = FieldName;
        copy.value = value;
        return copy;
    }

    public override void Enter()
    {
        base.Enter();
        if (Holder == null)
        {
            return;
        }
        InstrctionEffectUtility.Apply(this, Holder, FieldName, Change() * GetSkillLevelFactor());
    }

    public override void Exit()
    {
        base.Exit();
        InstrctionEffectUtility.Undo(this, Holder, FieldName);
    }
}
