/*
 * Helpers of the skill instructions: whether an instruction's target fits the effect range of its
 * buff (relative to the caster, by battle layer), and reading and changing a unit's battle
 * attribute by name, for the instructions that raise or lower one and later undo it.
 */
using System.Reflection;
using UniRx;

public static class InstrctionEffectUtility
{
    /// <summary>
    /// True when the instruction must not act: there is no target, or the target is outside the
    /// range type (an enemy for MyTeam, an ally for EnemyTeam, someone else for Self, anyone but
    /// another ally for Friend).
    /// </summary>
    public static bool FiltterEffect(InstructionConfig instruction, BuffEffectType type)
    {
        if (instruction.to == null)
        {
            return true;
        }
        if (instruction.from == null)
        {
            return false;
        }
        var from = instruction.from.gameObject;
        var to = instruction.to.gameObject;
        switch (type)
        {
            case BuffEffectType.EnemyTeam:
                return from.layer == to.layer;
            case BuffEffectType.MyTeam:
                return from.layer != to.layer;
            case BuffEffectType.Self:
                return from != to;
            case BuffEffectType.Friend:
                return from.layer != to.layer || from == to;
            default:
                return false;
        }
    }

    /// <summary>
    /// The unit's value of the attribute (a double field or property, or a ReactiveProperty of double).
    /// </summary>
    public static double GetAttribute(TargetObjCtrl unit, string name)
    {
        var field = unit.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            var value = field.GetValue(unit);
            var reactive = value as ReactiveProperty<double>;
            return reactive != null ? reactive.Value : value is double ? (double)value : 0;
        }
        var property = unit.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        return property != null && property.PropertyType == typeof(double) ? (double)property.GetValue(unit) : 0;
    }

    private static void AddAttribute(TargetObjCtrl unit, string name, double delta)
    {
        var field = unit.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            var value = field.GetValue(unit);
            var reactive = value as ReactiveProperty<double>;
            if (reactive != null)
            {
                reactive.Value += delta;
            }
            else if (value is double)
            {
                field.SetValue(unit, (double)value + delta);
            }
            return;
        }
        var property = unit.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.PropertyType == typeof(double) && property.CanWrite)
        {
            property.SetValue(unit, (double)property.GetValue(unit) + delta);
        }
    }

    /// <summary>
    /// Changes the attribute of target by delta and remembers it under the instruction's skill, so
    /// that Undo can take it back.
    /// </summary>
    public static void Apply(InstructionConfig instruction, CharacterBattleCtrl target, string name, double delta)
    {
        if (target == null || instruction.skillConfig == null)
        {
            return;
        }
        AddAttribute(target, name, delta);
        instruction.AddIntoCache(instruction.skillConfig, target, instruction.GetIntoCache(instruction.skillConfig, target) + delta);
    }

    public static void Undo(InstructionConfig instruction, CharacterBattleCtrl target, string name)
    {
        if (target == null || instruction.skillConfig == null)
        {
            return;
        }
        var delta = instruction.GetIntoCache(instruction.skillConfig, target);
        if (delta != 0)
        {
            AddAttribute(target, name, -delta);
        }
        instruction.RemoveCache(instruction.skillConfig, target);
    }
}
