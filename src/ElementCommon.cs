/*
 * Instruction: damage of element elementName, factor plus fixedCost, on `to` or, when addToTarget
 * is off, on the caster. The numbers are worked out by the game's Lua function
 * IElementCommon.
 */
public class ElementCommon : ElementATKCom
{
    public bool addToTarget = true;

    protected override string LuaFunction => "IElementCommon";

    protected override ATKCommon NewInstance() => new ElementCommon();

    public override InstructionConfig GetCopy()
    {
        var copy = (ElementCommon)base.GetCopy();
        copy.addToTarget = addToTarget;
        return copy;
    }
}
