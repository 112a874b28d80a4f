/*
 * Holds saved per-player card sets and owned item instances. CardPlayerSave copies an AI player's
 * card counts from config. EquipData is one stack of an item: config id, owner, slot, count,
 * experience and enchantment. Most EquipData figures are recomputed from its PropConfig, looked up
 * again through ConfigInfo on each call, together with its level, which Lv derives from exp. Costs
 * and scores combine that level with config tables and bonus factors from FacadeMgr.gameData.
 * Enchant helpers follow enchantId through ForgeConfig to a skill and read its instructions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using rv;
using rv.collections;
using Serializable = System.SerializableAttribute;
using rv.Cp.Json;
using Debug = UnityEngine.Debug;
using HideInInspector = UnityEngine.HideInInspector;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using Range = UnityEngine.RangeAttribute;
using Mathf = UnityEngine.Mathf;

[SerializableAttribute]
//卡牌组和手牌
public class CardPlayerSave
{
    public string playerName;
    public Dictionary<string, int> ownerCard;

    public CardPlayerSave()
    {
    }

    /// <summary>
    /// Only cards with a positive count are copied. Dictionary.Add throws if the group lists the
    /// same card twice.
    /// </summary>
    public CardPlayerSave(string playerName)
    {
        this.playerName = playerName;
        this.ownerCard = new Dictionary<string, int>();
        var list = ConfigInfo.GetCardGroupAIConfig(playerName);
        foreach (var groupCard in list.cards)
        {
            if (groupCard.num > 0)
            {
                ownerCard.Add(groupCard.card, groupCard.num);
            }
        }
    }
}

[SerializableAttribute]
public class EquipData
{
    /// <summary>
    /// 0 marks an unowned, unequipped item; WithDraw resets to it and the filters test for it.
    /// </summary>
    public long ownerId;
    /// <summary>
    /// Comes from gameData.GetPropId at construction and, together with propId, defines equality.
    /// </summary>
    public long id;

    public string propId;

    public int slot;

    public int num = 1;
    /// <summary>
    /// Cache overwritten on every Lv read.
    /// </summary>
    private int lv;

    public int exp;
    public int currentLevelExp;
    public int nextLevelExp;
    public int enchantId;

    /// <summary>
    /// Each read recomputes the level from exp through the prop config, which also refreshes
    /// currentLevelExp and nextLevelExp through out parameters. exp 0 forces level 0 whatever
    /// GetCurrentLevel returned.
    /// </summary>
    public int Lv
    {
        get
        {
            int newLv = GetProp().GetCurrentLevel(exp, out currentLevelExp, out nextLevelExp);

            lv = newLv;
            if (exp == 0)
                lv = 0;
            return lv;
        }
    }

    public int Exp
    {
        get { return exp; }
        // Negative values are ignored and the old exp is kept.
        set
        {
            if (value < 0)
                return;
            exp = value;
        }
    }

    public PropConfig GetProp()
    {
        return ConfigInfo.GetProp(propId);
    }

    public SkillGroupConfig GetSkillGroup()
    {
        return GetProp().GetSkillGroupConfig();
    }

    public CharacterData GetOwner()
    {
        return FacadeMgr.gameData.GetCharacterData(ownerId);
    }

    public EquipData()
    {
    }

    public void WithDraw()
    {
        slot = 0;
        ownerId = 0;
    }

    public void ChangeEquip(int slot, long ownerId)
    {
        this.slot = slot;
        this.ownerId = ownerId;
    }

    /// <summary>
    /// Draws a new id from game data, so game data must exist before construction; level and exp
    /// start at 0.
    /// </summary>
    public EquipData(int slot, int num, long ownerId, PropConfig prop)
    {
        this.num = num;
        this.slot = slot;
        id = FacadeMgr.gameData.GetPropId();
        this.ownerId = ownerId;
        this.propId = prop.Id;
        lv = 0;
        exp = 0;
    }

    public EquipData GetClone()
    {
        // The clone keeps the same id and propId, so it Equals the original. lv is not copied
        // because Lv recomputes it from exp.
        var data = new EquipData()
        {
            id = id,
            num = num,
            slot = slot,
            enchantId = enchantId,
            Exp = Exp,
            ownerId = ownerId,
            propId = propId,
            currentLevelExp = currentLevelExp,
            nextLevelExp = nextLevelExp,
        };
        return data;
    }

    public double GetSkillAPCost()
    {
        return GetSkillGroup().GetApCost(Lv);
    }

    public int GetUpgrateExp()
    {
        var prop = GetProp();
        // 升级所需经验
        int nextLevelExp = (int)Utility.IncreaseValue(prop.PreLevelExp, Lv, prop.PreExpLevelAccFactor);
        return nextLevelExp;
    }

    public int GetLevelUpGold(int nextlv)
    {
        //升级价格
        PropConfig prop = GetProp();
        // Price per level comes from upgradeGodPrice by function, then quality. Gold is (nextlv −
        // Lv) × price × buyPrice, e.g. Lv 2 to 5 at price 10 and buyPrice 1.5 gives 30 × 1.5 = 45
        // before CTInt.
        var price = ConfigInfo.upgradeGodPrice[prop.propfuc][(int)prop.quality];
        return Utility.CTInt(((nextlv * price) - (Lv * price)) * prop.buyPrice);
    }

    public string GetSkillDes()
    {
        var prop = GetProp();
        if (prop.propfuc == GameTypes.PropFuc.技能)
        {
            return SkillGroupConfig.GetConfig(prop.skillname).GetSkillDes(Lv);
        }

        return "";
    }

    public SkillConfig GetEnchangeSkill()
    {
        // enchantId 0 means no enchant; otherwise the forge config's combinedProp names the skill.
        if (enchantId == 0)
        {
            return null;
        }

        return ConfigInfo.GetSkillConfig(ForgeConfig.GetGonfig(enchantId).combinedProp);
    }

    public Attribtues GetEnchant()
    {
        var attribtues = new Attribtues();
        if (enchantId == 0)
        {
            return attribtues;
        }

        var skill = ConfigInfo.GetSkillConfig(ForgeConfig.GetGonfig(enchantId).combinedProp);
        // Only EffectFromAtt and EffectFromAttPrecent instructions add values, the percent ones
        // under the field name plus "Per"; all other instructions are skipped.
        for (int index = 0; index < skill.skillInstructions.Count; index++)
        {
            var instruction = skill.skillInstructions[index];
            if (instruction.InstructionType == InstructionType.EffectFromAtt)
            {
                var ins = instruction as EffectFromAtt;
                attribtues.AddValue(ins.FieldName, ins.value);
            }
            else if (instruction.InstructionType == InstructionType.EffectFromAttPrecent)
            {
                var ins = instruction as EffectFromAttPrecent;
                attribtues.AddValue(ins.FieldName + "Per", ins.value);
            }
        }

        return attribtues;
    }

    public string GetEnchantDes()
    {
        if (enchantId == 0)
        {
            return "";
        }

        var skill = ConfigInfo.GetSkillConfig(ForgeConfig.GetGonfig(enchantId).combinedProp);
        var sb = new System.Text.StringBuilder();

        for (int i = 0; i < skill.skillInstructions.Count; i++)
        {
            var ins = skill.skillInstructions[i];
            sb.Append(skill.GetInstructionDescriptions(skill, ins, null));
        }

        return sb.ToString();
    }

    public int GetSkillRestractAmount()
    {
        var prop = GetProp();
        // The price share is 0.5 plus two bonus factors clamped to [0, 1], e.g. 0.5 + 0.2 + 0.4 =
        // 1.1 becomes 1. GetSkillUngrateAmount uses the same share but IncreaseValue instead of
        // GetTotalCost.
        return Utility.CTInt(Utility.GetTotalCost(GetProp().buyPrice *
                                                  Mathf.Clamp01(0.5f +
                                                                FacadeMgr.gameData.godBattleData.SkillRestractFactor +
                                                                FacadeMgr.gameData.AddSkillRestractFactor),
            Lv, prop.PreExpLevelAccFactor));
    }

    public int GetSkillUngrateAmount()
    {
        var prop = GetProp();
        return Utility.CTInt(Utility.IncreaseValue(GetProp().buyPrice *
                                                   Mathf.Clamp01(0.5f +
                                                                 FacadeMgr.gameData.godBattleData.SkillRestractFactor +
                                                                 FacadeMgr.gameData.AddSkillRestractFactor),
            Lv, prop.PreExpLevelAccFactor));
    }

    public override bool Equals(object obj)
    {
        // Two items are equal only when both id and propId match, and GetHashCode sums the same
        // two fields' hashes so equal items hash alike.
        var info = (EquipData)obj;
        return (id == info.id) && propId == info.propId;
    }

    public override int GetHashCode()
    {
        return id.GetHashCode() + propId.GetHashCode();
    }

    public double GetCombineScore()
    {
        var prop = GetProp();
        // The level bonus is 3% per Lv, capped at 150%: Lv 20 multiplies by 1.6, and Lv 60 or more
        // by 2.5.
        return prop.equipLevel * CombineSystem.priceMatix[prop.propfuc] * (1 + Mathf.Clamp(Lv * 0.03f, 0.0f, 1.5f));
    }
}
