/*
 * Drop settings for each character: every entry lists possible drops with a count range, a rate
 * and a condition string.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterDrop
{
    public int min = 1;
    public int max = 1;
    public float rate;
    public string dropId;
    public string dropLuaCondition;

}
public class CharacterDropConfig
{
    public long id;
    /// <summary>
    /// 掉落最小数
    /// </summary>
    public int minDrop = 1;
    /// <summary>
    /// 掉落最大数
    /// </summary>
    public int maxDrop = 2;
    public List<CharacterDrop> drops = new List<CharacterDrop>();
    /// <summary>
    /// Returns null rather than throwing when the id is not in the shared table.
    /// </summary>
    public static CharacterDropConfig GetCharacterDropConfig(long id)
    {
        if (ConfigInfo.Instance.CharacterDropConfigs.ContainsKey(id))
        {
            return ConfigInfo.Instance.CharacterDropConfigs[id];

        }
        return null;
    }

}
