/*
 * Looks up a job's base attributes in the loaded table, indexed by the job's enum value, and
 * returns them copied into a new object.
 */
using UnityEngine;
using F8Framework.Core;
using Spine;

public class AttributeBaseConfig
{
    public int id;
    public Attribtues att;
    public static Attribtues GetAttributes(GameTypes.JobType jobType)
    {
        Attribtues a = new Attribtues();
        a.Copy(ConfigInfo.AttributeBaseConfigs[(int)jobType].att);
        return a;
    }
}
