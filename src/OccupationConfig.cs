/*
 * The skill groups each job can learn (OccupationType.es3 "occupations", keyed by job); the first
 * one is the job's basic attack.
 */
using System.Collections.Generic;

public static class OccupationConfig
{
    private static Dictionary<GameTypes.JobType, List<string>> occupations;

    public static List<string> GetAllSkills(GameTypes.JobType job)
    {
        if (occupations == null)
        {
            occupations = ES3.Load<Dictionary<GameTypes.JobType, List<string>>>(AppConst.OccupationTypeDic, AppConst.OccupationTypeSave);
        }
        List<string> skills;
        return occupations.TryGetValue(job, out skills) ? skills : new List<string>();
    }
}
