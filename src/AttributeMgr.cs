/*
 * Computes a character's combined attributes from its battleInfo base stats plus several sources:
 * equipment with enchants, behaviours, a 3x3 rune grid whose runes lend scaled stats to their
 * neighbours, and per-level growth. The Get methods first recompute each source and store it on
 * data.battleInfo, then return the base plus GetAddAttribtues, which adds data.AddAtt and
 * percentage boosts. GetAttributes and GetAttributesByMax also bring current HP and AP into line
 * with the new maximums. GetEnemyAtt instead scales growth by the gap to an average level. The
 * SkillEditor variants repeat the calculation from a supplied weapon list and level, start from
 * att rather than BaseAtt, and skip runes.
 */
using System.Collections.Generic;
using Priveza;
using UnityEngine;
using Spine;
public class AttributeMgr
{
    /// <summary>
    /// Average level used only by GetEnemyAtt; the one-argument constructor leaves it at zero.
    /// </summary>
    int avageLevel;
    CharacterData data;
    public AttributeMgr(CharacterData data, int avageLevel)
    {
        this.data = data;
        this.avageLevel = avageLevel;
    }
    public AttributeMgr(CharacterData data)
    {
        this.data = data;
    }
    /// <summary>
    /// With avageLevel 10 and ShowLevel 7 the gap is 3, so levelAdd becomes three steps of
    /// per-level growth. A gap of zero or less leaves levelAdd as it was. Weapons and runes are not
    /// recomputed here.
    /// </summary>
    public Attribtues GetEnemyAtt()
    {
        var battleinfo = data.battleInfo;
        int addValue = avageLevel - data.ShowLevel;
      
        if (addValue > 0)
        {
            battleinfo.levelAdd = CaculateLevelAtt(battleinfo.BaseAtt, addValue);
        }
        battleinfo.behavioursAtt = CaculateBehaviours();
          var temp= (battleinfo.BaseAtt + GetAddAttribtues());
        
      return temp;
    }
    public Attribtues GetAttributesByMax()
    {
        var battleinfo = data.battleInfo;
        battleinfo.weaponsAtt = CaculateWeapon();
        battleinfo.behavioursAtt = CaculateBehaviours();
        battleinfo.runeAtt = CaculateRunes();
        battleinfo.levelAdd = CaculateLevelAtt(battleinfo.BaseAtt);
        Attribtues attributes = (battleinfo.BaseAtt + GetAddAttribtues());
        // Unlike GetAttributes, the current values are kept as they are and only clamped into
        // 0..max, truncated to whole numbers.
        if (data.CurrentHp != null)
        {
            data.CurrentHp.Value = Mathf.Clamp((int)data.CurrentHp.Value, 0, (int)attributes.MAXHP);
        }
        if (data.CurrentAp != null)
        {
            data.CurrentAp.Value = Mathf.Clamp((int)data.CurrentAp.Value, 0, (int)attributes.MAXAP);
        }
        return attributes;

    }
    public Attribtues GetAttributes()
    {
        var battleinfo = data.battleInfo;
        // Rates are read before the sources are recomputed, so current HP and AP keep the same
        // fraction of the new maximum.
        float Hprate = battleinfo.Hprate;
        float Aprate = battleinfo.Aprate;
        battleinfo.weaponsAtt = CaculateWeapon();
        battleinfo.behavioursAtt = CaculateBehaviours();
        battleinfo.runeAtt = CaculateRunes();
		battleinfo.levelAdd = CaculateLevelAtt(battleinfo.BaseAtt);
        Attribtues attributes = (battleinfo.BaseAtt + GetAddAttribtues());
        if (data != null)
        {
            if (data.CurrentHp != null)
            {
                // With Hprate 0.5 and MAXHP 301 this gives 150.5, which the clamp below truncates
                // to 150.
                data.CurrentHp.Value = Hprate * attributes.MAXHP;
                data.CurrentHp.Value = Mathf.Clamp((int)data.CurrentHp.Value, 0, (int)attributes.MAXHP);
            }
            if (data.CurrentAp != null)
            {
                data.CurrentAp.Value = Aprate * attributes.MAXAP;
                data.CurrentAp.Value = Mathf.Clamp((int)data.CurrentAp.Value, 0, (int)attributes.MAXAP);
            }
        }
        return attributes;

    }

