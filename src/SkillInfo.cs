/*
 * Pairs a skill id with up to five parameters and renders them into the skill's localized
 * description.
 */
using System.Collections.Generic;

public class SkillInfo
{
    /// <summary>
    /// 技能id
    /// </summary>
    public string skillId;

    /// <summary>
    /// 技能参数描述
    /// </summary>
    public List<object> prams;

    public SkillInfo()
    {
        prams = new List<object>();
    }
    /// <summary>
    /// (相当于生成字符串描述)
    /// </summary>
    /// <returns></returns>
    public string GetSkillContent()
    {
        SkillConfig conf = ConfigInfo.GetSkillConfig(skillId);
        // The template "[name]description" is formatted with Attribute as {0} and the parameters
        // as {1} onward, so two parameters fill {1} and {2}. Zero parameters, or more than five,
        // return an empty string.
        if (prams.Count == 1)
        {
            return string.Format("[" + conf.ShowName + "]" + conf.des, conf.Attribute, prams[0]);
        }
        if (prams.Count == 2)
        {
            return string.Format("[" + conf.ShowName + "]" + conf.des, conf.Attribute, prams[0], prams[1]);
        }
        if (prams.Count == 3)
        {
            return string.Format("[" + conf.ShowName + "]" + conf.des, conf.Attribute, prams[0], prams[1], prams[2]);
        }
        if (prams.Count == 4)
        {
            return string.Format("[" + conf.ShowName + "]" + conf.des, conf.Attribute, prams[0], prams[1], prams[2], prams[3]);
        }
        if (prams.Count == 5)
        {
            return string.Format("[" + conf.ShowName + "]" + conf.des, conf.Attribute, prams[0], prams[1], prams[2], prams[3], prams[4]);
        }
        return "";
    }

}
