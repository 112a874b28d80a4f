/*
 * Instruction: physical damage of element elementName from `from` to `to`, factor of the attack
 * plus fixedCost. The numbers are worked out by the game's Lua function IElementATKCom.
 */
public class ElementATKCom : ATKCommon
{
    public string elementName;

    protected override string LuaFunction => "IElementATKCom";

    protected override ATKCommon NewInstance() => new ElementATKCom();

    public override InstructionConfig GetCopy()
    {
        var copy = (ElementATKCom)base.GetCopy();
        copy.elementName = elementName;
        return copy;
    }
}
