/*
 * Component carrying a battle object's source, layer, skill-group key gc, buffindex and reflection
 * flag, with SkillGroupConfig resolved lazily from gc.
 */
using UnityEngine;

public class BattleInfo : MonoBehaviour
{
    public GameObject from;
    public int Layer;
    public string gc;
    public int buffindex;
    public bool isReflection;

    private SkillGroupConfig skillGroupConfig;
    
    public void Setinfo(BattleInfo otherinfo) 
    {
        from = otherinfo.from;
        Layer = otherinfo.Layer;
        gc = otherinfo.gc;
        // Cleared so the next property read resolves the new gc instead of returning the config
        // cached for the old one.
        skillGroupConfig = null;
        buffindex = otherinfo.buffindex;
        isReflection = otherinfo.isReflection;
    }

    public SkillGroupConfig SkillGroupConfig
    {
        get {
            if (skillGroupConfig == null)
            {
                skillGroupConfig = SkillGroupConfig.GetConfig(gc);
            }
            return skillGroupConfig;
        }
    }

    /// <summary>
    /// Copies from, Layer, gc and buffindex onto a new component, but not isReflection, which stays
    /// false; returns null when go is null.
    /// </summary>
    public static BattleInfo  AddBattleInfo(GameObject go, BattleInfo binfo)
    {
        if(go != null)
        {
            BattleInfo bi = go.AddComponent<BattleInfo>();
            bi.from = binfo.from;
            bi.Layer = binfo.Layer;
            bi.gc = binfo.gc;
            bi.buffindex = binfo.buffindex;
            return bi;
        }
        return null;
    }
}
