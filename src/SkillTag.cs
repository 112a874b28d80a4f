/*
 * Holds the settings of one skill group and turns them into display text. GetConfig lazily loads a
 * static, name-keyed dictionary of configs from an ES3 save, and ReloadSkillGroupConfig can reload
 * it on demand. Each instance derives level-scaled AP and CD costs and a colored tag line from
 * skillTags. It also builds a multi-line description that walks the SkillConfig of every buff id.
 * Lua supplies the optional use condition checked by GetCodintion.
 */
using GarleDex.Utility;
using I2.Loc;
using Newtonsoft.Json;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SkillGroupConfig
{
    public enum EffectTargetType
    {
        不显示,
        敌人,
        自己,
        队友
    }
    /// <summary>
    /// 技能装备类型
    /// </summary>
    public enum SkillTag
    {
        /// <summary>
        /// GetSkillGroupIns adds each member's position to 1000001 to form both its color key and
        /// its localized text id, so inserting or reordering members shifts the key of every later
        /// member.
        /// </summary>
        单体伤害,
        群体伤害,
        穿透,
        单体治疗,
        群体治疗,
        护盾,
        免伤,
        无敌,
        无视防御,
        无视闪避,
        清除负面效果,
        吸血,
        反射,
        眩晕,
        冻结,
        即死,
        中毒,
        石化,
        流血,
        沉默,
        位移,
        传送,
        元素回响,
        仇恨增加,
        仇恨降低,
        真实伤害,
        物攻增强,
        魔攻增强,
        物防增强,
        魔防增强,
        物攻衰减,
        魔攻衰减,
        物防衰减,
        魔防衰减,
        攻速提升,
        攻速衰减,
        移速提升,
        移速衰减,
        闪避提升,
        闪避衰减,
        命中提升,
        命中衰减,
        治疗提升,
        黑洞,
        复活,
        毁灭,
        生命最大值提升,
        恢复AP,
        无视控制施法,
        无视技能释放施法,
        击退,
        麻痹,
        跳跃,
        持续伤害,
        虚弱,
        减CD
    }

    public int nameId;
    public int desciptionId;


    public FindMode findMode;//查找模式


    public string ShowName { get { return Localization.Get(nameId); } }
    public string Name;
    public string Des;//说明
    public string des { get { return Localization.Get(desciptionId); } }
    public bool combinedSkill = false;//组合技
    public List<string> emblems = new List<string>();
    public GameTypes.QualityType quality;
    public int costAP = 1;
    public SkillType type;
    /// <summary>
    /// Nested lists of SkillConfig ids; GetSkillDes describes every id in every inner list, in
    /// order.
    /// </summary>
    public List<List<string>> buffs = new List<List<string>>();
    public string IconPath;
    public float cd;
    public int stateSkillParm;

    public OnFinishDo onFinishDo;
    public Reflection reflection;
    public string specialLuaCommand;
    public bool NoAutoLookRotation;
    public bool FollowPlayerMouse;
    public bool changeHeadDir;
    public Vector3 changeDir;
    public bool rejectMiss;
    public float prepareDistance;


    public AISkillTag tag;
    public float useWeight;//使用权重
    public bool UnUseSkilling = false;//无法使用的技能
    public SkillTriggerType triggerType;//使用触发类型

    public Dictionary<int, Color> colors = new Dictionary<int, Color>();

    public List<SkillTag> skillTags = new List<SkillTag>();

    /// <summary>
    /// GetCdCost and GetApCost subtract these once for each shown level.
    /// </summary>
    public float levelCd;
    public float levelAp;

    public string SkillLuaCondtion;

    public float levelUpFactor;

    public Sprite GetIcon()
    {
        return ResourceMgr.LoadSprite(IconPath);
    }

    public EffectTargetType effectTarget;

    public Color GetQualityColor()
    {
        return ColorMgr.GetPropQuality(quality);
    }
    private Color GetInsColor(int key)
    {
        // Because the test is Count == 0, a save that yields an empty dictionary is loaded again
        // on every call; missing keys fall back to black below.
        if (colors.Count == 0)
        {
            colors = ES3.Load<Dictionary<int, Color>>(AppConst.colormarks, AppConst.MarkSave);
        }
        if (colors.ContainsKey(key))
        {
            return colors[key];
        }
        else
        {
            return Color.black;
        }
    }
    public string GetSkillGroupIns()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < skillTags.Count; i++)
        {
            var co = (int)skillTags[i];

            // Example: 穿透 is member 2, so its key is 1000003 for both its color and its label.
            var colorKey = 1000001 + co;

            sb.Append(string.Format("<color=#{0}>{1} </color>", ColorUtility.ToHtmlStringRGB(GetInsColor(colorKey)), Localization.Get(colorKey)));

        }
        // Each tag ends with a space and the line break sits inside the bold tag; with no tags
        // only the bold tags around the break remain.
        return string.Format("<b>{0}</b>", sb + "\r\n");
    }

    /// <summary>
    /// Shared by all instances; null means not yet loaded.
    /// </summary>
    public static Dictionary<string, SkillGroupConfig> skillGroup = null;
    /// <summary>
    /// 根据名字找配置
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static SkillGroupConfig GetConfig(string name)
    {
        if (skillGroup == null)
        {
            skillGroup = ES3.Load<Dictionary<string, SkillGroupConfig>>(AppConst.skillGroupsDic, AppConst.SkillGroupSave);
        }
        // A null name, or a load that left the dictionary null, throws inside the try; the name is
        // logged and null is returned, the same result as for an unknown name.
        try
        {
            if (skillGroup.ContainsKey(name))
                return skillGroup[name];
        }
        catch (Exception)
        {
            Debug.LogError(name);
        }
        return null;
    }

    public SkillGroupConfig()
    {
         emblems = new List<string>();
        buffs = new List<List<string>>();
        costAP = 1;
    }

    /// <summary>
    /// 技能的实际AP消耗
    /// </summary>
    /// <returns></returns>
    public double GetApCost(int showLv = 0)
    {
        // Example: costAP 5, levelAp 0.6 and showLv 3 give 3.2, rounded to 3; the floor of 0 keeps
        // high levels from going negative. The value is always whole despite the double return
        // type.
        return Mathf.RoundToInt(Mathf.Max(0, costAP - levelAp * showLv));
    }

    public float GetCdCost(int showLv = 0)
    {
        // Example: cd 10 and levelCd 1.5 give 4 at showLv 4, and 0 from showLv 7 on, where 10 −
        // 10.5 is clamped.
        return Mathf.Max(0, cd - levelCd * showLv);
    }
    /// <summary>
    /// Replaces the cache unconditionally; once loaded, GetConfig never reloads by itself.
    /// </summary>
    public static void ReloadSkillGroupConfig()
    {
        skillGroup = ES3.Load<Dictionary<string, SkillGroupConfig>>(AppConst.skillGroupsDic, AppConst.SkillGroupSave);
    }

    /// <summary>
    /// 获取技能的使用条件文字描述
    /// </summary>
    /// <returns></returns>
    public string GetSkillDes(int showLv = 0, BattleSkillTimer battleSkillTimer = null)
    {

        StringBuilder sb = new StringBuilder();
        var config = this;
        sb.AppendLine(string.Format(Localization.Get(90082), (config.GetCdCost(showLv))));
        sb.AppendLine(string.Format(Localization.Get(90083), (config.GetApCost(showLv))));
        if (config.triggerType == SkillTriggerType.DirectionTrigger)
        {
            sb.AppendLine(Localization.Get(90084));
        }
        else if (config.triggerType == SkillTriggerType.DirectionTriggerWhenNoControlling)
        {
            sb.AppendLine(Localization.Get(90085));
        }
        if (config.FollowPlayerMouse)
        {
            sb.AppendLine(Localization.Get(90086));
        }
        if (config.rejectMiss)
        {
            sb.AppendLine(Localization.Get(90087));
        }
        for (int i = 0; i < config.buffs.Count; i++)
        {
            for (int j = 0; j < config.buffs[i].Count; j++)
            {
                SkillConfig temp = ConfigInfo.GetSkillConfig(config.buffs[i][j]);
                // Timer buffs get a duration line first. A hotTime of exactly 1 uses the short
                // format; otherwise the line also shows totalTime divided by hotTime, rounded to
                // three decimals, along with hotTime.
                if (temp.buffType == BuffType.Timer)
                {
                    //持续性技能

                    if (temp.hotTime == 1)
                    {
                        sb.AppendLine(string.Format(Localization.Get(90088), temp.ShowName, temp.totalTime));
                    }
                    else
                    {
                        sb.AppendLine(string.Format(Localization.Get(90089), temp.ShowName, temp.totalTime, Math.Round(temp.totalTime / temp.hotTime, 3), temp.hotTime));
                    }
                    CreateSkillConfigDes(temp, sb, battleSkillTimer, showLv);
                }
                else if (temp.buffType == BuffType.OneTime)
                {
                    CreateSkillConfigDes(temp, sb, battleSkillTimer, showLv);
                }
                else
                {
                    // Buff types other than Timer and OneTime show only their name and localized
                    // description.
                    sb.AppendLine(string.Format(Localization.Get(90090), temp.ShowName, temp.des));
                }
            }
        }
        return sb.ToString();

    }

    /// <summary>
    /// 生成技能描述
    /// </summary>
    /// <param name="skc"></param>
    /// <param name="sb"></param>
    /// <param name="bst"></param>
    /// <param name="showLv"></param>
    private void CreateSkillConfigDes(SkillConfig skc, StringBuilder sb, BattleSkillTimer bst, int showLv)
    {
        if (skc.useInstructions)
        {
            // Returning here also skips the Lua description below, so a skill with useInstructions
            // set and no instruction list shows neither.
            if (skc.skillInstructions == null)
                return;
            for (int k = 0; k < skc.skillInstructions.Count; k++)
            {
                InstructionConfig ri = skc.skillInstructions[k];
                sb.Append(skc.GetInstructionDescriptions(skc, ri, bst, showLv, levelUpFactor));
            }
        }
        if (skc.useLuaInstructions)
        {
            sb.AppendLine(skc.des);
        }
    }

    /// <summary>
    /// A null or empty condition means the skill is always usable; otherwise the Lua condition from
    /// LuaSumlator decides, given the caster and its skill timer.
    /// </summary>
    public bool GetCodintion(CharacterBattleCtrl self, BattleSkillTimer timer)
    {
        if (string.IsNullOrEmpty(SkillLuaCondtion))
        {
            return true;
        }
        return LuaSumlator.GetConditinoFunction(SkillLuaCondtion).Invoke(self, timer);
    }
    public PropConfig GetMatchProp()
    {
        // Linear scan that returns the first prop whose Name equals this group's Name, or null if
        // none matches.
        foreach (var item in ConfigInfo.Props)
        {
            if (Name.Equals(item.Value.Name))
            {
                return item.Value;
            }
        }
        return null;
    }
}
