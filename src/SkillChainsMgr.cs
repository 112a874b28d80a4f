/*
 * Builds a random skill chain whose first entry is always the first listed skill, followed by up
 * to four more drawn without repeats from the rest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillChainsMgr
{

    public List<string> GetCanCastSkills(List<string> TotalSkills)
    {

        List<string> SkillChains = new List<string>();

        // The copy lets picks remove entries without touching the caller's list; index 0 is read
        // unconditionally, so the list needs at least one skill.
        string[] skillTemp = new string[TotalSkills.Count];
        TotalSkills.CopyTo(skillTemp);
        List<string> Skills = skillTemp.ToList();
        SkillChains.Add(Skills[0]);
        Skills.RemoveAt(0);

        // The integer overload excludes the upper bound, so this rolls 1 to 4; with 3 skills left,
        // a roll of 4 is clamped to 3 and every remaining skill joins.
        int randomNum = Random.Range(1, 5);
        if (randomNum > Skills.Count)
        {
            randomNum = Skills.Count;
        }
        if (Skills.Count != 0)
        {
            for (int i = 0; i < randomNum; i++)
            {
                int temp = Random.Range(0, Skills.Count);
                SkillChains.Add(Skills[temp]);
                Skills.RemoveAt(temp);
            }
        }
        return SkillChains;
    }
    public List<string> GetALLSkill(GameTypes.JobType job)
    {
        return OccupationConfig.GetAllSkills(job);
    }
}
