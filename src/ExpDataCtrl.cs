/*
 * Turns accumulated experience into a character level and looks up level configs, using the
 * character level table that Initialize loads and sorts by level.
 */
using System.Collections.Generic;
using System.Linq;
using rv.collections;
using UnityEngine;

public class ExpDataCtrl : ManagerBase
{
    private List<LevelConfig> exps = new List<LevelConfig>();

    private int MaxLevel;

    public override void Initialize()
    {
        base.Initialize();
        exps = ConfigInfo.CharLevelConfigs.Select(x => x.Value).OrderBy(x => x.level).ToList();
        MaxLevel = ConfigInfo.MaxLevel;
    }

    /// <summary>
    /// Subtracts each entry's requireExp in turn, e.g. with 100 then 200, exp 150 goes to 50 then
    /// -150 and returns 0; experience that outlasts every entry returns MaxLevel.
    /// </summary>
    public int GetLevelByExp(long exp)
    {
        for (int i = 0; i < exps.Count; ++i)
        {
            exp -= exps[i].requireExp;
            if (exp < 0)
            {
                //all data in setting is next level, so current level, do -1
                return i - 1;
            }
        }
        return MaxLevel;
    }

    public LevelConfig GetNextLevelConfig(int level)
    {
        // Levels past the end of the table get the last entry instead of an index error.
        if (level >= exps.Count)
        {
            return exps[exps.Count - 1];

        }
        return exps[level];
    }
}