    /// <summary>
    /// Percentage boosts are worked out on BaseAtt plus AddAtt. Each field in
    /// GameTypes.PercendFields is paired with the field named without "Per", and the boost is their
    /// product, so a percent of 0.2 on a flat 100 adds 20. The result is AddAtt plus these boosts
    /// and does not include the base.
    /// </summary>
    public Attribtues GetAddAttribtues()
    {

        var baseattribtues = data.battleInfo.BaseAtt + data.AddAtt;
        Attribtues attribtuesBoost = new Attribtues();
        string key = "";
        foreach (var item in GameTypes.PercendFields)
        {
            key = item.Name.Replace("Per", "");
            attribtuesBoost.ChangeValue(key, baseattribtues.GetValue(item.Name) * baseattribtues.GetValue(key));
        }
        return data.AddAtt + attribtuesBoost;
    }
    /// <summary>
    /// Equipment with no att in its config adds nothing, and its enchant is skipped too. Enchants
    /// count only when enchantId is non-zero.
    /// </summary>
    public Attribtues CaculateWeapon()
    {
        List<EquipData> equips = data.GetEquips();
        Attribtues weaponAtts = new Attribtues();
        if (equips == null)
        {
            return weaponAtts;
        }
        foreach (var item in equips)
        {
            if (item == null)
            {
                continue;
            }
            PropConfig prop = ConfigInfo.GetProp(item.propId);
            if (prop.att != null)
            {
                weaponAtts += Attribtues.GetFamoularData(prop.att, prop.quality, item.Lv);
                if (item.enchantId != 0)
                {
                    weaponAtts += item.GetEnchant();
                }
            }
            
        }
        return weaponAtts;
    }

