/*
 * Instruction: adds value (times the skill level factor) to the target's attribute FieldName while
 * the skill lasts; Exit takes the change back.
 */
public class EffectToAtt : InstructionConfig
{
    public string FieldName;
    public double value;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new EffectToAtt()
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
        InstrctionEffectUtility.Apply(this, to, FieldName, value * GetSkillLevelFactor());
    }

    public override void Exit()
    {
        base.Exit();
        InstrctionEffectUtility.Undo(this, to, FieldName);
    }
}
