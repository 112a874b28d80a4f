/*
 * Configuration record deriving from ConfigBase that pairs a group id and an animation state name
 * with a function name, a double DoPercent and an instruction string; each property only reads or
 * writes its backing field.
 */
using Cyvidex_Utils;
using UnityEngine;

public class SkillChain : ConfigBase
{
    private string groupid;
    public string GroupId { get { return groupid; } set { groupid = value; } }

    private string animationStateName;

    public string AnimationStateName { get { return animationStateName; } set { animationStateName = value; } }

    private string functionName;

    public string FunctionName { get { return functionName; } set { functionName = value; } }

    private double doPercent;

    public double DoPercent { get { return doPercent; } set { doPercent = value; } }

    private string instruction;

    public string Instruction
    {
        get { return instruction; }
        set { instruction = value; }
    }
}
