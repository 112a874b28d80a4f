/*
 * One row of the prop table (PROPS.es3 "props", keyed by prop id): what an item is, its quality,
 * prices, level curve, card powers, rune links and the skill or Lua command it carries. Names and
 * descriptions come from the localization ids; the icon is loaded from iconPath.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropConfig
{
    /// <summary>
    /// Currency names callers compare with costCurrentType; sliver is the common coin (Money).
    /// </summary>
    public static class CurrencyType
    {
        public const GameTypes.CurrencyType sliver = GameTypes.CurrencyType.Money;
    }

    /// <summary>
    /// The four side values of a card prop, cast to CardPower by the card screens.
    /// </summary>
    public class CardPowers
    {
        public int up;
        public int down;
        public int left;
        public int right;
    }

    public string Id;
    public string Name;
    public int nameId;
    public int desciptionId;
    public string Desc;
    public string iconPath;
    public string Model;
    public string skillname;
    public string obtainedEvent;

    public GameTypes.PropFuc propfuc;
    public GameTypes.QualityType quality;
    public GameTypes.JobWeaponType jobtype;
    public int jobRequired;

    public GameTypes.CurrencyType costCurrentType;
    public int buyPrice;
    public int sellPrice;
    public int maxAmount = 1;
    public int equipLevel;
    public int skillAmount;
    public float modelScaler = 1;
    public double qualityAssessment;

    public int MaxLevel;
    public double PreLevelExp;
    public double PreExpLevelAccFactor;

    public Attribtues att;
    public CardPowers cardPower = new CardPowers();
    public List<MagicalInfo> magicals = new List<MagicalInfo>();

    public bool isGodProp;
    public bool isCoin;
    public bool canUse;
    public bool isRecovery;
    public bool isUseInBattle;
    public bool isUseInMap;
    public bool isDeadUsed;
    public bool canCombine;
    public bool NoCombineMaterial;
    public bool CantSell;
    public bool CantBuy;
    public bool CantComb;

    public string ShowName { get { return Localization.Get(nameId); } }
    public string des { get { return Localization.Get(desciptionId); } }
    public Sprite Icon { get { return ResourceMgr.LoadSprite(iconPath); } }

    public Color GetQualityColor()
    {
        return ColorMgr.GetPropQuality(quality);
    }

    public SkillGroupConfig GetSkillGroupConfig()
    {
        return SkillGroupConfig.GetConfig(skillname);
    }

    /// <summary>
    /// Level reached with exp in total, starting at 1. Going from level n to n + 1 costs
    /// Utility.IncreaseValue(PreLevelExp, n, PreExpLevelAccFactor), as EquipData.GetUpgrateExp
    /// reckons it. currentLevelExp is the exp gathered inside the reached level and nextLevelExp
    /// what that level needs; at MaxLevel the last step's cost is given.
    /// </summary>
    public int GetCurrentLevel(int exp, out int currentLevelExp, out int nextLevelExp)
    {
        int level = 1;
        int rest = exp;
        int need = (int)Utility.IncreaseValue(PreLevelExp, level, PreExpLevelAccFactor);
        while (level < MaxLevel && need > 0 && rest >= need)
        {
            rest -= need;
            level++;
            need = (int)Utility.IncreaseValue(PreLevelExp, level, PreExpLevelAccFactor);
        }
        currentLevelExp = rest;
        nextLevelExp = need;
        return level;
    }
}
