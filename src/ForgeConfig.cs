/*
 * Describes one forge recipe: material props with amounts, the prop it produces, and an optional
 * prop the player must already hold. Static GetGonfig fetches a recipe by id from
 * ConfigInfo.ForgeConfigs.
 */
using static Config;
using System.Collections.Generic;
using UnityEngine;

public class RequireForgeMaterialConfig
{
    public string propId;

    public int amount = 1;
}
public class ForgeConfig
{
    public int id;

    public List<RequireForgeMaterialConfig> propMaterials;

    public string combinedProp;

    public ForgeType ForgeType;

    public string Des;

    public string requireProp;

    public bool isReverse;

    public static ForgeConfig GetGonfig(int id)
    {
        var value = ConfigInfo.ForgeConfigs[id];

        return value;
    }

    public SkillConfig GetSkillConfig()
    {
        return ConfigInfo.GetSkillConfig(combinedProp);
    }

    /// <summary>
    /// True when no prerequisite is set. Otherwise true only while the player holds at least one
    /// requireProp.
    /// </summary>
    public bool GetRequireProp()
    {
        if (string.IsNullOrEmpty(requireProp))
        {
            return true;
        }
        return FacadeMgr.gameData.GetPropAmount(requireProp) >= 1;
    }

    public PropConfig GetCombineProp()
    {
        return ConfigInfo.GetProp(combinedProp);
    }
}
