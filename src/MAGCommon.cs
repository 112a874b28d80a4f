/*
 * Instruction: magical damage from `from` to `to`, factor of the magic attack plus fixedCost,
 * growing with the skill level. The numbers are worked out by the game's Lua function IMAGCommon.
 */
public class MAGCommon : ATKCommon
{
    protected override string LuaFunction => "IMAGCommon";

    protected override ATKCommon NewInstance() => new MAGCommon();
}
