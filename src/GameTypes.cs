/*
 * The game's shared kinds (item kinds, jobs, qualities, currencies, hit tips, camps, ...) and the
 * helpers that name them. It is a class, not a namespace, so files import it with
 * `using static GameTypes;`. PropFuc numbers 1201-1207 are the equipment slots (weapon first, as
 * CharacterData.weapons is indexed slot - 1201); everything else lies below 1200, and the item kind
 * 道具 is skill slot 0 (SkipPrologue equips the starting skill with slot (int)道具). Jobs are
 * numbered as their coin properties Job0Coin..Job4Coin. Commands, GameCampType and QuestType hold
 * constants of existing enums that callers compare them with.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class GameTypes
{
    public enum PropFuc
    {
        道具 = 0,
        未知,
        其他,
        任务,
        礼包,
        素材,
        药草,
        食材,
        药剂,
        迷之种子,
        卡片,
        技能,
        符文,
        神器,
        武器 = 1201,
        护甲,
        头盔,
        手套,
        鞋子,
        配饰,
        戒指
    }

    // MAG and 远程 are older names that SkillConfig and SoundSwaper still compare with.
    public enum JobType
    {
        战士,
        骑士,
        法师,
        游侠,
        牧师,
        MAG = 法师,
        远程 = 游侠
    }

    // Low to high; 稀有 is the older name of the third step (FishPullAcc tests >= 稀有 after 优秀).
    public enum QualityType
    {
        普通,
        优秀,
        卓越,
        史诗,
        传奇,
        神迹,
        创世,
        稀有 = 卓越
    }

    // Gold is the older name of Money (Event_ChangeCurrencyByPercent still compares with it).
    public enum CurrencyType
    {
        Money,
        SkillPoint,
        StarCoin,
        LuckyCoin,
        Gold = Money
    }

    public enum HitTipType
    {
        NormalAttack,
        CritcalAttack,
        Miss,
        Heal,
        CritcalHeal,
        MagicalAttack,
        FireAttack,
        WindAttack,
        WaterAttack,
        GroundAttack,
        LightingAttack,
        HolyAttack,
        DarkAttack
    }

    // LawfulGood are allies: the bestiary lists Role, Monster and Enmey only.
    public enum CharacterCamp
    {
        Role,
        Monster,
        Enmey,
        LawfulGood
    }

    public enum LogicalOpeartor
    {
        AND,
        OR,
        NOT
    }

    public enum EventConditionType
    {
        OwnedProp,
        OwnedCharacter,
        OwnedHallow,
        OwnedEvent,
        OwnedMap
    }

    // None first, so a prop with no weapon kind set is not a book.
    public enum JobWeaponType
    {
        None,
        书籍
    }

    public static class Commands
    {
        public const global::Commands TipObjEnter = global::Commands.TipObjEnter;
        public const global::Commands TipObjExit = global::Commands.TipObjExit;
        public const global::Commands OnEnterPause = global::Commands.OnEnterPause;
        public const global::Commands OnExitPause = global::Commands.OnExitPause;
        public const global::Commands CardEventInfoShow = global::Commands.CardEventInfoShow;
        public const global::Commands CardEventInfoShowPlayCard = global::Commands.CardEventInfoShowPlayCard;
        public const global::Commands CardEventInfoShowFished = global::Commands.CardEventInfoShowFished;
    }

    public static class GameCampType
    {
        public const CharacterCamp LawfulGood = CharacterCamp.LawfulGood;
    }

    public static class QuestType
    {
        public const GameQuestType QuestType_Main = GameQuestType.MainQuest;
        public const GameQuestType Elysion = GameQuestType.StartQuest;
    }

    public static class Event
    {
    }

    static FieldInfo[] attributeFields;

    // The public double fields of Attribtues, in declaration order.
    public static FieldInfo[] AttributeFields
    {
        get
        {
            if (attributeFields == null)
            {
                attributeFields = typeof(Attribtues).GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(double)).ToArray();
            }
            return attributeFields;
        }
    }

    // The percentage fields ("ATKPer" boosts "ATK").
    public static FieldInfo[] PercendFields
    {
        get { return AttributeFields.Where(f => f.Name.EndsWith("Per")).ToArray(); }
    }

    // How many distinct values the enum has (aliases count once).
    public static int GetNumbers(Type enumType)
    {
        return Enum.GetValues(enumType).Cast<object>().Select(Convert.ToInt64).Distinct().Count();
    }

    // A job's name is text 953000 + its number.
    public static string GetJobName(JobType job)
    {
        return Localization.Get(953000 + (int)job);
    }

    public static string GetCurrencyName(CurrencyType type)
    {
        return type.ToString();
    }

    // An item kind's name is text 951000 + its number, a quality's 950000 + its number.
    public static string GetPropFucLocalization(PropFuc fuc)
    {
        return Localization.Get(951000 + (int)fuc);
    }

    public static string GetQualityLocalization(QualityType quality)
    {
        return Localization.Get(950000 + (int)quality);
    }

    // Sets the currency's icon on the image given, or on the child image named after the currency.
    public static void ChangeCurrencyIcon(CurrencyType type, Component target)
    {
        if (target == null)
        {
            return;
        }
        var image = target as Image ?? Utility.FindChild<Image>(target.transform, type.ToString());
        if (image != null)
        {
            image.sprite = ResourceMgr.LoadSprite(AppConst.SpritePath + "Currency/" + type);
        }
    }

    // Animator speed for an attack-speed value: 1 plays at normal speed.
    public static float SpeedFomal(double value)
    {
        return Mathf.Max(0.1f, (float)value);
    }

    // Reach of a normal attack: the job's basic attack's (its first skill group's) prepareDistance, as the AI reads it.
    public static void GetAttackArea(CharacterBattleCtrl cbc)
    {
        cbc.NormalAttackArea = SkillGroupConfig.GetConfig(OccupationConfig.GetAllSkills(cbc.info.job)[0]).prepareDistance;
    }
}
