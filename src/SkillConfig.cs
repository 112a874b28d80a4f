/*
 * Holds one skill's configuration: localized text, targeting and buff kinds, timing, screen-effect
 * and sound settings, and a list of instruction objects. OnSkillEnter runs a cast in a fixed
 * order: it binds caster, target, level data and this config into each instruction and calls Exit
 * on all, then the Lua exit function, then Enter on all, then the Lua entry function, and when
 * both units exist it spawns the prefab and plays the sound. OnSkillExit repeats only the exit
 * half and may remove the effect, and the GetInstructionDescriptions overloads render the
 * instructions as level-scaled text.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static GameTypes;

/// <summary>
/// The constructor only makes the four string lists non-null; skillInstructions is created at its
/// declaration.
/// </summary>
public class SkillConfig
{
    /// <summary>
    /// 翻译后的名字id
    /// </summary>
    public int nameId;

    /// <summary>
    /// 翻译后的描述id
    /// </summary>
    public int desciptionId;

    /// <summary>
    /// Both text properties call Localization on every read rather than caching the result.
    /// </summary>
    public string ShowName { get { return Localization.Get(nameId); } }
    public string des { get { return Localization.Get(desciptionId); } }


    //------遗留字段------
    public bool IsConst = false;

    /// <summary>
    /// 是否是debuff 此字段没有用，应该不再使用，在effectType中有表意
    /// </summary>
    public bool IsDebuff;
    public List<string> combineProps;

    //受伤值
    public float HurtedValue = 0f;

    //------old字段结束--------------


    public string Id;

    /// <summary>
    /// In the percent attribute descriptions, EnchantSkill shows an instruction value as it is,
    /// while any other type shows its offset from 1.
    /// </summary>
    public SkillType type;

    public string Desc;

    /// <summary>
    /// Names the Lua functions used on a cast: the id itself on entry and the id plus "OnExit" on
    /// exit.
    /// </summary>
    public string SkillModelId;

    /// <summary>
    /// 技能属性
    /// </summary>
    public string Attribute;

    public double Modify;

    /// <summary>
    /// A resource path; when set, OnSkillEnter broadcasts it for spawning, and OnSkillExit, with
    /// useEffectTime, destroys a child of the caster named after it.
    /// </summary>
    public string Prefab;

    /// <summary>
    /// Passed to the sound player as its second argument when the skill sound plays.
    /// </summary>
    public bool IsChild;

    /// <summary>
    /// 特效施放的位置挂在谁身上
    /// </summary>
    public string followPos;

    public Vector3 localPos;

    public Sprite icon;

    /// <summary>
    /// 用与显示在图标上的图标名字
    /// </summary>
    public string iconPath;

    /// <summary>
    /// 是否在状态栏上显示
    /// </summary>
    public bool isShow;

    /// <summary>
    /// 加血dot 加debuff dot类型等
    /// 这些类型只能表现在客户端，不需要服务端参与，效果指令会让单位的状态发生改变
    /// </summary>
    public BuffType buffType;

    /// <summary>
    /// 作用的范围类型
    /// </summary>
    public BuffEffectType effectType;

    /// <summary>
    /// 分几段用几秒就发一次
    /// </summary>
    public int hotTime;

    /// <summary>
    /// 和SystemSkillConfig时间匹配
    /// </summary>
    public float totalTime;

    /// <summary>
    /// When true, OnSkillExit removes the effect object found under the caster by the Prefab-based
    /// name.
    /// </summary>
    public bool useEffectTime;

    /// <summary>
    /// 作用范围内满足任意条件之一
    /// </summary>
    public List<string> conditionBuffs;

    /// <summary>
    /// 执行效果
    /// </summary>
    public List<string> opeation;

    /// <summary>
    /// 触发条件列表
    /// </summary>
    public List<string> triggerBuffs;

    //--------effectTime 效果--------
    #region specific effect

    //----冰冻----
    /// <summary>
    /// 是否有冰冻效果
    /// </summary>
    public bool UseFreezen;
    //冰冻时间
    public float FreenTime;
    //冰冻力度
    public float FreenPower;

    //----时间缩放----
    public bool UseTimeScaler;
    //时间缩放时间
    public float ScalerTime;
    //时间缩放力度
    public float ScalerPower;

    //----屏幕震动----
    /// <summary>
    /// 是否有屏幕震动效果
    /// </summary>
    public bool UseScreenShake;
    /// <summary>
    /// 屏幕震动时间
    /// </summary>
    public float ScreenShakeTime;
    //震动强度
    public float ScreenShakePower;
    /// <summary>
    /// 震动频率 （震动的范围）
    /// </summary>
    public int ScreenShakeNum;
    /// <summary>
    /// 震动的随机性
    /// </summary>
    public float Randomness;

    //----指定屏幕效果（指定帧数动画）----

    /// <summary>
    /// 是否有指定屏幕特效
    /// </summary>
    public bool UseScreenScaler;

    /// <summary>
    /// 动画的等级
    /// </summary>
    public float ScalerLevel;

    /// <summary>
    /// 动画的持续时间
    /// </summary>
    public float ScalerScreenTime;
    /// <summary>
    /// 动画的频率
    /// </summary>
    public float ScalerFPS; //动画表现的速度

    #endregion
    #region 音效
    /// <summary>
    /// 音频
    /// </summary>
    public string skillSound;

    /// <summary>
    /// Above 0 a random variant is chosen: with skillSound "hit" and soundNum 3 the clip is "hit1",
    /// "hit2" or "hit3"; 0 plays "hit" itself.
    /// </summary>
    public int soundNum;

    /// <summary>
    /// Pitch and base volume handed to the sound pool; the volume may then be scaled by 0.6
    /// depending on the caster.
    /// </summary>
    public float soundPitch = 1f;
    public float soundVolume = 1f;


    #endregion

    //技能指令
    public List<InstructionConfig> skillInstructions = new List<InstructionConfig>();

    /// <summary>
    /// The C# instruction list and the Lua functions can both run for one cast, C# first in each
    /// half.
    /// </summary>
    public bool useInstructions;
    public bool useLuaInstructions = true;

    //怪物翻译的字段
    public string Name;
    public GameTypes.QualityType quality;

    //技能时间/持续时间的比例
    public float pretime { get { return totalTime / hotTime; } }

    public SkillConfig()
    {
        conditionBuffs = new List<string>();
        triggerBuffs = new List<string>();
        combineProps = new List<string>();
        opeation = new List<string>();
    }

    /// <summary>
    /// 获取图标
    /// </summary>
    /// <returns></returns>
    public Sprite GetIcon()
    {
        // Loads by iconPath on each call; the icon field is neither read nor set here.
        return ResourceMgr.LoadSprite(iconPath);
    }

    /// <summary>
    /// 技能施放时执行指令(只要在对应的技能时间上有奖励就执行)
    /// </summary>
    public void OnSkillEnter(BattleInfoTransition battleInfoTransition)
    {
        // from or to may be null: that skips the prefab and sound steps below but not the
        // instruction or Lua calls.
        CharacterBattleCtrl from = battleInfoTransition.from;
        CharacterBattleCtrl to = battleInfoTransition.to;
        GameObject go = battleInfoTransition.fly;

        //执行指令前退出上一次的指令
        if (useInstructions)
        {
            // Each instruction is exited first, with this cast's caster, target, level and config
            // already bound; fly is only set in the enter pass below.
            for (int i = 0; i < skillInstructions.Count; i++)
            {
                var instruction = skillInstructions[i];
                instruction.from = from;
                instruction.to = to;
                instruction.skillLevel = battleInfoTransition.skillLv;
                instruction.levelFactor = battleInfoTransition.levelFactor;
                instruction.skillConfig = this;
                instruction.Exit();
            }
        }

        if (useLuaInstructions)
        {
            // The exit function is looked up by name, e.g. "Fireball" becomes "FireballOnExit"; a
            // missing function is skipped, and exceptions from this call are not caught here.
            var func = LuaSumlator.GetFunction(SkillModelId + "OnExit");
            if (func != null)
            {
                func.Invoke(from, to, this);
            }
        }

        // Second pass over the same list in the same order; the same instruction objects are
        // reused on every cast, so their bound fields hold only the latest cast's values.
        if (useInstructions)
        {
            for (int i = 0; i < skillInstructions.Count; i++)
            {
                var instruction = skillInstructions[i];
                instruction.from = from;
                instruction.to = to;
                instruction.fly = go;
                instruction.skillLevel = battleInfoTransition.skillLv;
                instruction.levelFactor = battleInfoTransition.levelFactor;
                instruction.skillConfig = this;
                instruction.Enter();
            }
        }

        if (useLuaInstructions)
        {
            var func = LuaSumlator.GetFunction(SkillModelId);
            if (func != null)
            {
                // Exceptions from the entry Lua function are logged and swallowed, so the prefab
                // and sound steps still run.
                try
                {
                    func.Invoke(from, to, this, go, battleInfoTransition);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
        // Both units are needed from here on, because the effect broadcast uses both game objects.
        if (from == null || to == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(Prefab))
        {
            // Broadcasts SwampEffect with this config, the caster and target objects and the
            // loaded prefab.
            FacadeMgr.BoardMessage(Commands.SwampEffect, this, from.gameObject, to.gameObject, ResourceMgr.Load<GameObject>(Prefab), this);
        }
        if (!string.IsNullOrEmpty(skillSound))
        {
            // Volume rules: a MAG caster is scaled by 0.6; a controlled caster gets priority 1, a
            // boss 2, and any other caster keeps 128 but is scaled by 0.6 again, so an
            // uncontrolled non-boss MAG with soundVolume 1 plays at 0.36.
            float volume = soundVolume;
            int audioPriority = 128;
            if (from != null)
            {

                if (from.info.job == JobType.MAG)
                {
                    volume = volume * 0.6f;
                }
                if (from.isCtrl.Value)
                {
                    audioPriority = 1;
                }
                else if (from.isBoss)
                {
                    audioPriority = 2;
                }
                else
                {
                    volume = volume * 0.6f;
                }
            }


            // Random.Range on ints excludes the upper bound, so the suffix runs from 1 to soundNum
            // inclusive; the sound is placed at the battle's audio listener.
            SoundManager.PlayEffectUsePool(skillSound + (soundNum == 0 ? "" : Random.Range(1, soundNum + 1).ToString()), IsChild, SimBattle.AudioListener().transform, soundPitch, volume, true, false, audioPriority);
        }
    }

    /// <summary>
    /// Runs the exit half of OnSkillEnter for a skill that ends (instructions, then Lua exit
    /// function), without fly; with useEffectTime and a Prefab it also destroys the caster's child
    /// effect, and it plays no sound.
    /// </summary>
    public void OnSkillExit(CharacterBattleCtrl from, CharacterBattleCtrl to, int skillLv, float levelFactor)
    {

        if (useInstructions)
        {
            for (int i = 0; i < skillInstructions.Count; i++)
            {
                var instruction = skillInstructions[i];
                instruction.from = from;
                instruction.to = to;
                instruction.skillLevel = skillLv;
                instruction.levelFactor = levelFactor;
                instruction.skillConfig = this;
                instruction.Exit();
            }
        }

        if (useLuaInstructions)
        {
            var func = LuaSumlator.GetFunction(SkillModelId + "OnExit");
            if (func != null)
            {
                func.Invoke(from, to, this);
            }
        }

        if (useEffectTime)
        {
            if (!string.IsNullOrEmpty(Prefab))
            {
                if (from != null)
                {
                    // Transform.Find with a plain name only matches a direct child, so the effect
                    // is removed only if it sits under the caster with exactly this name.
                    Transform effect = from.transform.Find(Prefab + "(Cloned)");
                    if (effect)
                    {
                        GameObject.Destroy(effect.gameObject);
                    }

                }
            }
        }
    }








    /// <summary>
    /// 组合数据而不要独立的功能类
    /// </summary>
    /// <param name="skillConfig"></param>
    /// <param name="showlevel"></param>
    /// <param name="levelUpFactor"></param>
    /// <returns></returns>
    public string GetInstructionDescriptions(SkillConfig skillConfig, int showlevel = 0, float levelUpFactor = 0)
    {
        // Joins one piece per instruction and adds a line break only when a piece does not already
        // end in one; an instruction type without a case gives an empty piece, which becomes an
        // empty line.
        StringBuilder builder = new StringBuilder();
        foreach (var item in skillInstructions)
        {
            // The skillConfig argument, not this instance, decides the target phrase; showlevel
            // and levelUpFactor apply to every instruction alike.
            string desc = GetInstructionDescriptions(skillConfig, item, null, showlevel, levelUpFactor);
            if (desc.EndsWith("\n") || desc.EndsWith("\r\n"))
            {
                builder.Append(desc);
                continue;
            }
            builder.AppendLine(desc);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Same assembly as above, but the level comes from the equipment's Lv and each instruction's
    /// own levelFactor is used as the growth rate.
    /// </summary>
    public string GetInstructionDescriptions(SkillConfig skillConfig, EquipData propData)
    {
        StringBuilder builder = new StringBuilder();
        foreach (var item in skillInstructions)
        {
            string desc = GetInstructionDescriptions(skillConfig, item, null, propData.Lv, item.levelFactor);
            if (desc.EndsWith("\n") || desc.EndsWith("\r\n"))
            {
                builder.Append(desc);
                continue;
            }
            builder.AppendLine(desc);
        }
        return builder.ToString();
    }

    /// <summary>
    /// 重新组织数据字段   添加技能描述   小型方法1：把技能描述添加到技能中
    /// </summary>
    /// <param name="skillConfig"></param>
    /// <param name="instructionConfig"></param>
    /// <param name="bst"></param>
    /// <param name="showLv"></param>
    /// <param name="levelUpFactor"></param>
    /// <returns></returns>
    public string GetInstructionDescriptions(SkillConfig skillConfig, InstructionConfig instructionConfig, BattleSkillTimer bst, int showLv = 0, double levelUpFactor = 0)
    {
        // Renders one instruction as a localized line: it picks a target phrase from
        // skillConfig.effectType, computes a level multiplier, then fills the template for the
        // instruction type with scaled values; a given BattleSkillTimer overrides showLv with its
        // level.
        StringBuilder builder = new StringBuilder();
        int level = (bst != null ? bst.level : showLv);
        // This default phrase stays when skillConfig is null or its effectType matches none of the
        // four cases.
        string text = Localization.Get(90433);
        if (skillConfig != null)
        {
            switch (skillConfig.effectType)
            {
                case BuffEffectType.All:
                    text = Localization.Get(90434);
                    break;
                case BuffEffectType.Self:
                    text = Localization.Get(90435);
                    break;
                case BuffEffectType.EnemyTeam:
                    text = Localization.Get(90436);
                    break;
                case BuffEffectType.MyTeam:
                    text = Localization.Get(90437);
                    break;
            }
        }
        // The multiplier grows linearly: level 5 with factor 0.1 gives 1 + 5 * 0.1 = 1.5; level 0
        // or factor 0 gives 1, the base values.
        double num = 1.0 + (double)level * levelUpFactor;

        switch (instructionConfig.InstructionType)
        {
            case InstructionType.ATKCommon:
                ATKCommon inst = instructionConfig as ATKCommon;
                // Percent values are factor * multiplier * 100, truncated toward zero: factor 0.8
                // at 1.5 shows 120. Flat costs are only scaled, so fixedCost 50 shows 75.
                int val = (int)((double)inst.factor * num * 100.0);
                int val2 = (int)((double)inst.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90439), text, val, val2));
                break;
            case InstructionType.ATKWithAtt:
                ATKWithAtt atk = instructionConfig as ATKWithAtt;
                int val3 = (int)((double)atk.factor * num * 100.0);
                int val4 = (int)((double)atk.fixedCost * num);
                // StringMgr.GetAtt supplies the attribute's display text; the field factor is
                // scaled like the main factor.
                string att = StringMgr.GetAtt(atk.fieldName).valueText;
                int val5 = (int)((double)atk.fieldFactor * num * 100.0);
                builder.AppendLine(string.Format(Localization.Get(90440), text, val3, val4, att, val5));
                break;
            case InstructionType.ATKCommonWithOutADV:
                ATKCommonWithOutADV atkc = instructionConfig as ATKCommonWithOutADV;
                int val6 = (int)((double)atkc.factor * num * 100.0);
                int val7 = (int)((double)atkc.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90441), text, val6, val7));
                break;
            case InstructionType.ElementATKCom:
                ElementATKCom inst3 = instructionConfig as ElementATKCom;
                // Element variants pass the element's textColor as the template's first argument,
                // ahead of the target phrase.
                string textColor = StringMgr.GetAtt(inst3.elementName).textColor;
                int val8 = (int)((double)inst3.factor * num * 100.0);
                int val9 = (int)((double)inst3.fixedCost * num);
                string att2 = StringMgr.GetAtt(inst3.elementName).valueText;
                builder.AppendLine(string.Format(Localization.Get(90632), textColor, text, val8, val9, att2));
                break;
            case InstructionType.MAGCommon:
                MAGCommon inst4 = instructionConfig as MAGCommon;
                int val10 = (int)((double)inst4.factor * num * 100.0);
                int val11 = (int)((double)inst4.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90443), text, val10, val11));
                break;
            case InstructionType.MAGElementWithAtt:
                MAGElementWithAtt inst5 = instructionConfig as MAGElementWithAtt;
                string textColor2 = StringMgr.GetAtt(inst5.elementName).textColor;
                string att3 = StringMgr.GetAtt(inst5.elementName).valueText;
                int val12 = (int)((double)inst5.factor * num * 100.0);
                int val13 = (int)((double)inst5.fixedCost * num);
                string att4 = StringMgr.GetAtt(inst5.fieldName).valueText;
                int val14 = (int)((double)inst5.fieldFactor * num * 100.0);
                // Argument order is color, target, factor, fixed cost, attribute name, attribute
                // factor, and the element name last.
                builder.AppendLine(string.Format(Localization.Get(90444), textColor2, text, val12, val13, att4, val14, att3));
                break;
            case InstructionType.MAGCommonWithOutADV:
                MAGCommonWithOutADV magc = instructionConfig as MAGCommonWithOutADV;
                int val15 = (int)((double)magc.factor * num * 100.0);
                int val16 = (int)((double)magc.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90445), text, val15, val16));
                break;
            case InstructionType.God:
                // Types with nothing to scale only insert the target phrase or print a fixed
                // localized line.
                builder.AppendLine(string.Format(Localization.Get(90446), text));
                break;
            case InstructionType.AddAp:
                AddAp inst17 = instructionConfig as AddAp;
                // With usePercent the value is multiplied by 100, so 0.2 at multiplier 1.5 shows
                // 30; without it 0.2 shows 0.3. Both are rounded to two decimals.
                string text2 = (inst17.usePercent ? Localization.Get(90447) : Localization.Get(90448));
                double value = (inst17.usePercent ? System.Math.Round((double)inst17.value * 100.0 * num, 2) : System.Math.Round((double)inst17.value * num, 2));
                builder.AppendLine(string.Format(text2, text, value));
                break;
            case InstructionType.AddForce:
                AddForce inst16 = instructionConfig as AddForce;
                string format9 = (inst16.addSelf ? Localization.Get(90449) : Localization.Get(90449));
                builder.AppendLine(string.Format(format9, text));
                break;
            case InstructionType.AddShield:
                AddShield inst15 = instructionConfig as AddShield;
                string format8 = (inst15.AddToSelf ? Localization.Get(90450) : Localization.Get(90450));
                // The shield amount is scaled and truncated, so shieldValue 100 at 1.5 shows 150.
                builder.AppendLine(string.Format(format8, text, (int)((double)inst15.shieldValue * num)));
                break;
            case InstructionType.CureCommon:
                CureCommon inst14 = instructionConfig as CureCommon;
                int val17 = (int)((double)inst14.factor * num * 100.0);
                int val18 = (int)((double)inst14.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90451), text, val17, val18));
                break;
            case InstructionType.DirDead:
                builder.AppendLine(string.Format(Localization.Get(90452), text));
                break;
            case InstructionType.EffectHatred:
                EffectHatred inst13 = instructionConfig as EffectHatred;
                string format7 = (inst13.addToTarget ? Localization.Get(90453) : Localization.Get(90453));
                builder.AppendLine(string.Format(format7, text, (int)((double)inst13.value * num)));
                break;
            case InstructionType.ElementCommon:
                ElementCommon inst12 = instructionConfig as ElementCommon;
                string textColor3 = StringMgr.GetAtt(inst12.elementName).textColor;
                string att5 = StringMgr.GetAtt(inst12.elementName).valueText;
                int val19 = (int)((double)inst12.factor * num * 100.0);
                int val20 = (int)((double)inst12.fixedCost * num);
                string format10 = (inst12.addToTarget ? Localization.Get(90454) : Localization.Get(90454));
                builder.AppendLine(string.Format(format10, textColor3, text, val19, val20, att5));
                break;
            case InstructionType.AddControllingBuff:
                builder.AppendLine(Localization.Get(90455));
                break;
            case InstructionType.CureWithAttribute:
                CureWithAttribute inst11 = instructionConfig as CureWithAttribute;
                int val21 = (int)((double)inst11.factor * num * 100.0);
                int val22 = (int)((double)inst11.fixedCost * num);
                string att6 = StringMgr.GetAtt(inst11.fieldName).valueText;
                int val23 = (int)((double)inst11.fieldFactor * num * 100.0);
                builder.AppendLine(string.Format(Localization.Get(90456), text, val21, val22, att6, val23));
                break;
            case InstructionType.DirCostHp:
                DirCostHp inst9 = instructionConfig as DirCostHp;
                string format4 = (inst9.AddToSelf ? Localization.Get(90457) : Localization.Get(90458));
                // Only the scaled value is filled in, with no target phrase; AddToSelf chooses
                // which of two templates is used.
                builder.AppendLine(string.Format(format4, (int)((double)inst9.value * num)));
                break;
            case InstructionType.EffectFromAtt:
                EffectFromAtt inst8 = instructionConfig as EffectFromAtt;
                AttDes att7 = StringMgr.GetAtt(inst8.FieldName);
                double value2 = inst8.value;
                // The color hex is green for values above 0 and red otherwise, and the sign text
                // is "+" for values of 0 or more; the attribute's showtext formats value *
                // attribute factor * multiplier, rounded to two decimals.
                string format3 = ((inst8.value > 0.0) ? "22FF00" : "FF0005");
                string text3 = ((value2 >= 0.0) ? "+" : "-");
                string text4 = string.Format(att7.showtext, System.Math.Round(value2 * att7.factor * num, 2), "");
                builder.AppendLine(string.Format(Localization.Get(90459), format3, text4, text3));
                break;
            case InstructionType.EffectToAtt:
                EffectToAtt inst7 = instructionConfig as EffectToAtt;
                AttDes att8 = StringMgr.GetAtt(inst7.FieldName);
                double value3 = inst7.value;
                string format2 = ((inst7.value > 0.0) ? "22FF00" : "FF0005");
                string text5 = ((value3 >= 0.0) ? "+" : "-");
                string text6 = string.Format(att8.showtext, System.Math.Round(value3 * att8.factor * num, 2), "");
                builder.AppendLine(string.Format(Localization.Get(90460), format2, text6, text5));
                break;
            case InstructionType.EffectFromAttPrecent:
                EffectFromAttPrecent inst6 = instructionConfig as EffectFromAttPrecent;
                // For EnchantSkill the value is the change itself; for other skills it is a ratio,
                // so 1.2 shows (1.2 - 1) * 100 = 20 in green with "+", and 0.9 shows -10 in red
                // with "-", both times the multiplier.
                double num13 = ((skillConfig.type == SkillType.EnchantSkill) ? inst6.value : (inst6.value - 1.0));
                string text7 = ((num13 >= 0.0) ? "+" : "-");
                string format = ((num13 >= 0.0) ? "22FF00" : "FF0005");
                string att9 = StringMgr.GetAtt(inst6.FieldName).valueText;
                double num14 = System.Math.Round(num13 * 100.0 * num, 2);
                builder.AppendLine(string.Format(Localization.Get(90461), format, att9, num14, text7));
                break;
            case InstructionType.EffectToAttPrecent:
                EffectToAttPrecent inst2 = instructionConfig as EffectToAttPrecent;
                double num12 = ((skillConfig.type == SkillType.EnchantSkill) ? inst2.value : (inst2.value - 1.0));
                string text8 = ((num12 >= 0.0) ? "+" : "-");
                string format5 = ((num12 >= 0.0) ? "22FF00" : "FF0005");
                string att10 = StringMgr.GetAtt(inst2.FieldName).valueText;
                double num15 = System.Math.Round(num12 * 100.0 * num, 2);
                builder.AppendLine(string.Format(Localization.Get(90462), format5, att10, num15, text8));
                break;
            case InstructionType.DirCostHpPercent:
                DirCostHpPercent inst18 = instructionConfig as DirCostHpPercent;
                string format11 = ((instructionConfig as DirCostHpPercent).AddToSelf ? Localization.Get(90463) : Localization.Get(90464));
                // The percent is multiplied by 100 and rounded to two decimals, so 0.05 at
                // multiplier 1 shows 5; AddToSelf chooses the template.
                double num16 = System.Math.Round(((double)inst18.percent * 100.0 * num), 2);
                builder.AppendLine(string.Format(format11, num16));
                break;
            case InstructionType.DirHealHpPercent:
                DirHealHpPercent inst10 = instructionConfig as DirHealHpPercent;
                string format6 = ((instructionConfig as DirHealHpPercent).AddToSelf ? Localization.Get(90465) : Localization.Get(90466));
                double num17 = System.Math.Round(((double)inst10.percent * 100.0 * num), 2);
                builder.AppendLine(string.Format(format6, num17));
                break;
            case InstructionType.RemoveDeBuff:
                builder.AppendLine(Localization.Get(90467));
                break;
            case InstructionType.AddShieldWithMAG:
                AddShieldWithMAG inst19 = instructionConfig as AddShieldWithMAG;
                int val24 = (int)((double)inst19.factor * num * 100.0);
                int val25 = (int)((double)inst19.fixedCost * num);
                builder.AppendLine(string.Format(Localization.Get(90468), text, val24, val25));
                break;
            case InstructionType.Relive:
                Relive relive = instructionConfig as Relive;
                // The value is shown as a percent, so 0.5 at multiplier 1 shows 50.
                int val1 = (int)((double)relive.value * num * 100.0);
                builder.AppendLine(string.Format(Localization.Get(90469), text, val1));
                break;
            case InstructionType.BlackHole:
                builder.AppendLine(Localization.Get(90653));
                break;
        }
        // An instruction type without a case returns an empty string.
        return builder.ToString();
    }


    public Color GetQualityColor()
    {
        // Uses the same quality color mapping as props.
        return ColorMgr.GetPropQuality(quality);
    }
}
