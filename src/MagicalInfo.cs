/*
 * A rune's link effect (an entry of PropConfig.magicals): the skill whose Modify scales it, its
 * parameters, and which neighbouring slots of the 3x3 rune board it reaches.
 */
using System.Collections.Generic;

public class MagicalInfo
{
    public enum LinkType
    {
        None,
        Vertical,
        Horizontal,
        ConnectAround
    }

    public string skillId;
    public LinkType link;
    public List<double> parms = new List<double>();

    public SkillConfig GetSkillConfig()
    {
        return ConfigInfo.GetSkillConfig(skillId);
    }

    public bool IsLinkVerticalSkill()
    {
        return link == LinkType.Vertical;
    }

    public bool IsLinkHorizontalSkill()
    {
        return link == LinkType.Horizontal;
    }

    public bool IsLinkConnectAround()
    {
        return link == LinkType.ConnectAround;
    }
}
