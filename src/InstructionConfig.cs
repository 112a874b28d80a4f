/*
 * Defines the battle instructions that skills are built from. An abstract base holds the caster,
 * target, skill level and a per-skill, per-target scratch cache, and there is one subclass per
 * InstructionType. Configured templates are loaded once from an ES3 save and indexed by type in
 * GetInstrctionConfig, while GetInstrction creates blank instances by type. Each GetCopy clones
 * configured fields into a fresh object; Enter and Exit then apply and undo the effect on from or
 * to. Most subclasses hand Enter to a Lua function found through LuaSumlator, passing themselves;
 * a few change battle state directly in C#.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 技能指令配置
/// </summary>
public abstract class InstructionConfig
{
    /// <summary>
    /// Set by GetInstrction after construction and copied by every GetCopy. GetInstrctionConfig
    /// uses it as the key to find this instruction's template.
    /// </summary>
    public InstructionType InstructionType;
    /// <summary>
    /// Growth per skill level, combined with skillLevel in GetSkillLevelFactor.
    /// </summary>
    public double levelFactor;
    public int skillLevel;
    /// <summary>
    /// GetCopy copies neither caster nor target, nor fly, Des, skillConfig, count or the cache. A
    /// copy therefore starts with them unset, and the caller must assign from and to before Enter.
    /// </summary>
    public CharacterBattleCtrl from;
    public CharacterBattleCtrl to;
    /// <summary>
    /// 飞行物
    /// </summary>
    public GameObject fly;


    /// <summary>
    /// Format string for descriptions. AddAp reads it from the loaded template rather than from its
    /// own instance.
    /// </summary>
    public string Des;

    public SkillConfig skillConfig;

    public int count;

    public abstract string GetDescriptions(CharacterBattleCtrl owner = null);
    /// <summary>
    /// 获取配置拷贝
    /// </summary>
    /// <returns></returns>
    public abstract InstructionConfig GetCopy();

    /// <summary>
    /// 缓存有些指令需要使用 比如计算减少的攻击力然后再回复，但是这个减少值需要一个中间缓存
    /// 只是一个指令，也就是说这个地方保存了所有的变化值，为了不混乱， 给个字典存储
    /// </summary>
    public Dictionary<SkillConfig, Dictionary<CharacterBattleCtrl, double>> tempsCaches = new Dictionary<SkillConfig, Dictionary<CharacterBattleCtrl, double>>();

    /// <summary>
    /// Stores a value for the skill and target pair, creating the inner dictionary on first use and
    /// overwriting any earlier value: storing 5 and then 8 for the same pair leaves 8. The cache
    /// lives on this instance, so separate objects made by GetCopy do not share entries.
    /// </summary>
    public void AddIntoCache(SkillConfig skillConfig, CharacterBattleCtrl target, double value)
    {
        if (!tempsCaches.ContainsKey(skillConfig))
        {
            tempsCaches.Add(skillConfig, new Dictionary<CharacterBattleCtrl, double>());
        }
        if (!tempsCaches[skillConfig].ContainsKey(target))
        {
            tempsCaches[skillConfig].Add(target, value);
        }
        else
        {
            tempsCaches[skillConfig][target] = value;
        }
    }

    /// <summary>
    /// Returns 0 when either key is missing, so a missing entry reads the same as a stored 0.
    /// </summary>
    public double GetIntoCache(SkillConfig skillConfig, CharacterBattleCtrl target)
    {
        if (tempsCaches.ContainsKey(skillConfig))
        {
            if (tempsCaches[skillConfig].ContainsKey(target))
            {
                return tempsCaches[skillConfig][target];
            }
        }
        return 0;
    }

    /// <summary>
    /// Removes only the target's entry and ignores a missing pair. The skill's inner dictionary
    /// stays even when it becomes empty.
    /// </summary>
    public void RemoveCache(SkillConfig skillConfig, CharacterBattleCtrl target)
    {

        if (tempsCaches.ContainsKey(skillConfig))
            if (tempsCaches[skillConfig].ContainsKey(target))
            {
                tempsCaches[skillConfig].Remove(target);
            }

    }
    /// <summary>
    /// The base hooks do nothing. Overrides call them before their own work, except God, which
    /// checks its filter first.
    /// </summary>
    public virtual void Enter()
    {

    }

    public virtual void Exit()
    {

    }

    /// <summary>
    /// Computes 1 + skillLevel × levelFactor in float. skillLevel 3 with levelFactor 0.1 gives 1.3,
    /// and skillLevel 0 gives exactly 1 whatever levelFactor is.
    /// </summary>
    public float GetSkillLevelFactor()
    {
        return 1 + skillLevel * (float)levelFactor;

    }

    /// <summary>
    /// 适配Lua 
    /// </summary>
    /// <returns></returns>

    public static InstructionConfig GetInstrction(InstructionType type)
    {
        InstructionConfig value = null;
        // Each case creates a new instance with only default field values; configured numbers come
        // from the template or from GetCopy. The enum value RemoveDeBuff maps to the class
        // RemoveDebuff.
        switch (type)
        {
            case InstructionType.EffectFromAtt:
                value = new EffectFromAtt();
                break;
            case InstructionType.EffectToAtt:
                value = new EffectToAtt();
                break;
            case InstructionType.EffectFromAttPrecent:
                value = new EffectFromAttPrecent();
                break;
            case InstructionType.EffectToAttPrecent:
                value = new EffectToAttPrecent();
                break;
            case InstructionType.ATKCommon:
                value = new ATKCommon();
                break;
            case InstructionType.ElementCommon:
                value = new ElementCommon();
                break;
            case InstructionType.ElementATKCom:
                value = new ElementATKCom();
                break;
            case InstructionType.MAGCommon:
                value = new MAGCommon();
                break;
            case InstructionType.CureCommon:
                value = new CureCommon();
                break;
            case InstructionType.ATKWithAtt:
                value = new ATKWithAtt();
                break;
            case InstructionType.MAGElementWithAtt:
                value = new MAGElementWithAtt();
                break;
            case InstructionType.AddForce:
                value = new AddForce();
                break;
            case InstructionType.God:
                value = new God();
                break;
            case InstructionType.CureWithAttribute:
                value = new CureWithAttribute();
                break;
            case InstructionType.EffectHatred:
                value = new EffectHatred();
                break;
            case InstructionType.AddForceByDistance:
                value = new AddForceByDistance();
                break;
            case InstructionType.RemoveDeBuff:
                value = new RemoveDebuff();
                break;
            case InstructionType.AddControllingBuff:
                value = new AddControllingBuff();
                break;
            case InstructionType.ATKCommonWithOutADV:
                value = new ATKCommonWithOutADV();
                break;
            case InstructionType.MAGCommonWithOutADV:
                value = new MAGCommonWithOutADV();
                break;
            case InstructionType.DirDead:
                value = new DirDead();
                break;

            case InstructionType.DirCostHp:
                value = new DirCostHp();
                break;
            case InstructionType.DirCostHpPercent:
                value = new DirCostHpPercent();
                break;
            case InstructionType.DirHealHpPercent:
                value = new DirHealHpPercent();
                break;
            case InstructionType.AddShield:
                value = new AddShield();
                break;
            case InstructionType.AddShieldWithMAG:
                value = new AddShieldWithMAG();
                break;
            case InstructionType.AddAp:
                value = new AddAp();
                break;
            case InstructionType.TrapCost:
                value = new TrapCost();
                break;
            case InstructionType.Relive:
                value = new Relive();
                break;
            case InstructionType.BlackHole:
                value = new BlackHole();
                break;
            default:
                break;
        }
        // Stamping the type lets the blank instance later find its template by type.
        value.InstructionType = type;

        return value;
    }


    /// <summary>
    /// Raw templates as saved, keyed by save key. InstructionConfigs indexes the same objects by
    /// their InstructionType.
    /// </summary>
    public static Dictionary<string, InstructionConfig> instructions = new Dictionary<string, InstructionConfig>();
    public static Dictionary<InstructionType, InstructionConfig> InstructionConfigs = new Dictionary<InstructionType, InstructionConfig>();
    public static InstructionConfig GetInstrctionConfig(InstructionType type)
    {
        // Loads once when the cache is empty. If several saved entries share a type, only the
        // first one enumerated is kept in InstructionConfigs.
        if (instructions.Count == 0)
        {
            instructions = ES3.Load<Dictionary<string, InstructionConfig>>(AppConst.instructionDic, AppConst.InstructionSave);
            foreach (var item in instructions)
            {
                if (!InstructionConfigs.ContainsKey(item.Value.InstructionType))
                {
                    InstructionConfigs.Add(item.Value.InstructionType, item.Value);

                }
            }
        }

        // Throws KeyNotFoundException for a type with no saved template. The result is the shared
        // template object itself, so changing it changes every later lookup; GetCopy gives a
        // per-use instance.
        var value = InstructionConfigs[type];


        return value;
    }
}
/// <summary>
/// Trap effect whose work is done by the Lua function ITrapCost, which receives the whole instance,
/// including usePercent, value and damageType.
/// </summary>
public class TrapCost : InstructionConfig
{
    public bool usePercent;
    public float value;
    /// <summary>
    /// ""Inherent"
    /// "FireDamage"
    /// "WaterDamage"
    /// "EarthDamage"
    /// "WindDamage"
    /// "ElectricDamage"
    /// "ADamage",
    /// "MDamage", 魔法伤害
    /// "Pure"纯伤害",
    /// "Cost",HP消耗
    /// "Penalty",扣除黄金"}}}
    /// </summary>
    public string damageType;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        string des = "";
        var instructionConfig = InstructionConfig.GetInstrctionConfig(InstructionType);
        return des;
    }

    /// <summary>
    /// Copies the base level numbers and the three trap fields. Caster and target are left for the
    /// caller.
    /// </summary>
    public override InstructionConfig GetCopy()
    {
        return new TrapCost()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            usePercent = usePercent,
            value = value,
            damageType = damageType
        };
    }

    public override void Enter()
    {
        base.Enter();
        // If LuaSumlator finds no function under that name, Enter does nothing beyond the base
        // call. The same pattern holds for every Lua-backed instruction below.
        var func = LuaSumlator.GetFunction("ITrapCost");
        if (func != null)
        {
            func.Invoke(new object[] { this });

        }
    }
}
/// <summary>
/// Changes AP through the Lua function IAddAp, while its description text is built here in C#.
/// </summary>
public class AddAp : InstructionConfig
{
    /// <summary>
    /// 是否是使用百分比
    /// </summary>
    public bool usePercent;
    public float value;

    public override InstructionConfig GetCopy()
    {
        return new AddAp()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            usePercent = usePercent,
            value = value
        };


    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {

        string des = "";
        var instructionConfig = InstructionConfig.GetInstrctionConfig(InstructionType);
        {
            // Uses the template's Des as the format string: {0} is localized text picked by the
            // sign of value, {1} the amount and {2} a percent sign or nothing. With usePercent,
            // 0.125 shows as 12.5 followed by %. Without it, 3.7 shows as 3, because the cast to
            // int truncates toward zero.
            var showvalue = value >= 0 ? Localization.Get(200122) : Localization.Get(90603);
            var showMutil = usePercent ? (Math.Round((value * 100), 2).ToString()) : ((int)value).ToString();
            var showUserPercent = usePercent ? "%" : "";
            des = string.Format(instructionConfig.Des, showvalue, showMutil, showUserPercent);
        }

        return des;
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IAddAp");
        if (func != null)
        {
            func.Invoke(new object[] { this });

        }
    }
}
/// <summary>
/// Shield driven by magic. fixedCost, preLevelIncreament and factor are copied and handed, inside
/// the instance, to the Lua function IAddShieldWithMAG; this class does no arithmetic on them.
/// </summary>
public class AddShieldWithMAG : InstructionConfig
{
    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new AddShieldWithMAG()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor
        };
    }
    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IAddShieldWithMAG");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}

/// <summary>
/// 增加护盾
/// </summary>
public class AddShield : InstructionConfig
{
    /// <summary>
    /// True puts the shield on the caster, false on the target.
    /// </summary>
    public bool AddToSelf;
    public float shieldValue;

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new AddShield()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
            shieldValue = shieldValue,

        };
    }
    public override void Enter()
    {
        base.Enter();
        // The amount is shieldValue × the caster's level × GetSkillLevelFactor, using
        // from.info.level even when the shield goes to the target. For example, shieldValue 10,
        // caster level 5, skillLevel 2 and levelFactor 0.5 give 10 × 5 × 2 = 100. Both branches
        // need from; the target branch also needs to.
        if (AddToSelf)
        {
            var temp = shieldValue * from.info.level * GetSkillLevelFactor();
            from.ShieldHp.Value += temp;
        }
        else
        {
            var temp = shieldValue * from.info.level * GetSkillLevelFactor();
            to.ShieldHp.Value += temp;
        }
    }
}

/// <summary>
/// 根据%比例回复指令
/// </summary>
public class DirHealHpPercent : InstructionConfig
{
    /// <summary>
    /// Percent heal settings, passed with the instance to the Lua function IDirHealHpPercent, which
    /// applies them.
    /// </summary>
    public bool AddToSelf;
    public float percent;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new DirHealHpPercent()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
            percent = percent,

        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IDirHealHpPercent");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}
/// <summary>
/// 根据%比例扣血
/// </summary>
public class DirCostHpPercent : InstructionConfig
{
    /// <summary>
    /// Percent HP loss settings, passed with the instance to the Lua function IDirCostHpPercent.
    /// </summary>
    public bool AddToSelf;
    public float percent;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new DirCostHpPercent()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
            percent = percent,

        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IDirCostHpPercent");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}
/// <summary>
/// 耗血
/// </summary>
public class DirCostHp : InstructionConfig
{
    /// <summary>
    /// Flat HP loss amount and side, passed with the instance to the Lua function IDirCostHp.
    /// </summary>
    public bool AddToSelf;
    public float value;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new DirCostHp()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
            value = value,

        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IDirCostHp");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}
/// <summary>
/// 直接使目标死亡
/// </summary>
public class DirDead : InstructionConfig
{
    /// <summary>
    /// Chooses caster or target for the Lua function IDirDead, which receives the instance.
    /// </summary>
    public bool AddToSelf;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new DirDead()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IDirDead");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}

/// <summary>
/// Magic attack coefficients passed with the instance to the Lua function IMAGCommonWithOutADV.
/// GetCopy carries all three of them over.
/// </summary>
public class MAGCommonWithOutADV : InstructionConfig
{
    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;

    public override void Enter()
    {
        {
            base.Enter();
            var func = LuaSumlator.GetFunction("IMAGCommonWithOutADV");
            if (func != null)
            {
                func.Invoke(new object[] { this });
            }
        }
    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new MAGCommonWithOutADV()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            preLevelIncreament = preLevelIncreament,
            fixedCost = fixedCost,
            factor = factor,
        };
    }
}
/// <summary>
/// Physical attack coefficients passed with the instance to the Lua function IATKCommonWithOutADV.
/// GetCopy carries all three of them over.
/// </summary>
public class ATKCommonWithOutADV : InstructionConfig
{
    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new ATKCommonWithOutADV()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            preLevelIncreament = preLevelIncreament,
            fixedCost = fixedCost,
            factor = factor,
        };
    }

    public override void Enter()
    {

        {
            base.Enter();
            var func = LuaSumlator.GetFunction("IATKCommonWithOutADV");
            if (func != null)
            {
                func.Invoke(new object[] { this });
            }
        }
    }
}
/// <summary>
/// 增加控制buff
/// </summary>
public class AddControllingBuff : InstructionConfig
{
    public bool AddToSelf;

    public override InstructionConfig GetCopy()
    {
        return new AddControllingBuff()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            AddToSelf = AddToSelf,
        };
    }

    public override void Enter()
    {
        base.Enter();

        // Controlling is a counter, so overlapping control effects stack: two active instructions
        // leave it at 2, and one Exit brings it back to 1. Exit has to follow Enter once, with the
        // same AddToSelf, from and to, or the count drifts.
        if (AddToSelf)
        {
            from.Controlling++;

        }
        else
        {
            to.Controlling++;
        }
    }
    /// <summary>
    /// Undoes Enter by lowering the same side's counter.
    /// </summary>
    public override void Exit()
    {
        base.Exit();
        if (AddToSelf)
        {
            from.Controlling--;

        }
        else
        {
            to.Controlling--;
        }
    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }
}

/// <summary>
/// 移除所有负面buff
/// </summary>
public class RemoveDebuff : InstructionConfig
{
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new RemoveDebuff()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
        };
    }

    public override void Enter()
    {
        base.Enter();
        // Acts on the target only, so to must be set. There is no Exit override, so removed
        // debuffs are not restored.
        to.RemoveAllDebuff();
    }
}
/// <summary>
/// 根据距离添加力
/// </summary>
public class AddForceByDistance : InstructionConfig
{
    /// <summary>
    /// Distance-based push settings, passed with the instance to the Lua function
    /// IAddForceByDistance.
    /// </summary>
    public bool useReverse;
    public float forceValue;

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new AddForceByDistance()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            forceValue = forceValue,
            useReverse = useReverse
        };
    }
    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IAddForceByDistance");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}
/// <summary>
/// 添加仇恨
/// </summary>
public class EffectHatred : InstructionConfig
{
    public float value;
    //这个效果给目标还是执行自己
    public bool addToTarget;

    public override InstructionConfig GetCopy()
    {
        return new EffectHatred()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            value = value,
            addToTarget = addToTarget

        };



    }

    public override void Enter()
    {

        base.Enter();

        // Adds value × GetSkillLevelFactor to the chosen side's hatred: 50 with skillLevel 2 and
        // levelFactor 0.25 adds 75. Exit does not take it back, so the hatred stays after the
        // instruction ends.
        if (addToTarget)
        {
            SimBattle.AddHatredInfo(to, value * GetSkillLevelFactor());

        }
        else
        {
            SimBattle.AddHatredInfo(from, value * GetSkillLevelFactor());

        }


    }

    public override void Exit()
    {
        base.Exit();
    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }
}

/// <summary>
/// Heal scaled by the character attribute named in fieldName. All five settings are passed with the
/// instance to the Lua function ICureWithAttribute.
/// </summary>
public class CureWithAttribute : InstructionConfig
{
    /// <summary>
    /// 指令中包含的角色属性名称
    /// </summary>
    public string fieldName;

    /// <summary>
    /// 设定中的属性生效的系数
    /// </summary>
    public double fieldFactor;

    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;
    public override InstructionConfig GetCopy()
    {
        return new CureWithAttribute()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fieldName = fieldName,
            fieldFactor = fieldFactor,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor
        };
    }


    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("ICureWithAttribute");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }
}
/// <summary>
/// 无敌指令
/// </summary>
public class God : InstructionConfig
{
    public bool addToTarget;
    public BuffEffectType BuffEffectType;
    /// <summary>
    /// 复制了一个新的配置
    /// </summary>
    /// <returns></returns>
    public override InstructionConfig GetCopy()
    {
        return new God()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            addToTarget = addToTarget,
            BuffEffectType = BuffEffectType
        };
    }

    public override void Enter()
    {
        // When FiltterEffect returns true for this BuffEffectType, Enter stops before base.Enter
        // and before raising isGod.
        if (InstrctionEffectUtility.FiltterEffect(this, BuffEffectType) == true)
        {
            return;
        }

        base.Enter();
        // isGod counts overlapping effects, so one ending leaves the others in force.
        to.isGod++;
    }

    public override void Exit()
    {
        base.Exit();
        // Exit tolerates a missing target and never takes isGod below zero.
        if (to != null)
        {

            if (to.isGod == 0)
            {
                return;
            }

            to.isGod--;
        }

    }

    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }
}
/// <summary>
/// Push settings: force, a direction vector and flags choosing self and facing directions. All of
/// them reach the Lua function IAddForce inside the instance.
/// </summary>
public class AddForce : InstructionConfig
{
    /// <summary>
    /// 移动的力
    /// </summary>
    public double force;
    //进攻的方向
    public Vector3 direction;

    public bool addSelf;

    public bool useToForwardDir;
    public bool useFromFrowardDir;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new AddForce()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            force = force,
            direction = direction,
            addSelf = addSelf,
            useToForwardDir = useToForwardDir,
            useFromFrowardDir = useFromFrowardDir
        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IAddForce");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }


    }
}
/// <summary>
/// 属性魔法攻击
/// </summary>
public class MAGElementWithAtt : InstructionConfig
{
    /// <summary>
    /// 指令中包含的角色属性名称
    /// </summary>
    public string fieldName;

    /// <summary>
    /// 设定中的属性生效的系数
    /// </summary>
    public double fieldFactor;

    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;

    /// <summary>
    /// Copied by GetCopy with the other coefficients and passed with the instance to the Lua
    /// function IMAGElementWithAtt.
    /// </summary>
    public string elementName;




    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new MAGElementWithAtt()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fieldName = fieldName,
            fieldFactor = fieldFactor,
            elementName = elementName,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor
        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IMAGElementWithAtt");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}

/// <summary>
/// Attack scaled by the attribute named in fieldName. Its settings are passed with the instance to
/// the Lua function IATKWithAtt.
/// </summary>
public class ATKWithAtt : InstructionConfig
{
    /// <summary>
    /// 指令中包含的角色属性名称
    /// </summary>
    public string fieldName;

    /// <summary>
    /// 设定中的属性生效的系数
    /// </summary>
    public double fieldFactor;

    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;
    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new ATKWithAtt()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fieldName = fieldName,
            fieldFactor = fieldFactor,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor
        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("IATKWithAtt");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}



/// <summary>
/// Flat heal coefficients, passed with the instance to the Lua function ICureCommon.
/// </summary>
public class CureCommon : InstructionConfig
{
    /// <summary>
    /// 固定的计算系数
    /// </summary>
    public double fixedCost;

    /// <summary>
    /// 一个技能随着等级的增减系数
    /// </summary>
    public double preLevelIncreament;

    /// <summary>
    /// 公式的多少分之一了
    /// </summary>
    public double factor;



    public override string GetDescriptions(CharacterBattleCtrl owner)
    {
        throw new System.NotImplementedException();
    }

    public override InstructionConfig GetCopy()
    {
        return new CureCommon()
        {
            InstructionType = this.InstructionType,
            skillLevel = skillLevel,
            levelFactor = levelFactor,
            fixedCost = fixedCost,
            preLevelIncreament = preLevelIncreament,
            factor = factor

        };
    }

    public override void Enter()
    {
        base.Enter();
        var func = LuaSumlator.GetFunction("ICureCommon");
        if (func != null)
        {
            func.Invoke(new object[] { this });
        }
    }
}
