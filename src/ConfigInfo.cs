/*
 * Holds the game's design tables as one manager whose static Instance is set by Initialize. Most
 * tables are read from Easy Save files with ES3.Load the first time their accessor finds the
 * cached collection empty, and Reload methods replace or clear a cache on demand. Several loads
 * also build secondary indexes: forge recipes split by ForgeType and paired into decomposition
 * bounds, props grouped by function and quality plus a card-name lookup, skills split into rune
 * permutations, god skills and trigger skills, and maps split into cities and dungeons. ReadConfig
 * is a separate path that reads a JSON index resource and fills properties named in it through
 * reflection. Decomposition rewards, random prop picks and drop choices are computed from these
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Battle.AISystem;
using Battle.Props;
using Battle.Skills;
using com.jalladex.battle;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Hero.Player;
using LitJson;
using MyBox;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Random = System.Random;
using UObject = UnityEngine.Object;

/// <summary>
/// 策划配置管理
/// </summary>
/// 
[LuaCallCSharp]
public class ConfigInfo:ManagerBase
{
    /// <summary>
    /// Static helpers such as GetSkillChains, GetCardGroupAIConfig, GetMapConfig, allCities,
    /// GetRunes, GetSkillConfig and GetDataById all go through Instance, so this must run before
    /// any of them.
    /// </summary>
    public override void Initialize()
    {
        Instance = this;
    }

    #region 配置管理

    /// <summary>
    /// 配置管理
    /// </summary>
    private Dictionary<string, Config> configs = new Dictionary<string, Config>();

    /// <summary>
    /// 子项目
    /// </summary>
    private Dictionary<int, BehaviourConfig> behaviours = new Dictionary<int, BehaviourConfig>();

    /// <summary>
    /// Subset of Behaviours whose initBehaviours flag is set, built by InitBehaviours only while
    /// this is empty.
    /// </summary>
    private Dictionary<int, BehaviourConfig> initBehaviours = new Dictionary<int, BehaviourConfig>();
    /// <summary>
    /// Behaviours with create type SpeicalName, keyed by their name, built by NameBehaviours only
    /// while this is empty.
    /// </summary>
    private Dictionary<string, BehaviourConfig> nameBehaviours = new Dictionary<string, BehaviourConfig>();
    private Dictionary<string, CardGroupAIConfig> cardgroups = new Dictionary<string, CardGroupAIConfig>();
    

    /// <summary>
    /// 地图
    /// </summary>
    private Dictionary<string, MapConfig> maps = new Dictionary<string, MapConfig>();

    /// <summary>
    /// 技能
    /// </summary>
    private Dictionary<string, SkillConfig> skills = new Dictionary<string, SkillConfig>();
    /// <summary>
    /// Filled by the Skills getter: each rune-combine skill appears here six times, once per
    /// ordering of its three combineProps, so GetRunes finds it whatever order the runes are given
    /// in.
    /// </summary>
    public Dictionary<string, SkillConfig> runesSkills=new Dictionary<string, SkillConfig>();
    public Dictionary<string, SkillConfig> godSkills=new Dictionary<string, SkillConfig>();
    public List<SkillConfig> elementsTriggerSkills=new List<SkillConfig>();

    /// <summary>
    /// Each assignment also rebuilds Skillgrounps from the new values, so the grouping always
    /// matches the last dictionary assigned. Example: chains A and B in group g1 and C in g2 give
    /// {g1: [A, B], g2: [C]}, with list order following value.Values.
    /// </summary>
    public Dictionary<string, SkillChain> Skill
    {
        get { return skill; }
        set
        {
            skill = value;
            // A fresh dictionary is made instead of appending, so groups from an earlier
            // assignment do not survive.
            Skillgrounps=new Dictionary<string, List<SkillChain>>();
            foreach (var grounpskill in value.Values)
            {
                if (!Skillgrounps.ContainsKey(grounpskill.GroupId))
                {
                    Skillgrounps.Add(grounpskill.GroupId,new List<SkillChain>());
                }
                
                Skillgrounps[grounpskill.GroupId].Add(grounpskill);
            }
        }
    }

    public Dictionary<string, List<SkillChain>> Skillgrounps
    {
        get { return skillgrounps; }
        set { skillgrounps = value; }
    }

    /// <summary>
    /// Skill must have been assigned first, because skillgrounps stays null until then; an unknown
    /// group id throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public static List<SkillChain> GetSkillChains(string groupId)
    {
        Debug.Log(groupId);
        return Instance.Skillgrounps[groupId];
    }
    private Dictionary<string, SkillChain> skill;
    private Dictionary<string, List<SkillChain>> skillgrounps;

    /// <summary>
    /// 属性管理
    /// </summary>
    private static Dictionary<int, AttributeBaseConfig> attributeBaseConfigs = new Dictionary<int, AttributeBaseConfig>();

    #endregion

    public static ConfigInfo Instance;
    #region 读取配置

    /// <summary>
    /// 配置列表
    /// </summary>
    public Dictionary<string, Config> Configs
    {
        get { return configs; }
        set { configs = value; }
    }

    /// <summary>
    /// 读取配置
    /// 拿到正常的属性:==Config
    /// </summary>
    public void ReadConfig()
    {
        // Reads the index table "Configs/Configs"; each entry gives a class name, the name of a
        // ConfigInfo property (Container) and a resource path. For each entry, ReadConfigss is
        // closed over that class and its result is assigned to that property. The try wraps the
        // whole loop, so the first failing entry is logged and the entries after it are not
        // processed.
        try
        {
            Configs = ReadConfigss<Config>("Configs/Configs");

            Type myselfType = typeof(ConfigInfo);

            if (Configs == null) return;
            foreach (var config in Configs.Values)
            {
                MethodInfo methodForInvoke = myselfType.GetMethod("ReadConfigss"); //获取反射类型

                //通过类名拿到对应的类
                Type classType = Type.GetType(config.ClassName); //通过类名获取type
                Debug.Log(classType);
                // MakeGenericMethod throws if the class does not satisfy ReadConfigss's ConfigBase
                // constraint.
                methodForInvoke = methodForInvoke.MakeGenericMethod(classType); //方法注入泛型
                // Container must name a public property whose type accepts Dictionary<string, T>.
                // Setting it goes through the property's setter, so a Container of "Skill" would
                // also rebuild Skillgrounps.
                PropertyInfo field = myselfType.GetProperty(config.Container);
                Debug.Log(methodForInvoke+"     ////  "+field+"   /// "+Instance+"  "+config.Path);
                field.SetValue(Instance, methodForInvoke.Invoke(Instance, new object[] {config.Path}), null); //将方法赋值
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }



    /// <summary>
    /// 读取不同类型的配置
    /// </summary>
    /// <param name="path">地址</param>
    /// <typeparam name="T">类型</typeparam>
    /// <returns></returns>
    public Dictionary<string, T> ReadConfigss<T>(string path) where T : ConfigBase

    {
        // Loads the TextAsset through ResourceMgr and parses it with LitJson. Each top-level
        // element is written back to JSON and mapped to T, then stored under its Id. A duplicate
        // Id makes Add throw ArgumentException, which ends the whole load.
        Dictionary<string, T> returnConfig = new Dictionary<string, T>();
        TextAsset configText = ResourceMgr.Load<TextAsset>(path, false);
        Debug.Log(Localization.Get(90066)+configText);
        var content = JsonMapper.ToObject(configText.text);
        foreach (var item in content)
        {
            // The JsonData element is round-tripped through ToJson so the typed ToObject<T>
            // overload can map it.
            T config = JsonMapper.ToObject<T>(JsonMapper.ToJson(item));
            returnConfig.Add(config.Id, config);
        }

        return returnConfig;
    }

    #endregion

    #region 获取配置

    /// <summary>
    /// Finds a public field of ConfigInfo named dataName by reflection, reads it from Instance and
    /// returns the entry for id. The type argument only drives inference. Example: GetDataById("x",
    /// "godSkills", someSkillConfig) returns godSkills["x"]. The two loops only write field names
    /// and keys to the log.
    /// </summary>
    public static T GetDataById<T>(string id,string dataName,T type) where  T : ConfigBase 
    {
        FieldInfo[] fieldInfos = typeof(ConfigInfo).GetFields();
        foreach (var fieldInfo in fieldInfos)
        {
            Debug.Log(fieldInfo);
        }
        // The as-cast gives null unless the field's type is exactly Dictionary<string, T>; an id
        // missing from the dictionary throws KeyNotFoundException.
        Dictionary<string, T> dictionary = typeof(ConfigInfo).GetField(dataName).GetValue(Instance) as Dictionary<string, T>;
        foreach (var pair in dictionary)
        {
            Debug.Log(pair.Key);
        }
        return dictionary[id];
    }
    
    #endregion

    #region 属性相关

    /// <summary>
    /// 属性基础(标准)
    /// </summary>
    public static Dictionary<int, AttributeBaseConfig> AttributeBaseConfigs
    {
        get
        {
            // Count == 0 doubles as the "not loaded" test, which holds for all the lazy accessors
            // below: a table saved empty is read again from disk on every access.
            if (attributeBaseConfigs.Count == 0)
            {
                attributeBaseConfigs = ES3.Load<Dictionary<int, AttributeBaseConfig>>(AppConst.attributeBase, AppConst.AttributeSave);
            }
            return attributeBaseConfigs;
        }
        set { attributeBaseConfigs = value; }
    }

    #endregion

    #region AI行为

    public Dictionary<int, BehaviourConfig> InitBehaviours
    {
        get
        {
            if (initBehaviours.Count == 0)
            {
                // Reading Behaviours here loads that table if needed. Once this subset is
                // non-empty it is not rebuilt, even if Behaviours is replaced later.
                foreach (var behaviourConfig in Behaviours)
                {
                    if (behaviourConfig.Value.initBehaviours == true)
                    {
                        initBehaviours.Add(behaviourConfig.Key, behaviourConfig.Value);    
                    }
                }
            }

            return initBehaviours;
        }
        set { initBehaviours = value; }
    }
    
    
    public Dictionary<int, BehaviourConfig> Behaviours
    {
        get
        {
            if (behaviours.Count == 0)
            {
                // Loads the behaviour table from its Easy Save file on first use.
                behaviours = ES3.Load<Dictionary<int, BehaviourConfig>>(AppConst.behaviourDic,AppConst.BehaviourSave);
            }

            return behaviours;
        }
        set { behaviours = value; }
    }

    public Dictionary<string, BehaviourConfig> NameBehaviours
    {
        get
        {
            if (nameBehaviours.Count == 0)
            {
                // Names must be unique among SpeicalName behaviours, because Add throws
                // ArgumentException on a duplicate name.
                foreach (var behaviourConfig in Behaviours)
                {
                    if (behaviourConfig.Value.createType == BehaviourConfig.BehaviourCreateType.SpeicalName)
                    {
                        nameBehaviours.Add(behaviourConfig.Value.name,behaviourConfig.Value);
                    }
                }
            }

            return nameBehaviours;
        }
        set { nameBehaviours = value; }
    }

    
    public Dictionary<string, CardGroupAIConfig> CardGroups
    {
        get
        {
            if (cardgroups.Count == 0)
            {
                // Loads the card-group AI table from its Easy Save file on first use.
                cardgroups = ES3.Load<Dictionary<string, CardGroupAIConfig>>(AppConst.cardGroupAIDic, AppConst.CardGroupAISave);
            }

            return cardgroups;
        }
        set { cardgroups = value; }
    }

    /// <summary>
    /// 获取卡组AI配置
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static CardGroupAIConfig GetCardGroupAIConfig(string key)
    {
        // Returns null for an unknown key instead of throwing; both the check and the read go
        // through the lazy CardGroups getter.
        if (Instance.CardGroups.ContainsKey(key))
        {
            return Instance.CardGroups[key];
        }
        else
            return null;
    }
    
    
    

    #endregion
    
    
  #region 角色掉落

  /// <summary>
  /// The cache is static, while its accessor CharacterDropConfigs is an instance property.
  /// </summary>
  private static Dictionary<long, CharacterDropConfig> characterDropConfigs = new Dictionary<long, CharacterDropConfig>();

  //角色掉落
  public Dictionary<long, CharacterDropConfig> CharacterDropConfigs
  {
    get
    {
      if (characterDropConfigs.Count == 0)
      {
        characterDropConfigs =
          ES3.Load<Dictionary<long, CharacterDropConfig>>(AppConst.characterPropDrops, AppConst.CharacterPropDrop);
      }

      return characterDropConfigs;
    }
    set { characterDropConfigs = value; }
  }

  //刷新
  public static void ReloadCharacterDropConfig()
  {
    // Replaces the cache unconditionally, without waiting for it to be empty.
    characterDropConfigs =
      ES3.Load<Dictionary<long, CharacterDropConfig>>(AppConst.characterPropDrops, AppConst.CharacterPropDrop);
  }

  #endregion

    #region 锻造相关

    private static Dictionary<int, ForgeConfig> forgeConfigs = new Dictionary<int, ForgeConfig>();

    /// <summary>
    /// Reading this while it is empty runs ReloadForgeConfigs. That also fills the per-type tables
    /// below and decompostionBounds, so those stay empty until this getter is read or
    /// ReloadForgeConfigs is called.
    /// </summary>
    public static Dictionary<int, ForgeConfig> ForgeConfigs
    {
        get
        {
            if (forgeConfigs.Count == 0)
            {
                ReloadForgeConfigs();
            }

            return forgeConfigs;
        }
        set { forgeConfigs = value; }
    }

    /// <summary>
    /// Per-type views of forgeConfigs, filled only by ReloadForgeConfigs.
    /// </summary>
    public static Dictionary<int, ForgeConfig> EquipmentForgeConfigs = new Dictionary<int, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> MedicicalForgeConfigs = new Dictionary<int, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> MaterialForgeConfigs = new Dictionary<int, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> EnchantedForgeConfigs = new Dictionary<int, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> CookingForgeConfigs = new Dictionary<int, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> FishSalvageConfig = new Dictionary<int, ForgeConfig>();
    /// <summary>
    /// Reversed FishSalvage recipes, keyed by the prop they combine into.
    /// </summary>
    public static Dictionary<string, ForgeConfig> SalvageConfigs = new Dictionary<string, ForgeConfig>();
    public static Dictionary<int, ForgeConfig> EquipComposition = new Dictionary<int, ForgeConfig>();

    public static void ReloadForgeConfigs()
    {
        // The sub-tables are cleared before refilling because the loop only appends to them.
        forgeConfigs.Clear();
        forgeConfigs = ES3.Load<Dictionary<int, ForgeConfig>>(AppConst.forgeDic, AppConst.ForgeSave);
        EquipmentForgeConfigs.Clear();
        MedicicalForgeConfigs.Clear();
        MaterialForgeConfigs.Clear();
        EnchantedForgeConfigs.Clear();
        CookingForgeConfigs.Clear();
        FishSalvageConfig.Clear();
        SalvageConfigs.Clear();
        EquipComposition.Clear();
        foreach (var item in forgeConfigs)
        {
            // Each recipe lands in at most one per-type table; recipes of any other ForgeType are
            // kept only in forgeConfigs.
            if (item.Value.ForgeType == ForgeType.Equipment)
            {
                EquipmentForgeConfigs.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.Medicical)
            {
                MedicicalForgeConfigs.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.Material)
            {
                MaterialForgeConfigs.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.EnchantSkill)
            {
                EnchantedForgeConfigs.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.Cooking)
            {
                CookingForgeConfigs.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.FishSalvage)
            {
                FishSalvageConfig.Add(item.Key, item.Value);
            }
            else if (item.Value.ForgeType == ForgeType.EquipDecomposition)
            {
                EquipComposition.Add(item.Key, item.Value);
            }

            // A reversed FishSalvage recipe is also indexed by combinedProp; two such recipes with
            // the same combinedProp make Add throw.
            if (item.Value.isReverse && item.Value.ForgeType == ForgeType.FishSalvage)
            {
                SalvageConfigs.Add(item.Value.combinedProp, item.Value);
            }
        }

        // Must run after the loop, because it reads only the EquipComposition table filled above.
        GetEquipCompositionConfigs();
    }

    /// <summary>
    /// For each PropFuc, a list of decomposition bounds in pair order. GetEquipDecomposition
    /// indexes this list by item quality.
    /// </summary>
    public static Dictionary<GameTypes.PropFuc, List<DecompositionBound>> decompostionBounds =
        new Dictionary<GameTypes.PropFuc, List<DecompositionBound>>();

    /// <summary>
    /// One decomposition tier: a level range and up to three material drops. Each drop has an id, a
    /// count range (x low, y high) and a base chance. Base chances default to 1, 0.05 and 0.02, and
    /// Hasspecailvalue marks that the third drop is set.
    /// </summary>
    public class DecompositionBound
    {
        public GameTypes.PropFuc PropFuc;
        public Vector2 levelBounds;
        public string drop1Id;
        public Vector2 drop1NumBound;
        public float drop1rate = 1;
        public string drop2Id;
        public Vector2 drop2NumBound;
        public float drop2rate = 0.05f;
        public string drop3Id;
        public Vector2 drop3NumBound;
        public float drop3rate = 0.02f;
        public bool Hasspecailvalue;
    }

    /// <summary>
    /// Groups the EquipDecomposition recipes by the PropFuc of their product, then reads each group
    /// in consecutive pairs (from, to). The pair's product equipment levels give levelBounds, its
    /// material amounts give the count ranges, and the material ids come from the "to" recipe.
    /// Example: a group [r0, r1, r2, r3] yields bounds (r0, r1) at index 0 and (r2, r3) at index 1,
    /// in EquipComposition's enumeration order. Every recipe needs at least two propMaterials, and
    /// when "to" has a third, "from" must have one too.
    /// </summary>
    private static void GetEquipCompositionConfigs()
    {
        decompostionBounds.Clear();

        Dictionary<GameTypes.PropFuc, List<ForgeConfig>> orderForge =
            new Dictionary<GameTypes.PropFuc, List<ForgeConfig>>();
        foreach (var equipComposition in EquipComposition)
        {
            PropConfig configProp = equipComposition.Value.GetCombineProp();
            if (!orderForge.ContainsKey(configProp.propfuc))
            {
                orderForge.Add(configProp.propfuc, new List<ForgeConfig>());
            }
            orderForge[configProp.propfuc].Add(equipComposition.Value);
        }

        foreach (var pair in orderForge)
        {
            // Steps by two because each bound consumes a from/to pair.
            for (int i = 0; i < pair.Value.Count; i += 2)
            {
                //获得核心数据
                ForgeConfig from = pair.Value[i];
                ForgeConfig to = pair.Value[i + 1];

                GameTypes.PropFuc type = pair.Key;
                DecompositionBound bound = new DecompositionBound();
                // Ids come only from "to", so both recipes of a pair must list the same materials
                // in the same positions.
                bound.drop1Id = to.propMaterials[0].propId;
                bound.drop2Id = to.propMaterials[1].propId;
                bound.levelBounds = new Vector2(from.GetCombineProp().equipLevel, to.GetCombineProp().equipLevel);
                bound.drop1NumBound = new Vector2(from.propMaterials[0].amount, to.propMaterials[0].amount);
                bound.drop2NumBound = new Vector2(from.propMaterials[1].amount, to.propMaterials[1].amount);
                if (to.propMaterials.Count >= 3)
                {
                    bound.drop3Id = to.propMaterials[2].propId;
                    bound.drop3NumBound = new Vector2(from.propMaterials[2].amount, to.propMaterials[2].amount);

                    bound.Hasspecailvalue = true;
                }

                bound.PropFuc = type;

                if (!decompostionBounds.ContainsKey(type))
                {
                    decompostionBounds.Add(type, new List<DecompositionBound>());
                }

                decompostionBounds[type].Add(bound);
            }
        }
    }

    /// <summary>
    /// 获取装备分解
    /// </summary>
    /// <param name="removeEquipDatas"></param>
    /// <returns></returns>
    public static List<AwardInfo> GetEquipDecomposition(List<EquipData> removeEquipDatas)
    {
        // For every unit of every item (num times each), picks a bound from the item's PropFuc and
        // quality and rolls each material drop. Each successful roll adds its own AwardInfo, so
        // entries with the same propId are not merged.
        List<AwardInfo> awardInfos = new List<AwardInfo>();
        var forges = ForgeConfigs; // the bounds are filled when the forge table loads, which is on first use

        for (int i = 0; i < removeEquipDatas.Count; i++)
        {
            for (var j = 0; j < removeEquipDatas[i].num; j++)
            {
                PropConfig configProp = GetProp(removeEquipDatas[i].propId);
                try
                {
                    DecompositionBound bound = null;
                    // The bound index falls as quality rises: 符文 uses 3 − quality, every other
                    // function uses 4 − quality, so a non-符文 item whose quality value is 1 uses
                    // index 3. A missing PropFuc or an index outside the list throws, the catch
                    // below logs it, and that unit gives nothing.
                    if (configProp.propfuc == GameTypes.PropFuc.符文)
                    {
                        bound = decompostionBounds[configProp.propfuc][3 - (int) configProp.quality]; //品质越高id越小
                    }
                    else
                    {
                        bound = decompostionBounds[configProp.propfuc][4 - (int) configProp.quality]; //品质越高id越小
                    }
                   
                    if (Utility.Roll(bound.drop1rate))
                    {
                        AwardInfo matDrop = new AwardInfo();
                        matDrop.propId = bound.drop1Id;
                        // Count = x + (int)(clamp01(level / levelBounds.y) × (y − x)). Example:
                        // range (2, 10), levelBounds.y 40, equipLevel 20 gives ratio 0.5 and 2 +
                        // (int)(0.5 × 8) = 6. A level above levelBounds.y clamps to the full count
                        // y.
                        matDrop.num = (int) bound.drop1NumBound.x +
                                      (int) (Mathf.Clamp01(configProp.equipLevel / bound.levelBounds.y) *
                                             (bound.drop1NumBound.y - bound.drop1NumBound.x));
                        awardInfos.Add(matDrop);
                    }

                    // The chance for the second drop grows with level: drop2rate + ratio × 0.5.
                    // With the default 0.05 and a ratio of 0.5, that is 0.3.
                    if (Utility.Roll(
                        bound.drop2rate +
                        Mathf.Clamp01(configProp.equipLevel / bound.levelBounds.y) * 0.5f))
                    {
                        AwardInfo matDrop = new AwardInfo();
                        matDrop.propId = bound.drop2Id;
                        matDrop.num = (int) bound.drop2NumBound.x +
                                      (int) (Mathf.Clamp01(configProp.equipLevel / bound.levelBounds.y) *
                                             (bound.drop2NumBound.y - bound.drop2NumBound.x));
                        awardInfos.Add(matDrop);
                    }

                    if (bound.Hasspecailvalue)
                    {
                        // The third drop's chance is drop3rate + ratio × 0.2. With the default
                        // 0.02 and a ratio of 1, that is 0.22.
                        if (Utility.Roll(
                            bound.drop3rate +
                            Mathf.Clamp01(configProp.equipLevel / bound.levelBounds.y) * 0.2f))
                        {
                            AwardInfo matDrop = new AwardInfo();
                            matDrop.propId = bound.drop3Id;
                            matDrop.num = (int) bound.drop3NumBound.x +
                                          (int) (Mathf.Clamp01(configProp.equipLevel / bound.levelBounds.y) *
                                                 (bound.drop3NumBound.y - bound.drop3NumBound.x));
                            awardInfos.Add(matDrop);
                        }
                    }
                }
                catch (Exception e)
                {
                    // GetProp returns null for an unknown id, so configProp can be null here; the
                    // ?. keeps this log line from throwing. The catch sits inside the unit loop,
                    // so one bad item does not stop the others.
                    Debug.LogError(e+" "+configProp?.Name+" "+configProp?.Id);
                   
                }
            }
        }
        return awardInfos;
    }

    #endregion

    #region 关卡

    /// <summary>
    /// 关卡配置
    /// </summary>
    private static Dictionary<int, GameLevelConfig> gameLevels = new Dictionary<int, GameLevelConfig>();

    public static Dictionary<int, GameLevelConfig> GameLevels
    {
        get
        {
            if (gameLevels.Count == 0)
            {
                // Loads the level table from its Easy Save file on first use.
                gameLevels = ES3.Load<Dictionary<int, GameLevelConfig>>(AppConst.gameLevelDic, AppConst.GameLevelSave);
            }

            return gameLevels;
        }
        set { gameLevels = value; }
    }

    public static void ReloadGameLevelConfig()
    {
        gameLevels = ES3.Load<Dictionary<int, GameLevelConfig>>(AppConst.gameLevelDic, AppConst.GameLevelSave);
    }

    /// <summary>
    /// Replaces the map table and sets each MapConfig.Id to its dictionary key, so Id always
    /// matches the lookup key. It does not touch _allCities or _allDungounes, which keep what they
    /// already held.
    /// </summary>
    public void ReloadMapConfigs()
    {
        maps = ES3.Load<Dictionary<string, MapConfig>>(AppConst.mapDic, AppConst.MapSave);
        foreach (var item in maps)
        {
            item.Value.Id = item.Key;
        }
    }

    /// <summary>
    /// 地图
    /// </summary>
    public Dictionary<string, MapConfig> Maps
    {
        get
        {
            if (maps.Count == 0)
            {
                // Same Id stamping as ReloadMapConfigs, done on the first lazy load.
                maps = ES3.Load<Dictionary<string, MapConfig>>(AppConst.mapDic, AppConst.MapSave);
                foreach (var item in maps)
                {
                    item.Value.Id = item.Key;
                }
            }

            return maps;
        }
        set { maps = value; }
    }

    /// <summary>
    /// Returns null for an unknown id rather than throwing.
    /// </summary>
    public static MapConfig GetMapConfig(string Id)
    {
        if (Instance.Maps.ContainsKey(Id))
        {
            return Instance.Maps[Id];
        }

        return null;
    }

    /// <summary>
    /// 所有城镇
    /// </summary>
    public static Dictionary<string, MapConfig> allCities
    {
        get
        {
            // The first read fills both caches from Maps by Type: "City" and "Dungeons"; other
            // types are left out. Dungeons are set with the indexer, so entries already added by
            // allDungenous do not collide, while cities use Add into the empty cache. A null Type
            // makes Equals throw NullReferenceException.
            if (_allCities.Count == 0)
            {
                foreach (var item in Instance.Maps)
                {
                    if (item.Value.Type.Equals("City"))
                    {
                        _allCities.Add(item.Key, item.Value);
                    }
                    else if (item.Value.Type.Equals("Dungeons"))
                    {
                        _allDungounes[item.Key] = item.Value;
                    }
                }
            }

            return _allCities;
        }
    }

    private static Dictionary<string, MapConfig> _allCities = new Dictionary<string, MapConfig>();
    private static Dictionary<string, MapConfig> _allDungounes = new Dictionary<string, MapConfig>();

    public static Dictionary<string, MapConfig> allDungenous
    {
        get
        {
            // Mirror of allCities: fills both caches, using the indexer for cities and Add for
            // dungeons.
            if (_allDungounes.Count == 0)
            {
                foreach (var item in Instance.Maps)
                {
                    if (item.Value.Type.Equals("City"))
                    {
                        _allCities[item.Key] = item.Value;
                    }
                    else if (item.Value.Type.Equals("Dungeons"))
                    {
                        _allDungounes.Add(item.Key, item.Value);
                    }
                }
            }

            return _allDungounes;
        }
    }

    #endregion

    #region 价格相关

    /// <summary>
    /// 按数值所在的品质区间获取颜色
    /// </summary>
    /// <param name="fieldName"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Color GetColorByQualityRange(string fieldName, double value)
    {
        // Starts from 普通 and walks prices[fieldName].qualityBound. A value in an entry's [min,
        // max) range selects that entry's quality, and a later matching entry overrides an earlier
        // one. A value at or above 创世's max selects 创世; a value that matches nothing keeps 普通.
        // Example: value 12 against an entry [10, 20) picks that entry's key. An unknown fieldName
        // throws KeyNotFoundException.
        GameTypes.QualityType quality = GameTypes.QualityType.普通;
        foreach (var item in prices[fieldName].qualityBound)
        {
            if (value >= item.Value.min && value < item.Value.max)
                quality = item.Key;

            if (item.Key == GameTypes.QualityType.创世 && value >= item.Value.max)
                quality = GameTypes.QualityType.创世;
        }

        return ColorMgr.GetPropQuality(quality);
    }


    /// <summary>
    /// These price tables are not lazy: they stay empty until ReloadPriceConfigs runs.
    /// </summary>
    public static Dictionary<string, PriceConfig> prices = new Dictionary<string, PriceConfig>();
    public static Dictionary<GameTypes.PropFuc, QualityPriceConfig> qualityPrices = new Dictionary<GameTypes.PropFuc, QualityPriceConfig>();
    public static Dictionary<GameTypes.PropFuc, double> factors = new Dictionary<GameTypes.PropFuc, double>();
    public static Dictionary<GameTypes.PropFuc, List<double>> basePrice = new Dictionary<GameTypes.PropFuc, List<double>>();
    public static Dictionary<GameTypes.PropFuc, List<double>> upgradeGodPrice = new Dictionary<GameTypes.PropFuc, List<double>>();
    public double  pricePower;

    /// <summary>
    /// Reads six separate keys from the same price save file.
    /// </summary>
    public void ReloadPriceConfigs()
    {
        Debug.Log(Localization.Get(90154));
        prices = ES3.Load<Dictionary<string, PriceConfig>>(AppConst.priceDic, AppConst.PriceSave);
        qualityPrices = ES3.Load<Dictionary<GameTypes.PropFuc, QualityPriceConfig>>(AppConst.qualityPriceDic, AppConst.PriceSave);
        factors = ES3.Load<Dictionary<GameTypes.PropFuc, double>>(AppConst.propTypeFactor, AppConst.PriceSave);
        basePrice = ES3.Load<Dictionary<GameTypes.PropFuc, List<double>>>(AppConst.propTypePriceBase, AppConst.PriceSave);
        pricePower = ES3.Load<double>(AppConst.pricePower, AppConst.PriceSave);
        upgradeGodPrice = ES3.Load<Dictionary<GameTypes.PropFuc, List<double>>>(AppConst.upgradeGodPrice, AppConst.PriceSave);
    }

    #endregion

    #region 道具属性

    /// <summary>
    /// 道具配置
    /// </summary>
    private static Dictionary<string, PropConfig> props = new Dictionary<string, PropConfig>();
    /// <summary>
    /// Card name mapped to prop id, filled as a side effect of the Props getter.
    /// </summary>
    public static Dictionary<string, string> propXCards = new Dictionary<string, string>();

    private static Dictionary<GameTypes.PropFuc, Dictionary<GameTypes.QualityType, List<PropConfig>>> propGroups =
        new Dictionary<GameTypes.PropFuc, Dictionary<GameTypes.QualityType, List<PropConfig>>>();

    /// <summary>
    /// Props grouped by quality across all functions; filled by PropGroupInit.
    /// </summary>
    static Dictionary<GameTypes.QualityType, List<PropConfig>> QualityProps =
        new Dictionary<GameTypes.QualityType, List<PropConfig>>();

    public void ReloadPropConfigs()
    {
        // Clearing props makes the next Props read reload from disk. propXCards is cleared first
        // so its refill does not hit duplicate keys, and PropGroupInit then reads Props, so the
        // reload happens right here.
        props.Clear();
        propXCards.Clear();
        propGroups.Clear();
        QualityProps.Clear();
        ConfigInfo.PropGroupInit();
    }

    /// <summary>
    /// Stays 0 until Props has been read, because propXCards is filled only there.
    /// </summary>
    public int CardTotalAmount
    {
        get { return propXCards.Count; }
    }


    /// <summary>
    /// Builds propGroups and QualityProps only while propGroups is empty, reading Props (and so
    /// loading it) along the way. The GetRandomProp overloads do not call this themselves, so it
    /// must run first.
    /// </summary>
    public static void PropGroupInit()
    {
        if (propGroups.Count == 0)
        {
            foreach (var item in Props)
            {
                if (!propGroups.ContainsKey(item.Value.propfuc))
                {
                    propGroups.Add(item.Value.propfuc, new Dictionary<GameTypes.QualityType, List<PropConfig>>());
                }

                if (!propGroups[item.Value.propfuc].ContainsKey(item.Value.quality))
                {
                    propGroups[item.Value.propfuc].Add(item.Value.quality, new List<PropConfig>());
                }

                propGroups[item.Value.propfuc][item.Value.quality].Add(item.Value);

                if (!QualityProps.ContainsKey(item.Value.quality))
                {
                    QualityProps.Add(item.Value.quality, new List<PropConfig>());
                }

                QualityProps[item.Value.quality].Add(item.Value);
            }
        }
    }

    /// <summary>
    /// 道具
    /// </summary>
    public static Dictionary<string, PropConfig> Props
    {
        get
        {
            if (props.Count == 0)
            {
                // The first load also records every 卡片 prop in propXCards by Name; two cards with
                // the same Name make Add throw ArgumentException.
                props = ES3.Load<Dictionary<string, PropConfig>>(AppConst.propDic, AppConst.PropSave);
                foreach (var keyValuePair in props)
                {
                    if (keyValuePair.Value.propfuc == GameTypes.PropFuc.卡片)
                    {
                        propXCards.Add(keyValuePair.Value.Name, keyValuePair.Value.Id);
                        
                    }
                }
            }

            return props;
        }
        set { props = value; }
    }

    /// <summary>
    /// 获取道具
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public static PropConfig GetProp(string propId)
    {
        // A null or empty id returns null. An unknown id is logged and also returns null, because
        // the catch absorbs the indexer's KeyNotFoundException.
        if (string.IsNullOrEmpty(propId))
        {
            return null;
        }

        try
        {
            return Props[propId];
        }
        catch (Exception)
        {
            Debug.LogError(propId);
            return null;
        }
    }

    /// <summary>
    /// Chooses among props of this function and quality that are neither CantBuy nor CantComb.
    /// Returns null when the function or quality is absent, including before PropGroupInit, or when
    /// nothing passes the filter. Otherwise it shuffles the list and returns the element at
    /// Utility.RollIndex(0, Count).
    /// </summary>
    public static PropConfig GetRandomProp(GameTypes.PropFuc fuc, GameTypes.QualityType type)
    {
        if (!propGroups.ContainsKey(fuc))
        {
            return null;
        }

        if (!propGroups[fuc].ContainsKey(type))
        {
            return null;
        }

        List<PropConfig> propConfigs =
            propGroups[fuc][type].Where(x => x.CantBuy == false && x.CantComb == false).ToList();

        if (propConfigs.Count == 0)
        {
            return null;
        }
        DropConfig.KunthDurstenfeldShuffle(propConfigs);
        return propConfigs[Utility.RollIndex(0, propConfigs.Count)];
    }

    public static PropConfig GetRandomProp(GameTypes.QualityType type)
    {
        // Filters across all functions, dropping NoCombineMaterial props and 任务 props.
        // QualityProps must already hold this quality, otherwise the indexer throws
        // KeyNotFoundException.
        List<PropConfig> propConfigs = QualityProps[type].Where(x => x.NoCombineMaterial == false &&
                                                                     x.propfuc != GameTypes.PropFuc.任务).ToList();
        DropConfig.KunthDurstenfeldShuffle(propConfigs);
        return propConfigs[Utility.RollIndex(0, propConfigs.Count)];
    }


    public static PropConfig GetRandomProp(GameTypes.QualityType type, GameTypes.PropFuc propFuc)
    {
        // Same as the overload above, but keeps only props of the given function.
        List<PropConfig> propConfigs = QualityProps[type].Where(x => x.NoCombineMaterial == false &&
                                                                     x.propfuc == propFuc).ToList();
        DropConfig.KunthDurstenfeldShuffle(propConfigs);
        return propConfigs[Utility.RollIndex(0, propConfigs.Count)];
    }

    public static PropConfig GetRandomPropIncreasment(GameTypes.QualityType type, GameTypes.PropFuc propFuc,
        double percent)
    {
        // Same filter as the previous overload; this one returns null when nothing passes.
        List<PropConfig> propConfigs = QualityProps[type].Where(x => x.NoCombineMaterial == false &&
                                                                     x.propfuc == propFuc).ToList();
		DropConfig.KunthDurstenfeldShuffle(propConfigs);
        if (propConfigs.Count == 0)
        {
            return null;
        }
        else
        {
            return propConfigs[Utility.RollIndex(0, propConfigs.Count)];    
        }
        
    }

    #endregion

    #region 等级相关

    /// <summary>
    /// 人物等级数字
    /// </summary>
    private static Dictionary<int, LevelConfig> charLevelConfigs = new Dictionary<int, LevelConfig>();

    public static Dictionary<int, LevelConfig> CharLevelConfigs
    {
        get
        {
            if (charLevelConfigs.Count == 0)
            {
                // The character level table is stored under the quality key and save file.
                charLevelConfigs = ES3.Load<Dictionary<int, LevelConfig>>(AppConst.qualityDic, AppConst.QualitySave);
            }

            return charLevelConfigs;
        }
        set { charLevelConfigs = value; }
    }

    private static int maxLevel = 0;

    public static int MaxLevel
    {
        get
        {
            // 0 is the "not loaded" marker, so a stored MAXLevel of 0 is read from disk again on
            // every access.
            if (maxLevel == 0)
            {
                maxLevel = ES3.Load<int>("MAXLevel", AppConst.QualitySave);
            }

            return maxLevel;
        }
    }

    #endregion

    #region 技能

    /// <summary>
    /// Returns null when no rune combination matches. runesSkills is filled only by the Skills
    /// getter, so Skills must have been read first.
    /// </summary>
    public static SkillConfig GetRunes(string matching)
    {
        SkillConfig skillConfig;
        Instance.runesSkills.TryGetValue(matching, out skillConfig);
        return skillConfig;
    }

    public void ReloadSkillConfigs()
    {
        // Reading Skills here may trigger a load before the clear. The derived tables are then
        // cleared, so the final Skills read reloads from disk and rebuilds them without Add
        // hitting duplicates.
        Skills?.Clear();
        runesSkills.Clear();
        godSkills.Clear();
        elementsTriggerSkills.Clear();
        var reloadedSkills = Skills;
    }

    /// <summary>
    /// 技能
    /// </summary>
    public Dictionary<string, SkillConfig> Skills
    {
        get
        {
            if (skills.Count == 0)
            {
                skills = ES3.Load<Dictionary<string, SkillConfig>>(AppConst.skillDic, AppConst.SkillSave);
                foreach (var item in skills)
                {
                    // Adds all six orderings of the three combineProps. Example: A, B, C give the
                    // keys ABC, ACB, BAC, BCA, CAB and CBA. Repeated props within a skill, or two
                    // rune skills with the same three props, produce equal keys and make Add throw
                    // ArgumentException. Every rune-combine skill needs at least three
                    // combineProps.
                    if (item.Value.type == SkillType.RuneCombineSkill)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[0]);
                        stringBuilder.Append(item.Value.combineProps[1]);
                        stringBuilder.Append(item.Value.combineProps[2]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[0]);
                        stringBuilder.Append(item.Value.combineProps[2]);
                        stringBuilder.Append(item.Value.combineProps[1]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[1]);
                        stringBuilder.Append(item.Value.combineProps[0]);
                        stringBuilder.Append(item.Value.combineProps[2]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[1]);
                        stringBuilder.Append(item.Value.combineProps[2]);
                        stringBuilder.Append(item.Value.combineProps[0]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[2]);
                        stringBuilder.Append(item.Value.combineProps[0]);
                        stringBuilder.Append(item.Value.combineProps[1]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                        stringBuilder = new StringBuilder();
                        stringBuilder.Append(item.Value.combineProps[2]);
                        stringBuilder.Append(item.Value.combineProps[1]);
                        stringBuilder.Append(item.Value.combineProps[0]);
                        runesSkills.Add(stringBuilder.ToString(), item.Value);
                    }
                    else if (item.Value.type == SkillType.GodSkill)
                    {
                        godSkills.Add(item.Key,item.Value);
                    }else if (item.Value.type == SkillType.BuffTriggerSkill)
                    {
                        elementsTriggerSkills.Add(item.Value);
                    }
                }
            }

            return skills;
        }
        set { skills = value; }
    }

    /// <summary>
    /// An unknown id is logged and falls back to the entry keyed "攻击不存在", which must exist in the
    /// table or the indexer throws KeyNotFoundException.
    /// </summary>
    public static SkillConfig GetSkillConfig(string id)
    {
        if (Instance.Skills.ContainsKey(id))
        {
            return Instance.Skills[id];
        }
        else
        {
            Debug.LogError("NoSkilliD" + id);
            return Instance.Skills["攻击不存在"];
        }
    }

    #endregion

    #region 系统

    private static Dictionary<int, SystemConfig> systemConfigInfo = new Dictionary<int, SystemConfig>();

    public static Dictionary<int, SystemConfig> SystemConfigInfo
    {
        get
        {
            if (systemConfigInfo.Count == 0)
            {
                // The first read loads the system table through ReloadSystemConfigs.
                ReloadSystemConfigs();
            }

            return systemConfigInfo;
        }
    }

    public static void ReloadSystemConfigs()
    {
        systemConfigInfo = ES3.Load<Dictionary<int, SystemConfig>>(AppConst.systemDic, AppConst.SystemSave);
    }

    #endregion

    #region 角色经验数值

    /// <summary>
    /// 角色经验数值
    /// </summary>
    private static Dictionary<int, CharacterDropData> characterDrops = new Dictionary<int, CharacterDropData>();

    /// <summary>
    /// 角色掉落数据
    /// </summary>
    public Dictionary<int, CharacterDropData> CharacterDrops
    {
        get
        {
            if (characterDrops.Count == 0)
            {
                // Loads the character drop table from its Easy Save file on first use.
                characterDrops = ES3.Load<Dictionary<int, CharacterDropData>>(AppConst.characterDropDic,
                    AppConst.CharacterDropSave);
            }

            return characterDrops;
        }
        set { characterDrops = value; }
    }

    /// <summary>
    /// 获取角色掉落数据
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public CharacterDropData GetCharacterDropData(int i)
    {
        // Throws KeyNotFoundException for an unknown index.
        return CharacterDrops[i];
    }

    /// <summary>
    /// 通过几率获取怪物Id
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public long GetDropId(int i)
    {
        // A single drop entry is returned directly with no random roll. Otherwise the list is
        // shuffled and the rates are collected after the shuffle, so each rate stays aligned with
        // its entry's index. The index returned by Utility.RandomByRate100 then selects the
        // charId.
        List<CharacterDropInfo> characterDropInfos = GetCharacterDropData(i).drops;
        if (characterDropInfos.Count == 1)
        {
            return characterDropInfos[0].charId;
        }

        DropConfig.KunthDurstenfeldShuffle(characterDropInfos);
        float[] floats = characterDropInfos.Select(x => x.dropRate).ToArray();

        return characterDropInfos[Utility.RandomByRate100(floats, 100)].charId;
    }

    #endregion

    #region 指引相关

    private static Dictionary<int, GuideConfig> guideConfigs = new Dictionary<int, GuideConfig>();
    public static Dictionary<int, GuideConfig> GuideConfigs
    {
        get
        {
            // A failed load is logged and the current, still empty dictionary is returned, so the
            // next read tries the load again.
            try
            {
                if (guideConfigs.Count == 0)
                {
                    guideConfigs = ES3.Load<Dictionary<int, GuideConfig>>(AppConst.guideSaveDic, AppConst.GuideSave);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("不存在配置"+e);
            }

            return guideConfigs;
        }
        set { guideConfigs = value; }
    }

    /// <summary>
    /// Clearing is enough: the next GuideConfigs read sees an empty cache and reloads.
    /// </summary>
    public static void ReloadGuideConfigs()
    {
        guideConfigs.Clear();
    }

    #endregion
    #region 语音相关

    private static List<SpeechInfo> speaks = new List<SpeechInfo>();
    public static List<SpeechInfo> Speaks
    {
        get
        {
            // Same pattern as GuideConfigs: a failed load is logged, and the empty list makes the
            // next read retry.
            try
            {
                if (speaks.Count == 0)
                {
                    speaks = ES3.Load<List<SpeechInfo>>(AppConst.speakSaveDic, AppConst.SpeakSave);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("不存在语音配置"+e);
            }

            return speaks;
        }
        set { speaks = value; }
    }

    #endregion
}