    /// <summary>
    /// Each entry in data.behaviours adds its config atts, so a repeated entry counts twice.
    /// </summary>
    public Attribtues CaculateBehaviours()
    {
        Attribtues behaviourAttr = new Attribtues();

        foreach (var item in data.behaviours)
        {
            BehaviourConfig behaviour = ConfigInfo.Instance.Behaviours[item];
            behaviourAttr += behaviour.atts;
        }
        return behaviourAttr;
    }
    /// <summary>
    /// Returns the neighbour rune's config att times the skill Modify rounded to two decimals,
    /// times parms[0]. For Modify 0.456 and parms[0] 2, that is att × 0.92. The neighbour is
    /// flagged IsRunMagic. An index off the 3x3 grid or an empty cell throws and is caught, giving
    /// empty attributes, so edge and missing neighbours add nothing.
    /// </summary>
    Attribtues GetAtt(RuneMagicData[,] martix, MagicalInfo magical, int x, int y)
    {
		Attribtues att = new Attribtues();
		try
        {
            RuneMagicData rune = martix[x, y];
            rune.IsRunMagic = true;
            PropConfig prop = rune.equipData.GetProp();
            double proV = System.Math.Round(magical.GetSkillConfig().Modify,2);
            att =  prop.att * proV*magical.parms[0];
			return att;
        }
        catch
        {
            return att;
        }
    }
    /// <summary>
    /// Growth is (level minus one) steps of each Acc rate, floored at zero: level 1 gives nothing,
    /// and level 5 gives four times each rate. The nine Acc fields map onto MAXHP, MAXAP and the
    /// seven combat stats.
    /// </summary>
    public Attribtues CaculateLevelAtt(Attribtues baseAttribute)
    {
        Attribtues result = new Attribtues();
        int addLevel = data.battleInfo.level-1 ;
        if (addLevel < 0)
        {
            addLevel = 0;
        }
        result.MAXHP = baseAttribute.HpAcc * addLevel;
        result.MAXAP = baseAttribute.APAcc * addLevel;
        result.ATK = baseAttribute.ATKAcc * addLevel;
        result.RDM = baseAttribute.RDMAcc * addLevel;
        result.ADV = baseAttribute.ADVAcc * addLevel;
        result.SPD = baseAttribute.SPDAcc * addLevel;
        result.HIT = baseAttribute.HITAcc * addLevel;
        result.MAG = baseAttribute.MAGAcc * addLevel;
        result.RST = baseAttribute.RSTAcc * addLevel;
        return result;
    }
    /// <summary>
    /// Unlike the overload above, the count is used as given with no minus one; negative counts
    /// become zero.
    /// </summary>
    public Attribtues CaculateLevelAtt(Attribtues baseAttribute, int level)
    {
        Attribtues result = new Attribtues();
        if (level < 0)
        {
            level = 0;
        }
        result.MAXHP = baseAttribute.HpAcc * level;
        result.MAXAP = baseAttribute.APAcc * level;
        result.ATK = baseAttribute.ATKAcc * level;
        result.RDM = baseAttribute.RDMAcc * level;
        result.ADV = baseAttribute.ADVAcc * level;
        result.SPD = baseAttribute.SPDAcc * level;
        result.HIT = baseAttribute.HITAcc * level;
        result.MAG = baseAttribute.MAGAcc * level;
        result.RST = baseAttribute.RSTAcc * level;
        return result;
    }
    /// <summary>
    /// Builds a fresh grid and stores it on data.martix, replacing the previous one.
    /// </summary>
    public Attribtues CaculateRunes()
    {
        Attribtues att = new Attribtues();
        List<EquipData> runes = data.GetEquipRunes();
        if (runes.Count == 0)
        {
            return att;
        }
        RuneMagicData[,] martix = new RuneMagicData[3, 3];
        foreach (var item in runes)
        {
            // Slots run row by row, so slot 5 lands at row 1, column 2. If two runes share a slot,
            // only the later one is kept.
            int x = item.slot / 3;
            int y = item.slot % 3;
            
            martix[x, y] = new RuneMagicData(item) ;
        }
        data.martix = martix;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (data.martix[i,j]!=null)
                {
                    PropConfig prop = data.martix[i,j].equipData.GetProp();
                    // Each magical takes the first link type that matches. Vertical pulls from
                    // above and below, horizontal from left and right, and connect-around from all
                    // four sides.
                    prop.magicals.ForEach((MagicalInfo im) =>
                    {
                        if(im.IsLinkVerticalSkill())
                        {
                            att+= GetAtt(martix, im, i - 1, j);
                            att += GetAtt(martix, im, i + 1, j);
                            return;
                        }
                        if (im.IsLinkHorizontalSkill())
                        {
                            att += GetAtt(martix, im, i, j - 1);
                            att += GetAtt(martix, im, i , j + 1);
                            return;
                        }
                        if (im.IsLinkConnectAround())
                        {
                            att += GetAtt(martix, im, i - 1, j);
                            att += GetAtt(martix, im, i + 1, j);
                            att += GetAtt(martix, im, i , j - 1);
                            att += GetAtt(martix, im, i , j + 1);
                        }
                     
                    });
                    // The rune's own config att is added once, whatever its links.
                    att += prop.att;
                }
            }
        }
     
        return att;
    }
    /// <summary>
    /// Adds a display entry with the skill id, a zero param and an empty propId; a null skill is
    /// ignored.
    /// </summary>
    void AddIntoShowList(SkillConfig sk, List<ShowProptieSkill> shows)
    {
        if (sk==null)
        {
            return;
        }
        ShowProptieSkill show = new ShowProptieSkill();
        show.param = 0;
        show.skillId = sk.Id;
        show.propId = "";
        shows.Add(show);
    }
    #region 需求计算方式修改
    #region Sim
    /// <summary>
    /// Starts from att rather than BaseAtt, so growthAdd is left out. Takes weapons and level as
    /// arguments and skips runes. Current HP and AP are set straight to the new maximums, with both
    /// rates reset to 1.
    /// </summary>
    public Attribtues GetAttributesBySkillEditor(List<EquipDataSim> weapons, int level)
    {
        var battleinfo = data.battleInfo;
        battleinfo.weaponsAtt = CaculateWeaponBySkillEditor(weapons);
        battleinfo.behavioursAtt = CaculateBehavioursBySkillEditor();
        battleinfo.levelAdd = CaculateLevelAttBySkillEditor(battleinfo.att, level);
        Attribtues attributes = (battleinfo.att + GetAddAttribtuesBySkillEditor());
        if (data != null)
        {
            if (data.CurrentHp != null)
            {
                data.battleInfo.Hprate = 1;
                data.CurrentHp.Value = attributes.MAXHP;
            }
            if (data.CurrentAp != null)
            {
                data.battleInfo.Aprate = 1;
                data.CurrentAp.Value = attributes.MAXAP;
            }
        }
        return attributes;

    }

    /// <summary>
    /// Same percentage boost as GetAddAttribtues, but worked out over att plus AddAtt.
    /// </summary>
    public Attribtues GetAddAttribtuesBySkillEditor()
    {

        var baseattribtues = data.battleInfo.att + data.AddAtt;
        Attribtues attribtuesBoost = new Attribtues();
        string key = "";
        foreach (var item in GameTypes.PercendFields)
        {
            key = item.Name.Replace("Per", "");
            attribtuesBoost.ChangeValue(key, baseattribtues.GetValue(item.Name) * baseattribtues.GetValue(key));
        }
        return data.AddAtt + attribtuesBoost;
    }
    /// <summary>
    /// Like CaculateWeapon but without enchants, using each sim item's lv.
    /// </summary>
    public Attribtues CaculateWeaponBySkillEditor(List<EquipDataSim> weapons)
    {
        Attribtues weaponAtts = new Attribtues();
        if (weapons==null)
        {
            return weaponAtts;
        }
        foreach (var item in weapons)
        {
            if (item == null)
            {
                continue;
            }
            PropConfig prop = ConfigInfo.GetProp(item.propId);
            if (prop.att!=null)
            {
                weaponAtts += Attribtues.GetFamoularData(prop.att, prop.quality, item.lv);
            }
        }
        return weaponAtts;
    }
    public Attribtues CaculateBehavioursBySkillEditor()
    {
        Attribtues behaviourAttr = new Attribtues();
        foreach (var item in data.behaviours)
        {
            BehaviourConfig behaviour = ConfigInfo.Instance.Behaviours[item];
            behaviourAttr += behaviour.atts;
        }
        return behaviourAttr;
    }
    /// <summary>
    /// Applies the same minus-one rule as the one-argument CaculateLevelAtt to the given level;
    /// level 1 or below gives zero growth.
    /// </summary>
    public Attribtues CaculateLevelAttBySkillEditor(Attribtues baseAttribute, int level)
    {
        Attribtues result = new Attribtues();
        level = level-1;
        if (level <= 0)
        {
            level = 0;
        }
        result.MAXHP = baseAttribute.HpAcc * level;
        result.MAXAP = baseAttribute.APAcc * level;
        result.ATK = baseAttribute.ATKAcc * level;
        result.RDM = baseAttribute.RDMAcc * level;
        result.ADV = baseAttribute.ADVAcc * level;
        result.SPD = baseAttribute.SPDAcc * level;
        result.HIT = baseAttribute.HITAcc * level;
        result.MAG = baseAttribute.MAGAcc * level;
        result.RST = baseAttribute.RSTAcc * level;
        return result;
    }



	#endregion
	#endregion
}
