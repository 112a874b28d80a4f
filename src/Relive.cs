/*
 * Instruction: brings the target back to life (or, if alive, heals it) with value of its max HP and
 * AP, times the skill level factor.
 */
public class Relive : InstructionConfig
{
    public double value;

    public override string GetDescriptions(CharacterBattleCtrl owner = null)
    {
        return skillConfig == null ? Des : skillConfig.GetInstructionDescriptions(skillConfig, this, null, skillLevel, levelFactor);
    }

    public override InstructionConfig GetCopy()
    {
        return new Relive()
        {
            InstructionType = InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            value = value,
        };
    }

    public override void Enter()
    {
        base.Enter();
        if (to != null)
        {
            to.Relive((float)(value * GetSkillLevelFactor()));
        }
    }
}
