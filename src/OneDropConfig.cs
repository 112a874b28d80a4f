/*
 * One drop entry: a prop id, a min–max count range and a rate that defaults to 100. GetPropConfig
 * resolves the id through ConfigInfo.
 */
using UnityEngine;

public class OneDropConfig
{
    public string dropPropId;
    public int min;
    public int max;
    public bool onlySaleNum;
    public int rate = 100;
    public OneDropConfig()
    {
    }
    public OneDropConfig(string dropPropId, int min, int max, int rate = 100)
    {
        this.dropPropId = dropPropId;
        this.min = min;
        this.max = max;
        this.rate = rate;
    }
    public PropConfig GetPropConfig()
    {
        return ConfigInfo.GetProp(dropPropId);
    }
}
