/*
 * Holds one session's game state, reached through FacadeMgr.gameData: party characters keyed by
 * Cid, the props inventory keyed by a running prop id, reactive currencies and stamina, quests,
 * events, map, hallow and purchase records, card slots and five fight slots. Initialize must run
 * first, because Simulator creates the reactive values, fight slots and godBattleData that later
 * methods read without checks. Mutators usually edit a dictionary in place and then broadcast a
 * Commands message so panels and quest triggers refresh. Prop ids listed in economicSet become
 * currency, stamina, battle point or energy changes instead of inventory entries. ForgeCheckResult
 * plans forge material use from props.
 */
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using UniRx;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static GameTypes;

/// <summary>
/// Most members act on this instance, but several read or write FacadeMgr.gameData instead, so they
/// assume that property points at this same manager.
/// </summary>
public class GameDataMgr : ManagerBase
{
    /// <summary>
    /// Card collections of card-game NPCs keyed by NPC name; each CardPlayerSave.ownerCard maps a
    /// card prop id to a copy count. CreatePlayerCardSave creates the saves, and AddCardSave and
    /// RemoveCardSave change the counts.
    /// </summary>
    public Dictionary<string, CardPlayerSave> NpcCardSave = new Dictionary<string, CardPlayerSave>();
    /// <summary>
    /// Card group key set by PlayCardUseGroup before CardScene loads; it also names the NPC save
    /// and the AI config that GetCurrentCardNpcSepicalCardLeft reads.
    /// </summary>
    public string CardLevel;
    /// <summary>
    /// Backing store for EquipedCards: prop ids of the cards in play, with 0 marking an empty slot.
    /// CheckEquipedCards creates it with five slots and zeroes ids that are no longer in props.
    /// </summary>
    private long[] equipedCards;
    public int CreateCreatorAddAP = 0;
    /// <summary>
    /// Last character id handed out by GetCharId, read and written through CharId.
    /// </summary>
    private long charId;     //累计    
    /// <summary>
    /// Party members keyed by Cid. GetPlayerData() treats the first entry as the leader, and the
    /// attribute, heal and behaviour helpers loop over every entry.
    /// </summary>
    public Dictionary<long, CharacterData> mapCharacterInfos = new Dictionary<long, CharacterData>();
    /// <summary>
    /// Created in Simulator, whose subscription broadcasts MoneyChanged with CurrencyType.Money on
    /// every change; ChangeCurrency floors it at 0.
    /// </summary>
    public ReactiveProperty<long> money;
    public ReactiveProperty<long> elementstones;
    /// <summary>
    /// Star coin balance, wired like money but broadcast as CurrencyType.StarCoin.
    /// </summary>
    public ReactiveProperty<long> stars;
    /// <summary>
    /// Balance broadcast as CurrencyType.SkillPoint; ReleaseHallowProp pays hallow costs from it.
    /// </summary>
    public ReactiveProperty<long> skillPoint;
    /// <summary>
    /// Current stamina, kept in 0..MaxStima by ChangeStima. Simulator does not create it, so
    /// ChangeStima returns early while it is null. RecoveryStimaPercoent and the full, low and
    /// empty checks read Value directly and need it set.
    /// </summary>
    public ReactiveProperty<int> stima;
    /// <summary>
    /// Base part of MaxStima; with addStima 5 the cap is 30 + 5 = 35.
    /// </summary>
    public int BaseStima = 30;
    /// <summary>
    /// Created lazily by SpringUsed; maps a map name to whether its spring has been used.
    /// </summary>
    private Dictionary<string, bool> springUsed;
    /// <summary>
    /// Added to BaseStima to form MaxStima.
    /// </summary>
    public int addStima = 0;
    /// <summary>
    /// Extra stamina charged on every positive cost in ChangeStima: a cost of 3 with CostAddStima 2
    /// removes 5. Restores ignore it.
    /// </summary>
    public int CostAddStima;
    /// <summary>
    /// Separate counter changed by ChangeNagiv and clamped to 0..maxnNegtive.
    /// </summary>
    public ReactiveProperty<int> negtive;
    /// <summary>
    /// Upper bound for negtive; while it stays 0, ChangeNagiv clamps every result to 0.
    /// </summary>
    public int maxnNegtive = default;

    private double expPercentBase = 1;

    /// <summary>
    /// Starting battle point pool. BattlePoint and BattlePointBase both read and write this one
    /// field.
    /// </summary>
    private int battlePointBase = 15;

    private double moneyPercentBase = 1;

    /// <summary>
    /// Static, so the value is shared by every GameDataMgr and outlives Dispose;
    /// ResetAllGameGlobalData puts it back to 1.
    /// </summary>
    private static int startCharacterAmount = 1;

    /// <summary>
    /// Props queued by AddPropInInitData and exposed through NewProps; they are kept apart from
    /// props.
    /// </summary>
    private List<EquipData> newProps = new List<EquipData>();
    public float BattleTreasureAwardsTime = 3;
    public long levelUpSkill = 60;

    #region AdventureJobCoin
    /// <summary>
    /// Only job0Coin starts with a value. The other four are created the first time Job1Coin
    /// through Job4Coin are read, which is how economicGet reaches them.
    /// </summary>
    ReactiveProperty<long> job0Coin = new ReactiveProperty<long>(0);
    ReactiveProperty<long> job1Coin;
    ReactiveProperty<long> job2Coin;
    ReactiveProperty<long> job3Coin;
    ReactiveProperty<long> job4Coin;
    #endregion

    /// <summary>
    /// Quest progress keyed by quest id. AddOrChangeQuestStatus creates the dictionary on demand,
    /// but ChangeTaskTraceState, GetTaskTraceState, TrackNotEngough and RemoveQuestId expect it to
    /// exist already.
    /// </summary>
    public Dictionary<string, QuestStatus> questStatus;
    /// <summary>
    /// Event records keyed by event id. Simulator creates the dictionary, and GetEvent recreates it
    /// whenever it is null.
    /// </summary>
    public Dictionary<string, EventConditionConfig> events;
    /// <summary>
    /// Completion flags keyed by FinishInfo. ChangeFinishEvent lets a false flag turn true but
    /// never turns a true one back to false.
    /// </summary>
    public Dictionary<FinishInfo, bool> finishCaches;
    public float SEAudio;
    public float BGMAudio;
    public float SoundAudio;

    /// <summary>
    /// LoadTraing sets this to 16 before loading the training scene.
    /// </summary>
    public int LevelGroupId;
    /// <summary>
    /// The behaviourPoint getter raises anything below 6 back to 6 and writes that value here.
    /// </summary>
    public int behaviourPointBase = 6;
    private double expPercentAdd = 0;
    private int battlePointAdd = 0;
    /// <summary>
    /// EXPPercent is 1 plus this value, so 0.25 yields 1.25.
    /// </summary>
    public double ExpPercentAdd;
    /// <summary>
    /// MoneyPercent is 1 plus this value, so 0.1 yields 1.1.
    /// </summary>
    public double MoneyPercentAdd;
    public bool CaculationExpWithOutFight = false;
    public float CaculationExpWithOutFightAddPercent = 0;

    public bool MistRing = false;

    public bool OpenMist = false;

    public string currentLevel;


    /// <summary>
    /// 回合制战斗结果统计
    /// </summary>
    public int BattleResult;

    /// <summary>
    /// 战斗结算特殊说明
    /// </summary>
    public int BattleSpeicalState;




    /// <summary>
    /// 锻造减免
    /// </summary>
    public float forgeEquippercent_Decreasement;
    /// <summary>
    /// Fraction by which Material forge needs shrink; forgeMaterialpercent clamps it to 0..1 before
    /// use.
    /// </summary>
    public float forgeMaterialpercent_Decreasement;
    /// <summary>
    /// Fraction by which Cooking forge needs shrink; cookingMaterialpercent clamps it to 0..1.
    /// </summary>
    public float cookingMaterialpercent_Decreasement;

    /// <summary>
    /// Fraction by which MedicalMaterial forge needs shrink; forgeMedicalpercent clamps it to 0..1.
    /// </summary>
    public float forgeMedicalpercent_Decreasement;

    /// <summary>
    /// Fraction by which EnchantSkill forge needs shrink; forgeEnchantpercent clamps it to 0..1.
    /// </summary>
    public float forgeEnchantpercent_Decreasement;

    /// <summary>
    /// Multiplier that CheckPropResult applies to Equipment forge material needs. A decrease of 0.3
    /// gives 0.7. A decrease of 1.5 is clamped to 1 and gives 0, and -0.2 is clamped to 0 and gives
    /// 1, so the result always lies in 0..1.
    /// </summary>
    public float forgeEquippercent
    {
        get
        {
            return Mathf.Max(0, 1 - Mathf.Clamp01(forgeEquippercent_Decreasement));
        }
    }

    /// <summary>
    /// Multiplier for Material forge needs, worked out from forgeMaterialpercent_Decreasement the
    /// same way as forgeEquippercent.
    /// </summary>
    public float forgeMaterialpercent
    {
        get
        {
            return Mathf.Max(0, 1 - Mathf.Clamp01(forgeMaterialpercent_Decreasement));
        }
    }

    /// <summary>
    /// Multiplier for Cooking forge needs, from cookingMaterialpercent_Decreasement.
    /// </summary>
    public float cookingMaterialpercent
    {
        get
        {
            return Mathf.Max(0, 1 - Mathf.Clamp01(cookingMaterialpercent_Decreasement));
        }
    }

    /// <summary>
    /// Multiplier for MedicalMaterial forge needs, from forgeMedicalpercent_Decreasement.
    /// </summary>
    public float forgeMedicalpercent
    {
        get
        {
            return Mathf.Max(0, 1 - Mathf.Clamp01(forgeMedicalpercent_Decreasement));
        }
    }

    /// <summary>
    /// Multiplier for EnchantSkill forge needs, from forgeEnchantpercent_Decreasement.
    /// </summary>
    public float forgeEnchantpercent
    {
        get
        {
            return Mathf.Max(0, 1 - Mathf.Clamp01(forgeEnchantpercent_Decreasement));
        }
    }

    #region EndGame

    /// <summary>
    /// Raised to 2 the first time AddJobCoin is read while it is 1 or lower; the getter writes the
    /// field back.
    /// </summary>
    private int baseJobCoinBase;
    public int addJobCoinBase = 0;
    /// <summary>
    /// A base of at least 2 plus addJobCoinBase: with the base still 0 and addJobCoinBase 3, the
    /// getter returns 2 + 3 = 5.
    /// </summary>
    public int AddJobCoin
    {
        get
        {
            if (baseJobCoinBase <= 1)
            {
                baseJobCoinBase = 2;
            }
            return baseJobCoinBase + addJobCoinBase;
        }
    }

    /// <summary>
    /// Added to the quantity of every 药草, 素材 or 食材 prop granted through AddEquipByConfig, so a
    /// value of 2 turns a grant of 3 into 5.
    /// </summary>
    public int AddSurvivorMaterialsFactor = 0;

    public float AddSoulFactor = 0;

    public float AddSkillRestractFactor = 0;

    #endregion
    /// <summary>
    /// Queues the prop in NewProps only; props and the inventory counts are left untouched.
    /// </summary>
    public void AddPropInInitData(EquipData equip)
    {
        NewProps.Add(equip);
    }

    public void ClearAllProps()
    {
        NewProps.Clear();
    }

    /// <summary>
    /// Resets only NewProps, BattlePointAdd and the static StartCharacterAmount. Currencies, party
    /// and props keep their values.
    /// </summary>
    public void ResetAllGameGlobalData()
    {
        ClearAllProps();
        BattlePointAdd = 0;
        StartCharacterAmount = 1;
    }

    /// <summary>
    /// Total behaviour points are the base (at least 6, written back when lower) plus
    /// behaviourPointAdd, plus 6 per OverGameTime and 6 per lastHardLevel. With base 6, add 2,
    /// OverGameTime 1 and lastHardLevel 2, the getter returns 6 + 2 + 6 + 12 = 26.
    /// </summary>
    public int behaviourPoint
    {
        get
        {
            if (behaviourPointBase < 6)
            {
                behaviourPointBase = 6;
            }
            return behaviourPointBase + behaviourPointAdd + OverGameTime * 6 + lastHardLevel * 6;
        }
    }

    public EventConfig currentPassEvent;

    public NodeSaveData currentPassNode;

    /// <summary>
    /// Created in Simulator with currentCharging set to MaxNeedCharging; GetGodValue and
    /// SetGodValue reach its fields by name.
    /// </summary>
    public GodBattleSkillData godBattleData;

    /// <summary>
    /// 通过反射直接获取神态数据
    /// </summary>
    /// <param name="fieldName">字段名称</param>
    /// <returns></returns>
    public object GetGodValue(string fieldName)
    {
        // Type.GetField with only a name finds public fields. An unknown or non-public name yields
        // null, and the GetValue call then throws NullReferenceException.
        return typeof(GodBattleSkillData).GetField(fieldName).GetValue(godBattleData);
    }

    /// <summary>
    /// 通过反射直接设置神态数据
    /// </summary>
    /// <param name="fieldName">字段名称</param>
    /// <param name="value">设置值</param>
    public void SetGodValue(string fieldName, object value)
    {
        // FieldInfo.SetValue throws ArgumentException when value cannot be assigned to the field's
        // type, so callers must pass the matching boxed type, for example an int for an int field.
        typeof(GodBattleSkillData).GetField(fieldName).SetValue(godBattleData, value);
    }

    /// <summary>
    /// Simulator sets this to false; Listeners registers the ItemClick handler only while
    /// FacadeMgr.gameData.init is false.
    /// </summary>
    public bool init = false;

    #region 幽塔进度控制

    public string lastActiveState;

    public string lastActiveEventState;

    public string lastSpecialState;

    /// <summary>
    /// Added directly into behaviourPoint.
    /// </summary>
    public int behaviourPointAdd;

    /// <summary>
    /// IsDarknessOver turns true once this value passes 20.
    /// </summary>
    public int darknessComing;

    #endregion

    /// <summary>
    /// Clears AllMapBehaviour, then for each party member runs the Lua function named by
    /// specialSkill for every GolablSystem behaviour; ?.Invoke skips a function that is not found.
    /// A behaviour held by two characters runs twice. This method adds no ids to AllMapBehaviour
    /// itself.
    /// </summary>
    public void InitAllBasePointByBehaviours()
    {
        AllMapBehaviour.Clear();
        foreach (var pair in mapCharacterInfos)
        {
            foreach (var behaviourId in pair.Value.behaviours)
            {
                var behaviour = BehaviourConfig.GetBehaviour(behaviourId);
                if (behaviour.BehaviourActionType == BehaviourActionType.GolablSystem)
                {
                    LuaSumlator.GetFunction(behaviour.specialSkill)?.Invoke(new object[] { });
                }
            }
        }
    }

    /// <summary>
    /// Runs the specialSkill + "OnExit" Lua function for every GolablSystem id already in
    /// AllMapBehaviour, clears it, then applies the party's GolablSystem behaviours again, as
    /// InitAllBasePointByBehaviours does. Exit hooks run first so they act on the old set before it
    /// is cleared. AddCharacter calls this after a new member joins.
    /// </summary>
    public void ResetAllBasePointByBehaviours()
    {
        foreach (var behaviourId in AllMapBehaviour)
        {
            var behaviour = BehaviourConfig.GetBehaviour(behaviourId);
            if (behaviour.BehaviourActionType == BehaviourActionType.GolablSystem)
            {
                LuaSumlator.GetFunction(behaviour.specialSkill + "OnExit")?.Invoke(new object[] { });
            }
        }
        AllMapBehaviour.Clear();
        foreach (var pair in mapCharacterInfos)
        {
            foreach (var behaviourId in pair.Value.behaviours)
            {
                var behaviour = BehaviourConfig.GetBehaviour(behaviourId);
                if (behaviour.BehaviourActionType == BehaviourActionType.GolablSystem)
                {
                    LuaSumlator.GetFunction(behaviour.specialSkill)?.Invoke(new object[] { });
                }
            }
        }
    }

    #region 购买控制器
    /// <summary>
    /// Per-map purchase counts, keyed by map root name, then prop id, then BuyHistory.
    /// AddBuyHistory writes it, and GetBuyHistory creates missing map entries.
    /// </summary>
    public Dictionary<string, Dictionary<string, BuyHistory>> buyHistory = new Dictionary<string, Dictionary<string, BuyHistory>>();

    #endregion



    #region 小游戏评星扩展,随npc加入
    /// <summary>
    /// Each unit adds 6 to behaviourPoint.
    /// </summary>
    public int OverGameTime;
    /// <summary>
    /// Each unit adds 6 to behaviourPoint, as OverGameTime does.
    /// </summary>
    public int lastHardLevel;
    public bool isOverGame;
    public bool wantOverInit = false;
    public bool aisTrail = false;
    public bool ashowflag = false;
    public bool inheritSoul = false;

    public bool familyHeirloom = false;

    /// <summary>
    /// Raised by AddGodDegree at two points per degree.
    /// </summary>
    public int GoodDegree;
    #endregion
    /// <summary>
    /// LoadTraing sets this to true together with LevelGroupId.
    /// </summary>
    public bool canreplay = false;

    public bool IsDarknessOver()
    {
        // The comparison is strict: 20 gives false and 21 gives true.
        return darknessComing > 20;
    }

    public void AddGodDegree(int degree)
    {
        // Works on FacadeMgr.gameData rather than this, and doubles the argument, so a degree of 3
        // adds 6.
        FacadeMgr.gameData.GoodDegree += degree * 2;
        // Once the total reaches 80 and no single stack of prop "1769" holds at least one unit,
        // one copy is granted with tips and the award panel. The ContainProp check keeps later
        // calls from granting more while that stack exists.
        if (FacadeMgr.gameData.GoodDegree >= 80 && !FacadeMgr.gameData.ContainProp("1769", 1))
        {
            FacadeMgr.gameData.AddEquipByConfig("1769", 1, false, true, false);
        }
    }

    public void ResetGodData()
    {
        // godBattleData is null only before Simulator has run.
        if (godBattleData != null)
        {
            godBattleData.CheckUpdate();
        }
    }

    public void LoadTraing()
    {
        // While the content event panel is open and active, the alert is refused and a pop message
        // is shown instead.
        var contentPanel = FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
        if (contentPanel != null && contentPanel.gameObject.activeSelf)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000432));
            return;
        }
        // Two-button alert. Only the confirm action sets the training level group, allows replay
        // and loads BattleTraining in Single mode; the cancel action is null.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton,
            () =>
            {
                FacadeMgr.gameData.LevelGroupId = 16;
                FacadeMgr.gameData.canreplay = true;
                FacadeMgr.sceneMgr.LoadSceneAsync("BattleTraining", LoadSceneMode.Single, 1f);
            },
            null,
            Localization.Get(1000431),
            Localization.Get(1000433),
            Localization.Get(401252),
            Localization.Get(200297)
            );
    }

    internal GameTypes.PropFuc CurrentBagSelectType;
    internal InteratorShowType BagShowType;
    /// <summary>
    /// Target slot that OnItemChanged uses for skill, rune and potion items; the UI sets it before
    /// ItemClick fires.
    /// </summary>
    internal int currentEquipSlot;
    internal CharacterData currentSelectRole;

    internal int CurrentSelectCombineSlot;

    internal object currentSelectProp;

    internal IDisposable moveCheckTimer;
    internal HallowSlotType currentSelectHallowSlot;

    internal bool isMapFinalBossBattle;
    public bool isFlipingEventCard = false;
    public string currentSelectSkillStore;
    public long lastCreateSoulId;
    public CardEventType currentPickHallowType;
    public bool isPause = false;

    public float scaler = 0;
    public string DropGroupId;
    public string SubDropGroupId;

    /// <summary>
    /// Hallow placements per map root name, created by InitAllHallows; TryCreateNewMapHallowSave
    /// adds a save for the current map.
    /// </summary>
    public Dictionary<string, HallowMapSave> hallowMapSaves;
    /// <summary>
    /// A key present means the hallow has been found; its value turns true once ReleaseHallowProp
    /// pays for it.
    /// </summary>
    public Dictionary<string, bool> hallowReleaseInfo;

    /// <summary>
    /// Time.time mark of the last LeaveRecordTime call; GameTime accumulates the seconds between
    /// marks.
    /// </summary>
    public float startTime;
    public float GameTime;
    public int KillNum;
    public int DeadNum;
    public int BattleWin;
    public int BattleFail;
    public int CardWin;
    public int ExcavateTime;
    public int FishingTime;
    public int CookingTime;
    public int ForgeTime;

    /// <summary>
    /// Map saves keyed by map name. GetMapSave creates the dictionary when it is null, but
    /// AddMapSave expects it to exist.
    /// </summary>
    public Dictionary<string, MapSaveData> mapsSave;
    public int currentCardIndex;
    public string orignalMapName;
    public string currentSelectCity;
    public int levelSelect;

    /// <summary>
    /// Five slots filled in Simulator; each holds a character Cid, or -1 when the slot is empty.
    /// </summary>
    public List<ReactiveProperty<long>> onfightDatas;
    /// <summary>
    /// Cid of the single fighter. RemoveSingleFightCharacter clears it to 0 rather than the -1 used
    /// by onfightDatas.
    /// </summary>
    public ReactiveProperty<long> sigleFight;
    public bool autobattleFlag;

    /// <summary>
    /// Last id issued by GetPropId, so the next new entry gets PropId + 1.
    /// </summary>
    private long propId;

    #region 卡牌随机设置

    /// <summary>
    /// NPC names whose cards may be taken, written by ChangeCardCharacterSave and read by
    /// GetCardCharacterSave.
    /// </summary>
    public Dictionary<string, bool> playCardCharacters = new Dictionary<string, bool>();

    #endregion



    public override void Initialize()
    {
        // The order matters: Simulator resets init to false and builds the reactive values before
        // Listeners decides whether to subscribe.
        base.Initialize();
        Simulator();
        Listeners();
    }

    private void Listeners()
    {
        // Reads init through FacadeMgr.gameData, so if that property points at another instance,
        // that instance's flag decides.
        if (!FacadeMgr.gameData.init)
            FacadeMgr.AddMessage(Commands.ItemClick, this, OnItemChanged);
    }

    public void OnItemChanged(object[] parms)
    {
        Debug.Log(parms[0]);
        // Expected parms are [0] the clicked EquipData and [2] the CharacterData that receives it;
        // anything other than an EquipData in [0] is ignored.
        if (parms[0] is EquipData)
        {
            var data = parms[0] as EquipData;
            var prop_pf = data.GetProp().propfuc;
            var ownerdata = parms[2] as CharacterData;
            // Dispatches by prop function. Skills, runes and potions go to currentEquipSlot, 神器
            // only broadcasts ChangePropInfo, and cards need no slot. Every other function uses
            // its own enum value as the slot number.
            if (prop_pf == GameTypes.PropFuc.技能)
            {
                ChangeSkillSlot(data, FacadeMgr.gameData.currentEquipSlot, ownerdata);
            }
            else if (prop_pf == GameTypes.PropFuc.神器)
            {
                var procfg = data.GetProp();
                FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { data });
            }
            else if (prop_pf == GameTypes.PropFuc.符文)
            {
                ChangeRuneSlot(data, FacadeMgr.gameData.currentEquipSlot, ownerdata);
            }
            else if (prop_pf == GameTypes.PropFuc.药草)
            {
                ChangePoitionSlot(data, FacadeMgr.gameData.currentEquipSlot, ownerdata);
            }
            else if (prop_pf == GameTypes.PropFuc.卡片)
            {
                ChangeCardSlot(data, ownerdata);
            }
            else
            {
                ChangeEquipSlot(data, (int)prop_pf, ownerdata);
            }
            // The sound clip is looked up by the prop function's enum name.
            SoundManager.Create2DAudio(prop_pf.ToString());
        }
    }

    private void ChangePoitionSlot(EquipData equipData, int gameDataCurrentEquipSlot, CharacterData chardata)
    {
        // Records the owner and slot on the EquipData only; unlike the skill and rune paths, no
        // array on the character is touched.
        equipData.ownerId = chardata.Cid;
        equipData.slot = gameDataCurrentEquipSlot;
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { equipData });
    }

    private void ChangeCardSlot(EquipData equipData, CharacterData chardata)
    {
        // A card held by another character is first detached by clearing that owner's equipCardId;
        // ownerId 0 means the card is free.
        if (equipData.ownerId != 0)
        {
            var owner = FacadeMgr.gameData.GetPlayerData(equipData.ownerId);
            if (owner != null)
            {
                owner.equipCardId = 0;
            }
        }
        // The receiver drops its current card before equipping this one, so it never holds two.
        chardata.WithDrawCard();
        chardata.EquipCard(equipData);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { equipData });
    }

    public override void Dispose()
    {
        // The order matters: play time is banked and messages are disposed while
        // FacadeMgr.gameData is still set, because it is set to null two steps later.
        FacadeMgr.gameData.LeaveRecordTime();
        FacadeMgr.messageMgr.Dispose();
        base.Dispose();
        FacadeMgr.gameData = null;
        FacadeMgr.effectMgr.RegisterMessage();
        // The static CharacterData.characters collection is cleared as well, when it exists.
        CharacterData.characters?.Clear();
    }

    public void Simulator()
    {
        // Loads the saved volume first, then registers OnNewMapFind for the 开启新的地图 command.
        GameSaveMgr.LoadVolume();
        FacadeMgr.AddMessage(Commands.开启新的地图, this, OnNewMapFind);
        events = new Dictionary<string, EventConditionConfig>();
        onfightDatas = new List<ReactiveProperty<long>>();
        sigleFight = new ReactiveProperty<long>();
        init = false;
        // Creates exactly five fight slots, all starting at -1 (empty).
        for (int i = 0; i < 5; i++)
        {
            onfightDatas.Add(new ReactiveProperty<long>(-1));
        }
        money = new ReactiveProperty<long>();
        stars = new ReactiveProperty<long>();
        skillPoint = new ReactiveProperty<long>();
        // ReactiveProperty pushes its current value on Subscribe, so MoneyChanged fires once
        // immediately with 0. AddTo ties these subscriptions to the lifetime of the FacadeMgr
        // object, not to this manager.
        money.Subscribe(_ => FacadeMgr.BoardMessage(Commands.MoneyChanged, this, new object[] { _, GameTypes.CurrencyType.Money })).AddTo(MonoSingleton<FacadeMgr>.Instance);
        stars.Subscribe(_ => FacadeMgr.BoardMessage(Commands.MoneyChanged, this, new object[] { _, GameTypes.CurrencyType.StarCoin })).AddTo(MonoSingleton<FacadeMgr>.Instance);
        skillPoint.Subscribe(_ => FacadeMgr.BoardMessage(Commands.MoneyChanged, this, new object[] { _, GameTypes.CurrencyType.SkillPoint })).AddTo(MonoSingleton<FacadeMgr>.Instance);
        godBattleData = new GodBattleSkillData();
        // God charging starts full.
        godBattleData.currentCharging.Value = godBattleData.MaxNeedCharging.Value;
    }

    public void SimulatorData(List<CharacterData> datas)
    {
        // Replaces the whole party. Dictionary.Add throws ArgumentException if two entries share a
        // Cid.
        mapCharacterInfos = new Dictionary<long, CharacterData>();
        foreach (var data in datas)
        {
            mapCharacterInfos.Add(data.Cid, data);
        }
    }

    public static void SearchConfigs(CharacterData characterData, GameObject obj)
    {
        // Without the includeInactive flag, only active child renderers are gathered. Each
        // renderer name is stored so MartchCharacterModelConfig can turn those parts back on
        // later.
        var renderers = obj.GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            characterData.meshs.Add(renderer.name);
        }
        // All thirteen shader colors come from the first renderer's material, so obj needs at
        // least one active renderer. Reading Renderer.material gives that renderer its own
        // material instance. matsColor.Add throws if these keys are already present, so this can
        // run only once per CharacterData.
        characterData.matsColor.Add("_Color_Primary", renderers[0].material.GetColor("_Color_Primary"));
        characterData.matsColor.Add("_Color_Secondary", renderers[0].material.GetColor("_Color_Secondary"));
        characterData.matsColor.Add("_Color_Leather_Primary", renderers[0].material.GetColor("_Color_Leather_Primary"));
        characterData.matsColor.Add("_Color_Metal_Primary", renderers[0].material.GetColor("_Color_Metal_Primary"));
        characterData.matsColor.Add("_Color_Leather_Secondary", renderers[0].material.GetColor("_Color_Leather_Secondary"));
        characterData.matsColor.Add("_Color_Metal_Dark", renderers[0].material.GetColor("_Color_Metal_Dark"));
        characterData.matsColor.Add("_Color_Metal_Secondary", renderers[0].material.GetColor("_Color_Metal_Secondary"));
        characterData.matsColor.Add("_Color_Hair", renderers[0].material.GetColor("_Color_Hair"));
        characterData.matsColor.Add("_Color_Skin", renderers[0].material.GetColor("_Color_Skin"));
        characterData.matsColor.Add("_Color_Stubble", renderers[0].material.GetColor("_Color_Stubble"));
        characterData.matsColor.Add("_Color_Scar", renderers[0].material.GetColor("_Color_Scar"));
        characterData.matsColor.Add("_Color_BodyArt", renderers[0].material.GetColor("_Color_BodyArt"));
        characterData.matsColor.Add("_Color_Eyes", renderers[0].material.GetColor("_Color_Eyes"));
    }

    public static void MartchCharacterModelConfig(CharacterData characterData, GameObject obj)
    {
        // The name-to-renderer map includes inactive children; two renderers with the same name
        // make Dictionary.Add throw.
        var dick = new Dictionary<string, Renderer>();
        var renderers = obj.GetComponentsInChildren<Renderer>(true);
        foreach (var renderer in renderers)
        {
            dick.Add(renderer.name, renderer);
        }
        Material mat = null;
        // Each saved mesh is activated and given one shared clone of the first mesh's material,
        // then removed from the map. A name missing from the model throws KeyNotFoundException.
        for (int i = 0; i < characterData.meshs.Count; i++)
        {
            var name = characterData.meshs[i];
            dick[name].gameObject.SetActive(true);

            if (mat == null)
                mat = UnityEngine.Object.Instantiate<Material>(dick[name].material);
            dick[name].material = mat;
            dick.Remove(characterData.meshs[i]);
        }
        // mat is only assigned inside the loop, so meshs must list at least one renderer, and
        // matsColor must hold every key that SearchConfigs writes.
        mat.SetColor("_Color_Primary", characterData.matsColor["_Color_Primary"]);
        mat.SetColor("_Color_Secondary", characterData.matsColor["_Color_Secondary"]);
        mat.SetColor("_Color_Leather_Primary", characterData.matsColor["_Color_Leather_Primary"]);
        mat.SetColor("_Color_Metal_Primary", characterData.matsColor["_Color_Metal_Primary"]);
        mat.SetColor("_Color_Leather_Secondary", characterData.matsColor["_Color_Leather_Secondary"]);
        mat.SetColor("_Color_Metal_Dark", characterData.matsColor["_Color_Metal_Dark"]);
        mat.SetColor("_Color_Metal_Secondary", characterData.matsColor["_Color_Metal_Secondary"]);
        mat.SetColor("_Color_Hair", characterData.matsColor["_Color_Hair"]);
        mat.SetColor("_Color_Skin", characterData.matsColor["_Color_Skin"]);
        mat.SetColor("_Color_Stubble", characterData.matsColor["_Color_Stubble"]);
        mat.SetColor("_Color_Scar", characterData.matsColor["_Color_Scar"]);
        mat.SetColor("_Color_BodyArt", characterData.matsColor["_Color_BodyArt"]);
        mat.SetColor("_Color_Eyes", characterData.matsColor["_Color_Eyes"]);
        // Whatever is left in the map was not saved for this character, so its GameObject is
        // destroyed.
        foreach (var item in dick)
        {
            UnityEngine.Object.Destroy(item.Value.gameObject);
        }
        dick.Clear();
    }

    #region 卡牌出战管理

    /// <summary>
    /// Plain accessor; the card methods below call CheckEquipedCards before indexing the array.
    /// </summary>
    public long[] EquipedCards
    {
        get
        {
            return equipedCards;
        }

        set
        {
            equipedCards = value;
        }
    }

    private void CheckEquipedCards()
    {
        // A null array becomes five empty slots, and the method returns without further
        // validation.
        if (EquipedCards == null)
        {
            EquipedCards = new long[5];
            return;
        }
        // Any id not found in FacadeMgr.gameData.props is reset to 0, so cards that have left the
        // inventory drop out of play.
        for (int i = 0; i < EquipedCards.Length; i++)
        {
            if (!FacadeMgr.gameData.props.ContainsKey(EquipedCards[i]))
                EquipedCards[i] = 0;
        }
    }

    public void ChangeEquipCard(int index, long cardId)
    {
        CheckEquipedCards();
        // If the card already sits in another slot, the two slots swap. With [10, 20, 0, 0, 0],
        // ChangeEquipCard(2, 10) finds 10 at index 0, writes 10 to slot 2 and the old slot-2 value
        // 0 to slot 0, giving [0, 20, 10, 0, 0].
        int goalIndex = EquipedCards.ToList().IndexOf(cardId);
        if (goalIndex == -1)
        {
            EquipedCards[index] = cardId;
        }
        else
        {
            var last = EquipedCards[index];
            EquipedCards[index] = cardId;
            EquipedCards[goalIndex] = last;
        }
    }

    public void RemoveEquipCard(int index)
    {
        CheckEquipedCards();
        Debug.Log(Localization.Get(90430) + index);
        EquipedCards[index] = 0;
    }

    public bool RemoveEquipCard(long cardId)
    {
        CheckEquipedCards();
        // Clears only the first slot that holds cardId and reports whether one was found.
        for (int i = 0; i < EquipedCards.Length; i++)
        {
            if (EquipedCards[i] == cardId)
            {
                EquipedCards[i] = 0;
                return true;
            }
        }
        return false;
    }

    public bool FullCard()
    {
        #region 新的卡牌系统

        // Reads the array as stored, without CheckEquipedCards validation.
        if (EquipedCards == null)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90431));
            return false;
        }

        // A missing or short array shows the same pop message; an empty slot (0) returns false
        // silently.
        if (EquipedCards.Length < 5)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90431));
            return false;
        }

        for (int i = 0; i < EquipedCards.Length; i++)
        {
            if (EquipedCards[i] == 0)
            {
                return false;
            }
        }
        return true;
        #endregion
    }

    public void ClearAllEquipCard()
    {
        CheckEquipedCards();
        // After validation, every slot is set to 0.
        for (int i = 0; i < EquipedCards.Length; i++)
        {
            EquipedCards[i] = 0;
        }
    }

    /// <summary>
    /// Works as a toggle: a card already in play is removed and true is returned. With [5, 0, 7, 0,
    /// 0], AddCard(7) empties slot 2, while AddCard(9) fills slot 1. The result is false only when
    /// the card is absent and no slot holds 0.
    /// </summary>
    public bool AddCard(long cardId)
    {
        CheckEquipedCards();
        for (int i = 0; i < EquipedCards.Length; i++)
        {
            if (EquipedCards[i] == cardId)
            {
                EquipedCards[i] = 0;
                return true;
            }
        }
        for (int i = 0; i < EquipedCards.Length; i++)
        {
            if (EquipedCards[i] == 0)
            {
                EquipedCards[i] = cardId;
                return true;
            }
        }
        return false;
    }

    public bool CompareCardOnEquied(long id)
    {
        CheckEquipedCards();
        // Passing 0 returns true whenever any slot is empty, because empty slots hold 0.
        return EquipedCards.ToList().Contains(id);
    }
    #endregion


    #region 卡牌NPC存档扩展

    /// <summary>
    /// 新建一个Player Npc
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public CardPlayerSave CreatePlayerCardSave(string name)
    {
        // Returns the existing save for the name or creates one, so repeated calls share one
        // object.
        if (NpcCardSave.ContainsKey(name))
        {
            return NpcCardSave[name];
        }
        else
        {
            NpcCardSave.Add(name, new CardPlayerSave(name));
            return NpcCardSave[name];
        }
    }

    public void RemoveCardSave(string name, string cardId)
    {
        // An unknown NPC or card does nothing. Otherwise the count is decremented and the key
        // removed when it reaches 0, so 2 copies become 1 and then none.
        if (NpcCardSave.ContainsKey(name))
        {
            var cardSave = NpcCardSave[name];
            if (cardSave.ownerCard.ContainsKey(cardId))
            {
                cardSave.ownerCard[cardId]--;
                if (cardSave.ownerCard[cardId] == 0)
                {
                    cardSave.ownerCard.Remove(cardId);
                }
            }
        }
    }

    /// <summary>
    /// 为Npc添加一个卡牌
    /// </summary>
    /// <param name="name"></param>
    /// <param name="cardId"></param>
    public void AddCardSave(string name, string cardId)
    {
        // Only existing NPC saves are touched, so call CreatePlayerCardSave first. A new card
        // starts at 1, and a known one goes up by 1.
        if (NpcCardSave.ContainsKey(name))
        {
            if (NpcCardSave[name].ownerCard.ContainsKey(cardId))
            {
                NpcCardSave[name].ownerCard[cardId]++;
            }
            else
            {
                NpcCardSave[name].ownerCard.Add(cardId, 1);
            }
        }
    }
    public void GetCurrentCardNpcSave()
    {
        // Makes sure a save exists for CardLevel, creating an empty one on the first call.
        var cur = CreatePlayerCardSave(CardLevel);
    }
    /// <summary>
    /// 获取当前的卡牌系统的特级卡配置信息
    /// </summary>
    /// <returns></returns>
    public int GetCurrentCardNpcSepicalCardLeft()
    {
        var config = ConfigInfo.GetCardGroupAIConfig(CardLevel);
        var num = 0;

        // Calling CreatePlayerCardSave here creates an empty save if none exists. Counts copies
        // whose quality is at or above 卓越 in enum order: {A: 2 copies at that level, B: 1 copy
        // below it} gives 2.
        foreach (var items in CreatePlayerCardSave(CardLevel).ownerCard)
        {
            if (ConfigInfo.GetProp(items.Key).quality >= GameTypes.QualityType.卓越)
            {
                num += items.Value;
            }
        }

        return num;

    }

    /// <summary>
    /// 设置是否可以抢夺的类型
    /// </summary>
    /// <param name="charname"></param>
    /// <param name="save"></param>
    public void ChangeCardCharacterSave(string charname, bool save)
    {
        // Names with no entry in ConfigInfo.Instance.CardGroups are ignored.
        if (!ConfigInfo.Instance.CardGroups.ContainsKey(charname))
        {
            return;
        }
        if (playCardCharacters.ContainsKey(charname))
        {
            playCardCharacters[charname] = save;
        }
        else
        {
            playCardCharacters.Add(charname, save);
        }
    }
    /// <summary>
    /// 当前的非玩家是否可以抢夺卡片
    /// </summary>
    /// <param name="charname"></param>
    /// <returns></returns>
    public bool GetCardCharacterSave(string charname)
    {
        // Null or empty names, and names never set, are treated as false.
        if (String.IsNullOrEmpty(charname))
        {
            return false;
        }
        return playCardCharacters.ContainsKey(charname) && playCardCharacters[charname];
    }

    /// <summary>
    /// 使用某种卡牌设置
    /// </summary>
    /// <param name="cardGroup"></param>
    public void PlayCardUseGroup(string cardGroup)
    {
        // CardLevel changes only when the player confirms, right before CardScene loads in Single
        // mode.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton,
            () =>
            {
                CardLevel = cardGroup;
                FacadeMgr.sceneMgr.LoadSceneAsync("CardScene", LoadSceneMode.Single, 1f);
            },
            null,
            Localization.Get(608),
            Localization.Get(609),
            Localization.Get(401252),
            Localization.Get(200297)
            );
    }
    #endregion



    #region 角色属性
    public static Dictionary<GameTypes.JobType, Attribtues> CreateTemplate
    {
        get
        {
            // Filled with the five job types on the first read while empty; later reads return the
            // same static dictionary. GetJobTemplate does not use this cache.
            if (template.Count == 0)
            {
                template.Add(GameTypes.JobType.战士, AttributeBaseConfig.GetAttributes(GameTypes.JobType.战士));
                template.Add(GameTypes.JobType.法师, AttributeBaseConfig.GetAttributes(GameTypes.JobType.法师));
                template.Add(GameTypes.JobType.牧师, AttributeBaseConfig.GetAttributes(GameTypes.JobType.牧师));
                template.Add(GameTypes.JobType.骑士, AttributeBaseConfig.GetAttributes(GameTypes.JobType.骑士));
                template.Add(GameTypes.JobType.游侠, AttributeBaseConfig.GetAttributes(GameTypes.JobType.游侠));
            }

            return template;
        }
    }

    /// <summary>
    /// 获取职业基础属性
    /// </summary>
    /// <param name="job"></param>
    /// <returns></returns>
    public static Attribtues GetJobTemplate(GameTypes.JobType job)
    {
        // Asks AttributeBaseConfig on every call; any job outside the five listed gets an empty
        // Attribtues.
        switch (job)
        {
            case GameTypes.JobType.战士:
                return AttributeBaseConfig.GetAttributes(GameTypes.JobType.战士);
            case GameTypes.JobType.法师:
                return AttributeBaseConfig.GetAttributes(GameTypes.JobType.法师);
            case GameTypes.JobType.牧师:
                return AttributeBaseConfig.GetAttributes(GameTypes.JobType.牧师);
            case GameTypes.JobType.骑士:
                return AttributeBaseConfig.GetAttributes(GameTypes.JobType.骑士);
            case GameTypes.JobType.游侠:
                return AttributeBaseConfig.GetAttributes(GameTypes.JobType.游侠);
            default:
                return new Attribtues();

        }
    }
    private static Dictionary<GameTypes.JobType, Attribtues> template = new Dictionary<GameTypes.JobType, Attribtues>();
    #endregion


    #region 培养系统AP扩展
#pragma warning restore IDE0044 // 添加只读修饰符
    public static Dictionary<string, double> APCost
    {
        get
        {
            // Static AP cost per attribute key, filled once on the first read while empty. Each
            // key may be added only once, because Dictionary.Add throws on a repeat.
            if (_APCostConfigs.Count == 0)
            {
                _APCostConfigs.Add("MAXHP", 30);
                _APCostConfigs.Add("MAXAP", 20);
                _APCostConfigs.Add("ATK", 3);
                _APCostConfigs.Add("MAG", 4);
                _APCostConfigs.Add("RDM", 2);
                _APCostConfigs.Add("RST", 2);
                _APCostConfigs.Add("ADV", 1);
                _APCostConfigs.Add("HIT", 1);
                _APCostConfigs.Add("MOV", 0.02);
                _APCostConfigs.Add("SPD", 0.01);
                _APCostConfigs.Add("HAT", 0.05);
                _APCostConfigs.Add("CRI", 0.01);
                _APCostConfigs.Add("CRIM", 0.05);
                _APCostConfigs.Add("Wind", 0.01);
                _APCostConfigs.Add("Fire", 0.01);
                _APCostConfigs.Add("Lighting", 0.01);
                _APCostConfigs.Add("Ground", 0.01);
                _APCostConfigs.Add("Water", 0.01);
                _APCostConfigs.Add("Holy", 0.01);
                _APCostConfigs.Add("Dark", 0.01);
                _APCostConfigs.Add("HpAcc", 3);
                _APCostConfigs.Add("APAcc", 0.8);
                _APCostConfigs.Add("ATKAcc", 1);
                _APCostConfigs.Add("MAGAcc", 1.5);
                _APCostConfigs.Add("HITAcc", 1);
                _APCostConfigs.Add("RDMAcc", 1);
                _APCostConfigs.Add("RSTAcc", 1);
                _APCostConfigs.Add("ADVAcc", 1);
                _APCostConfigs.Add("APRAcc", 0.1);
                _APCostConfigs.Add("POISON", 0.02);
                _APCostConfigs.Add("PARALYSIS", 0.02);
                _APCostConfigs.Add("FREEZE", 0.02);
                _APCostConfigs.Add("STONE", 0.02);
                _APCostConfigs.Add("SILENCE", 0.02);
                _APCostConfigs.Add("FRAILTY", 0.02);
                _APCostConfigs.Add("DEATH", 0.02);
                _APCostConfigs.Add("BLEED", 0.02);

                _APCostConfigs.Add("APR", 0.5);
            }

            return _APCostConfigs;
        }
    }
    private static Dictionary<string, double> _APCostConfigs = new Dictionary<string, double>();
#pragma warning restore IDE0044 // 添加只读修饰符
    #endregion


    #region 角色数据相关
    /// <summary>
    /// 严格匹配基础数据
    /// </summary>
    public void ResetCharacterDataByConfig()
    {
        // Reapplies config data to every party member, choosing the template path or the job path
        // by each member's useCreated flag.
        foreach (var pair in FacadeMgr.gameData.mapCharacterInfos)
        {
            var chardata = pair.Value;
            ResetCharacterData(chardata, chardata.useCreated);
        }
    }

    /// <summary>
    /// 基础数据
    /// </summary>
    /// <param name="character"></param>
    private static void ResetCharacterData(CharacterData character, bool useCreate)
    {
        // Characters not built in the creator copy from their template by tempId: battle and model
        // paths, weapon setup, icon, dialogue lines, AI path and job. Created characters keep
        // their own values.
        if (!useCreate)
        {
            CharacterData chartemp = CharacterData.GetCharacter(character.tempId);
            character.btpath = chartemp.btpath;
            character.battleInfo.animatorPath = chartemp.battleInfo.animatorPath;
            character.battleArea = chartemp.battleArea;
            character.fsmpath = chartemp.fsmpath;

            character.LeftHandWeaponPath = chartemp.LeftHandWeaponPath;
            character.RightHandWeaponPath = chartemp.RightHandWeaponPath;
            character.LeftHandWeaponLocalPos = chartemp.LeftHandWeaponLocalPos;
            character.RightHandWeaponLocalPos = chartemp.RightHandWeaponLocalPos;
            character.LeftHandCustom = chartemp.LeftHandCustom;
            character.RightHandCustom = chartemp.RightHandCustom;
            character.icon = chartemp.icon;
            character.summontextId = chartemp.summontextId;
            character.DeadDiaglogue = chartemp.DeadDiaglogue;
            character.DyingDialogue = chartemp.DyingDialogue;
            character.AtkDiaglogue = chartemp.AtkDiaglogue;
            character.StartDiaglogue = chartemp.StartDiaglogue;
            character.CardDiaglogue = chartemp.CardDiaglogue;
            character.characterModelPath = chartemp.characterModelPath;
            character.noCombineMesh = chartemp.noCombineMesh;
            character.luaAIPath = chartemp.luaAIPath;
            character.changeCC = chartemp.changeCC;
            character.battleInfo.job = chartemp.battleInfo.job;
        }
        // growthAdd is made non-null here so the later attribute helpers can read it.
        if (character.battleInfo.growthAdd == null)
        {
            character.battleInfo.growthAdd = new Attribtues();
        }
        //更新角色的基础属性
        if (useCreate)
        {
            // Created characters take the job's base attributes, and others take the template's,
            // so the stored base attributes are replaced in both cases.
            var att = AttributeBaseConfig.GetAttributes(character.battleInfo.job);
            character.battleInfo.att = att;
        }
        else
        {
            CharacterData chartemp = CharacterData.GetCharacter(character.tempId);
            character.battleInfo.att = chartemp.battleInfo.att;
        }
    }

    /// <summary>
    /// Plain accessor over charId; GetCharId moves it forward.
    /// </summary>
    public long CharId
    {
        get
        {
            return charId;
        }

        set
        {
            charId = value;
        }
    }
    public long GetCharId()
    {
        // Without a party, the current value is returned and then incremented, so ids 0, 1, 2 come
        // out in turn.
        if (mapCharacterInfos == null)
        {
            return charId++;
        }
        // Otherwise the counter moves forward until it reaches an unused key. With charId 5 and
        // keys 6 and 7 taken, it tries 6 and 7, then returns 8 and leaves charId at 8.
        do
        {
            var tmp = CharId;
            CharId++;
        } while (mapCharacterInfos.ContainsKey(CharId));
        return CharId;
    }

    /// <summary>
    /// 获取角色数据
    /// </summary>
    /// <param name="cid">角色ID</param>
    /// <returns></returns>
    public CharacterData GetCharacterData(long cid)
    {
        // Returns null for an unknown cid instead of throwing.
        if (mapCharacterInfos.ContainsKey(cid))
        {
            return mapCharacterInfos[cid];
        }
        return null;
    }

    /// <summary>
    /// *角色是否存在
    /// </summary>
    /// <param name="tempId">职业表ID</param>
    /// <returns></returns>
    public bool ContainCharacter(string tempId)
    {
        // Compares each member's tempId with the string converted by Utility.CTLong, so the result
        // is true when any member was made from that template.
        foreach (var pair in mapCharacterInfos)
        {
            if (pair.Value.tempId == Utility.CTLong(tempId))
            {
                return true;
            }
        }
        return false;
    }

    public bool ContainCharacter(long cid)
    {
        // Linear scan that compares each member's Cid.
        foreach (var pair in mapCharacterInfos)
        {
            if (pair.Value.Cid == cid)
            {
                return true;
            }
        }
        return false;
    }

    //检查行为定义
    public bool ContainBehaviours(int[] behaviourId)
    {
        // True only when every listed id is held by at least one member. The inner break counts
        // each id once, however many members hold it. An empty array returns true.
        int num = 0;
        for (int i = 0; i < behaviourId.Length; i++)
        {
            int behaviourid = behaviourId[i];
            foreach (var pair in mapCharacterInfos)
            {
                if (pair.Value.behaviours.Contains(behaviourid))
                {
                    num++;
                    break;
                }
            }
        }
        return behaviourId.Length == num;
    }

    /// <summary>
    /// 获取队伍主角
    /// </summary>
    /// <returns></returns>
    public CharacterData GetPlayerData()
    {
        // An empty party falls back to template character 153 from CharacterData.GetCharacter.
        // Otherwise the leader is the first entry in the dictionary's enumeration order.
        if (mapCharacterInfos.Count == 0)
        {
            return CharacterData.GetCharacter(153);
        }

        return mapCharacterInfos.First().Value;
    }
    public CharacterData GetPlayerData(long cid)
    {
        // Same lookup as GetCharacterData: null for an unknown cid.
        if (mapCharacterInfos.ContainsKey(cid))
        {
            return mapCharacterInfos[cid];
        }

        return null;
    }
    #endregion


    #region 角色管理

    public int GetOnFightAveLevel()
    {
        // Averages the levels of occupied slots using integer division, so levels 3 and 4 give 3;
        // with no occupied slot the result is 0. An occupied slot whose Cid is not in the party
        // yields a null chardata, and reading its level throws.
        int sumlevel = 0;
        int plays = 0;

        for (int i = 0; i < onfightDatas.Count; i++)
        {
            var onfight = onfightDatas[i];
            if (onfight.Value != -1)
            {
                var chardata = GetCharacterData(onfight.Value);
                sumlevel += chardata.battleInfo.level;
                plays++;
            }
        }
        if (plays != 0)
        {
            return sumlevel / plays;

        }
        return 0;
    }


    public CharacterData AddCharacterByDrop(int DropId)
    {
        // Resolves the drop id to a template id through configMgr, then follows AddCharacter.
        var tempId = FacadeMgr.configMgr.GetDropId(DropId);
        return AddCharacter(tempId);
    }
    /// <summary>
    /// 添加一个角色到队伍
    /// </summary>
    /// <param name="tempId">职业表ID</param>
    /// <returns></returns>
    public CharacterData AddCharacter(long tempId)
    {
        // Cid is set to the template id, so there is one character per template. If a member
        // already has this tempId, nothing is added and null is returned.
        CharacterData soulData = CharacterData.GetCharacter(tempId);
        soulData.Cid = soulData.tempId;
        if (!FacadeMgr.gameData.mapCharacterInfos.Any(x => x.Value.tempId.Equals(soulData.tempId)))
        {
            // Max over the party throws when the party is empty, so at least one member must
            // exist. The newcomer gets the total exp required for the current highest level: with
            // a top level of 7, its exp is reset to 0 and then given
            // CharLevelConfigs[7].requireTotalExp.
            var maxlv = mapCharacterInfos.Max(x => x.Value.battleInfo.level);
            FacadeMgr.gameData.mapCharacterInfos.Add(soulData.Cid, soulData);
            //给玩家经验，升级
            var level = Mathf.CeilToInt((float)maxlv);
            var exp = ConfigInfo.CharLevelConfigs[level].requireTotalExp;
            soulData.battleInfo.exp = 0;
            soulData.battleInfo.ChangeExp(exp);


            //玩家血量
            AttributeMgr am = new AttributeMgr(soulData);
            // Current HP and AP start full, using the attribute totals from AttributeMgr.
            var atts = am.GetAttributes();
            soulData.CurrentHp = new ReactiveProperty<double>();
            soulData.CurrentAp = new ReactiveProperty<double>();
            soulData.CurrentHp.Value = atts.MAXHP;
            soulData.CurrentAp.Value = atts.MAXAP;


            // Global behaviours are re-run so that the newcomer's GolablSystem behaviours take
            // effect.
            ResetAllBasePointByBehaviours();
            return soulData;
        }
        else
        {
            return null;
        }
    }

    //加入角色队伍1-5的队伍中
    public void SetFightSlot()
    {
        //游戏中进来后重置角色队伍
        foreach (var soul in mapCharacterInfos)
        {
            // Each pass overwrites sigleFight and slot 0, so after the loop both hold the last
            // member enumerated. AddFightCharacter first clears that member from any other slot.
            // The null check reads FacadeMgr.gameData, while the assignment uses this instance.
            if (FacadeMgr.gameData.sigleFight == null)
            {
                FacadeMgr.gameData.sigleFight = new ReactiveProperty<long>();
            }
            sigleFight.Value = soul.Value.Cid;
            AddFightCharacter(0, soul.Value);
        }
    }
    #endregion


    #region 角色属性扩展
    /// <summary>
    /// 给所有角色添加成长属性
    /// </summary>
    /// <param name="att"></param>
    /// <param name="value"></param>
    public void AddAllAttribute(string att, double value)
    {
        // Adds value to the named growth attribute of every member, creating growthAdd where it is
        // missing; ATK 10 with value 5 becomes 15. RefreshStatuSystems is broadcast once, after
        // the loop.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            if (soul.Value.battleInfo.growthAdd == null)
            {
                soul.Value.battleInfo.growthAdd = new Attribtues();
            }
            double temp = soul.Value.battleInfo.growthAdd.GetValue(att) + value;
            soul.Value.battleInfo.growthAdd.ChangeValue(att, temp);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 增加属性百分比扩展=》由《属性决定》
    /// </summary>
    /// <param name="att"></param>
    /// <param name="value"></param>
    public void AddAllAttributePer(string att, double value)
    {
        // Scales the stored growth value instead of adding to it: 10 with value 0.2 becomes 12,
        // and a value that is still 0 stays 0.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            if (soul.Value.battleInfo.growthAdd == null)
            {
                soul.Value.battleInfo.growthAdd = new Attribtues();
            }
            double temp = soul.Value.battleInfo.growthAdd.GetValue(att) * (1f + value);
            soul.Value.battleInfo.growthAdd.ChangeValue(att, temp);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 给角色添加属性
    /// </summary>
    /// <param name="chardata"></param>
    /// <param name="att"></param>
    /// <param name="value"></param>
    public void AddAttrbite(CharacterData chardata, string att, double value)
    {
        // Applies to the party entry with the same Cid, which may be a different object from
        // chardata. Non-members are skipped, but the refresh is still broadcast. growthAdd is not
        // created here, so it must already exist.
        var charbase = FacadeMgr.gameData.GetPlayerData(chardata.Cid);
        if (charbase != null)
        {
            double temp = charbase.battleInfo.growthAdd.GetValue(att) + value;
            charbase.battleInfo.growthAdd.ChangeValue(att, temp);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 百分比添加成长属性
    /// </summary>
    /// <param name="chardata"></param>
    /// <param name="att"></param>
    /// <param name="value"></param>
    public void AddAttrbitePer(CharacterData chardata, string att, double value)
    {
        // Multiplicative version: 8 with value 0.5 becomes 12.
        var charbase = FacadeMgr.gameData.GetPlayerData(chardata.Cid);
        if (charbase != null)
        {
            double temp = charbase.battleInfo.growthAdd.GetValue(att) * (1 + value);
            charbase.battleInfo.growthAdd.ChangeValue(att, temp);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 恢复AP值
    /// </summary>
    /// <param name="value"></param>
    public void HealAllAp(float value)
    {
        // Leaves the change and its limits to CharacterData.ChangeAp for each member.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            soul.Value.ChangeAp(value);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 恢复HP值
    /// </summary>
    /// <param name="value"></param>
    public void HealAllHp(float value)
    {
        // Leaves the change and its limits to CharacterData.ChangeHp for each member.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            soul.Value.ChangeHp(value);
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 百分比恢复AP
    /// </summary>
    /// <param name="value"></param>
    public void HealAllApPercend(float percent, bool limit = false, float maxpercent = 1f)
    {
        // Adds percent to each member's AP rate. When maxpercent is 0.05 or lower, the cap is 1
        // for everyone. Otherwise members already above maxpercent are skipped, and the rest are
        // capped at it: rate 0.4 plus 0.3 with maxpercent 0.6 ends at 0.6, while a member at 0.7
        // stays at 0.7. CurrentAp is rebuilt as GetMaxAp times the new rate.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            var cur = soul.Value.battleInfo.Aprate;
            if (maxpercent <= 0.05)
            {
                float hprate = Mathf.Clamp(cur + percent, 0, 1);
                soul.Value.battleInfo.Aprate = hprate;
                soul.Value.CurrentAp.Value = soul.Value.GetMaxAp() * hprate;
            }
            else
            {
                if (maxpercent >= cur)
                {
                    float hprate = Mathf.Clamp(cur + percent, 0, maxpercent);
                    soul.Value.battleInfo.Aprate = hprate;
                    soul.Value.CurrentAp.Value = soul.Value.GetMaxAp() * hprate;
                }
            }
        }

        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }
    /// <summary>
    /// 百分比恢复HP
    /// </summary>
    /// <param name="value"></param>
    public void HealAllHpPercend(float percent, bool limit = false, float maxpercent = 1f)
    {
        // Same rules for HP: rate 0.2 plus 0.5 with the default maxpercent of 1 ends at 0.7, and
        // CurrentHp becomes GetMaxHp times 0.7.
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            var cur = soul.Value.battleInfo.Hprate;
            if (maxpercent <= 0.05)
            {
                float hprate = Mathf.Clamp(cur + percent, 0, 1);
                soul.Value.battleInfo.Hprate = hprate;
                soul.Value.CurrentHp.Value = soul.Value.GetMaxHp() * hprate;
            }
            else
            {
                if (maxpercent >= cur)
                {
                    float hprate = Mathf.Clamp(cur + percent, 0, maxpercent);
                    soul.Value.battleInfo.Hprate = hprate;
                    soul.Value.CurrentHp.Value = soul.Value.GetMaxHp() * hprate;
                }
            }

        }

        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }

    public void HealAllApPercendByProp(float percent)
    {
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            // Works from current AP rather than the stored rate. With max 50, current 20 and
            // percent 0.5, it adds 25 for 45 and a rate of 0.9. A total above max is cut back to
            // max before it is written.
            var max = soul.Value.GetMaxAp();
            var AddValue = max * percent;
            var cur = soul.Value.CurrentAp.Value + AddValue;
            if (cur >= max)
            {
                cur = max;
            }


            soul.Value.CurrentAp.Value = cur;
            float rate = (float)(cur / max);
            soul.Value.battleInfo.Aprate = rate;
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }


    public void HealAllHpPercendByProp(float percent)
    {
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            // HP counterpart: max 200, current 150 and percent 0.5 would give 250, so the value is
            // capped at 200 and the rate becomes 1.
            var max = soul.Value.GetMaxHp();
            var cur = soul.Value.CurrentHp.Value + max * percent;
            if (cur >= max)
            {
                cur = max;
            }
            soul.Value.CurrentHp.Value = cur;
            float rate = (float)(cur / max);

            soul.Value.battleInfo.Hprate = rate;
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }


    public void HealAllHpByProp(float value)
    {
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            // Unlike the Percend variants, the overshoot is written first and then clamped, so
            // CurrentHp subscribers can briefly see a value above max before it drops back.
            var max = soul.Value.GetMaxHp();
            var valuee = max * value;
            soul.Value.CurrentHp.Value += valuee;
            if (soul.Value.CurrentHp.Value > max)
            {
                soul.Value.CurrentHp.Value = max;
            }
            var bate = soul.Value.CurrentHp.Value / max;

            soul.Value.battleInfo.Hprate = (float)bate;
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }


    public void HealAllApByProp(float value)
    {
        foreach (var soul in FacadeMgr.gameData.mapCharacterInfos)
        {
            // AP counterpart with the same write-then-clamp order: max 40, current 35 and value
            // 0.25 write 45, then 40, giving a rate of 1.
            var max = soul.Value.GetMaxAp();
            var valuee = max * value;
            soul.Value.CurrentAp.Value += valuee;
            if (soul.Value.CurrentAp.Value > max)
            {
                soul.Value.CurrentAp.Value = max;
            }
            var bate = soul.Value.CurrentAp.Value / max;
            soul.Value.battleInfo.Aprate = (float)bate;
        }
        FacadeMgr.BoardMessage(Commands.RefreshStatuSystems, this, new object[] { });
    }

    public void HealGodPercend(float percent)
    {
        // The energy change is max charge times percent, truncated, so a max of 30 at 0.25 gives
        // 7.
        FacadeMgr.gameData.godBattleData.ChangeEnergy((int)(FacadeMgr.gameData.godBattleData.GetMaxCharing() * percent));
    }
    public void HealStimaPercend(float percent)
    {
        // Negated so that ChangeStima treats it as a restore: MaxStima 30 at 0.5 calls
        // ChangeStima(-15), which adds 15.
        FacadeMgr.gameData.ChangeStima((int)(-FacadeMgr.gameData.MaxStima * percent));
    }


    #endregion
    /// <summary>
    /// 获取玩家性别
    /// </summary>
    /// <returns></returns>
    public int GetPlayerSex()
    {
        // Reads the leader, or the fallback template when the party is empty.
        return GetPlayerData().sex;
    }


    #region 温泉系统
    /// <summary>
    /// 获取已经使用过的温泉
    /// </summary>
    public Dictionary<string, bool> SpringUsed
    {
        get
        {
            // Created on first access so callers never see null.
            if (springUsed == null)
            {
                springUsed = new Dictionary<string, bool>();
            }
            return springUsed;
        }

    }

    public void AddSpringUseRecord(string mapname)
    {
        // Inserts or overwrites; the stored value is always true.
        if (!SpringUsed.ContainsKey(mapname))
        {
            SpringUsed.Add(mapname, true);
        }
        else
        {
            SpringUsed[mapname] = true;
        }
    }

    /// <summary>
    /// 地图是否进入过温泉
    /// </summary>
    /// <param name="mapname"></param>
    /// <returns></returns>
    public bool GetSpring(string mapname)
    {
        // Maps never recorded count as unused.
        return SpringUsed.ContainsKey(mapname) && SpringUsed[mapname];
    }
    #endregion


    #region 体力系统
    public int MaxStima
    {
        get
        {
            // Recomputed on every read, so changes to addStima apply at once to the clamps in
            // ChangeStima.
            return BaseStima + addStima;
        }
    }

    public int GetCanBuyAmount(PropConfig prop)
    {
        int num = 0;
        // Integer division of the balance by the unit price: 250 money at 60 each gives 4. A zero
        // price, LuckyCoin or an unlisted currency leaves 0.
        switch (prop.costCurrentType)
        {
            case GameTypes.CurrencyType.Money:
                if (prop.buyPrice != 0)
                    num = (int)(money.Value / (prop.buyPrice));
                break;
            case GameTypes.CurrencyType.SkillPoint:
                if (prop.buyPrice != 0)
                    num = (int)(skillPoint.Value / (prop.buyPrice));
                break;
            case GameTypes.CurrencyType.StarCoin:
                if (prop.buyPrice != 0)
                    num = (int)(stars.Value / (prop.buyPrice));
                break;
            case GameTypes.CurrencyType.LuckyCoin:
            default:
                break;
        }
        // Stackable props are also capped by the room left in the stack: maxAmount 5 with 3 held
        // allows min(2, 4) = 2, and a stack already over maxAmount gives 0.
        if (prop.canCombine)
        {
            int has = FacadeMgr.gameData.GetPropAmount(prop.Id);
            return Mathf.Min(Mathf.Max(prop.maxAmount - has, 0), num);
        }
        return num;
    }

    public void ChangeStima(int value)
    {
        // Nothing happens while stima has not been created.
        if (stima == null)
        {
            return;
        }
        // A positive value is a cost, increased by CostAddStima: stima 10, value 4 and
        // CostAddStima 1 give 5. Zero or a negative value restores: value -8 from 10 gives 18.
        // Both paths clamp the result to 0..MaxStima.
        if (value > 0)
        {
            int valuefinal = value + CostAddStima;
            stima.Value = Mathf.Clamp(stima.Value - valuefinal, 0, MaxStima);
        }
        else
        {
            stima.Value += (-value);
            stima.Value = Mathf.Clamp(stima.Value, 0, MaxStima);
        }
    }

    public void RecoveryStimaPercoent(float percent = 1f)
    {
        // Sets stamina outright rather than adding: 0.5 of 30 makes it 15 even if it was 25, and
        // the product is truncated.
        stima.Value = (int)(MaxStima * percent);
    }

    public bool HasFullStima()
    {
        // Compares against the current MaxStima.
        return stima.Value == MaxStima;
    }

    public bool isStimaLow()
    {
        // A value of 5 or lower counts as low.
        return stima.Value <= 5;
    }

    public bool IsEmptyedStima()
    {
        return stima.Value == 0;
    }
    #endregion


    #region 负体力系统

    public void ChangeNagiv(int value)
    {
        // Subtracts, so a negative value raises the counter; the result is clamped to
        // 0..maxnNegtive. With maxnNegtive 10 and the counter at 4, ChangeNagiv(-8) gives 10.
        negtive.Value -= value;
        negtive.Value = Mathf.Clamp(negtive.Value, 0, maxnNegtive);
    }
    #endregion


    #region 货币系统

    public void ChangeCurrency(GameTypes.CurrencyType currentType, long value, bool showTip = true)
    {
        // Adds value to the chosen balance and floors it at 0, so 30 money with value -50 ends at
        // 0. The negative total is written before the floor, so subscribers see two changes. Other
        // currency types change no balance but can still show the tip.
        switch (currentType)
        {
            case GameTypes.CurrencyType.Money:
                if (money == null)
                {
                    money = new ReactiveProperty<long>();
                }
                {
                    money.Value += value;
                    if (money.Value < 0)
                    {
                        money.Value = 0;
                    }
                    SoundManager.Create2DAudio("Gold");
                }
                break;
            case GameTypes.CurrencyType.StarCoin:
                if (stars == null)
                {
                    stars = new ReactiveProperty<long>();
                }
                {
                    stars.Value += value;
                    if (stars.Value < 0)
                    {
                        stars.Value = 0;
                    }
                    SoundManager.Create2DAudio("StarCoin");
                }
                break;
            case GameTypes.CurrencyType.SkillPoint:
                if (skillPoint == null)
                {
                    skillPoint = new ReactiveProperty<long>();
                }
                {
                    skillPoint.Value += value;
                    if (skillPoint.Value < 0)
                    {
                        skillPoint.Value = 0;
                    }
                    SoundManager.Create2DAudio("SoulPice");
                }
                break;

            default:
                break;
        }
        // Tips show the absolute amount and the currency name. A gain uses one localized message
        // and sound, a loss uses another with the LostCurrency sound, and a zero value shows
        // nothing.
        if (showTip)
        {
            if (value > 0)
            {
                FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90064), value, GameTypes.GetCurrencyName(currentType)));
                SoundManager.Create2DAudio(GameTypes.GetCurrencyName(currentType));
            }
            else
                if (value < 0)
            {
                FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90065), -value, GameTypes.GetCurrencyName(currentType)));
                SoundManager.Create2DAudio("LostCurrency");
            }
        }
    }


    public ReactiveProperty<long> Job0Coin
    {
        get
        {
            // Created on first read; economicGet reads the coin balances through these properties.
            if (job0Coin == null)
            {
                job0Coin = new ReactiveProperty<long>(0);
            }
            return job0Coin;
        }
    }

    public ReactiveProperty<long> Job1Coin
    {
        get
        {
            if (job1Coin == null)
            {
                job1Coin = new ReactiveProperty<long>(0);
            }
            return job1Coin;
        }
    }

    public ReactiveProperty<long> Job2Coin
    {
        get
        {
            if (job2Coin == null)
            {
                job2Coin = new ReactiveProperty<long>(0);
            }
            return job2Coin;
        }
    }

    public ReactiveProperty<long> Job3Coin
    {
        get
        {
            if (job3Coin == null)
            {
                job3Coin = new ReactiveProperty<long>(0);
            }
            return job3Coin;
        }
    }

    public ReactiveProperty<long> Job4Coin
    {
        get
        {
            if (job4Coin == null)
            {
                job4Coin = new ReactiveProperty<long>(0);
            }
            return job4Coin;
        }
    }


    public void ChangeCoin(GameTypes.JobType type = GameTypes.JobType.战士, long amount = 1)
    {
        switch (type)
        {
            case GameTypes.JobType.战士:
                job0Coin.Value += amount;
                break;
            case GameTypes.JobType.骑士:
                job0Coin.Value += amount;
                break;
            case GameTypes.JobType.法师:
                job0Coin.Value += amount;
                break;
            case GameTypes.JobType.游侠:
                job0Coin.Value += amount;
                break;
            case GameTypes.JobType.牧师:
                job0Coin.Value += amount;
                break;
            default:
                break;
        }
    }


    public string GetCoinPropId(GameTypes.JobType type)
    {
        switch (type)
        {
            case GameTypes.JobType.战士:
                return "1386";
            case GameTypes.JobType.骑士:
                return "1386";
            case GameTypes.JobType.法师:
                return "1386";
            case GameTypes.JobType.游侠:
                return "1386";
            case GameTypes.JobType.牧师:
                return "1386";
            default:
                return "";
        }
    }



    public long GetCoin(GameTypes.JobType type)
    {
        switch (type)
        {
            case GameTypes.JobType.战士:
                return job0Coin.Value;
            case GameTypes.JobType.骑士:
                return job0Coin.Value;
            case GameTypes.JobType.法师:
                return job0Coin.Value;
            case GameTypes.JobType.游侠:
                return job0Coin.Value;
            case GameTypes.JobType.牧师:
                return job0Coin.Value;
            default:
                return 0;
        }
    }
    #endregion


    #region 游戏任务系统
    public void ChangeTaskTraceState(string taskName)
    {
        // Unknown task names are ignored, but questStatus itself must already exist.
        if (questStatus.ContainsKey(taskName))
        {
            questStatus[taskName].ChangeTraceState();
        }
    }

    public bool GetTaskTraceState(string taskName)
    {
        // Quests not yet recorded read as untraced.
        return questStatus.ContainsKey(taskName) && questStatus[taskName].isTraced;
    }

    /// <summary>
    /// 检查是否小于4
    /// </summary>
    /// <returns></returns>
    public bool TrackNotEngough()
    {
        // True while three or fewer quests are traced, which leaves room for a fourth: 3 traced
        // gives true and 4 gives false.
        int num = 0;
        foreach (var item in questStatus)
        {
            if (item.Value.isTraced)
            {
                num++;
            }
        }
        return num <= 3;
    }

    public void AddOrChangeQuestStatus(string questId, int state)
    {
        // Unknown quest ids are logged and skipped before anything is created.
        QuestConfig questconfig = QuestConfigInfo.GetQuest(questId);
        if (questconfig == null)
        {
            Debug.Log("No Exist This Quest" + questId);
            return;
        }
        if (questStatus == null)
        {
            questStatus = new Dictionary<string, QuestStatus>();
        }
        // For an existing quest, an alert appears only when AddSubTask accepts the state.
        if (questStatus.ContainsKey(questId))
        {
            if (questStatus[questId].AddSubTask(state))
            {
                // For a normal state, the title gets no suffix at state 0, the final-stage text
                // once state reaches the last message index, and the in-progress text otherwise.
                // state is clamped to the last index before messages is read, so with 4 messages,
                // state 5 shows the final text and message 3.
                if (state != -1)
                {
                    var statEx = Localization.Get(90022);
                    if (state >= questconfig.messages.Count - 1)
                    {
                        statEx = Localization.Get(90023);
                    }
                    if (state >= questconfig.messages.Count)
                    {
                        state = questconfig.messages.Count - 1;
                    }
                    FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(90022), questconfig.GetQuestName() + (state == 0 ? "" : statEx) + " " + questconfig.messages[state].Message, 2,
                    (Button btn) =>
                    {
                        // Clicking the alert's button opens the task panel on this quest.
                        btn.onClick.AddListener(() =>
                        {
                            FacadeMgr.uiMgr.OpenUI(SystemType.TaskSystem, questconfig);
                        });
                    });
                }
                else
                {
                    // State -1 is stored directly and announced with a different alert.
                    questStatus[questId].currentState = state;
                    FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(1000448), string.Format(Localization.Get(1000449), questconfig.GetQuestName()), 2, null);
                }
            }
        }
        else
        {
            // For a new quest, tracing starts from the config's startTrack. A main quest entering
            // at state 0 is added without an alert; other first states alert as above.
            var quest = new QuestStatus(questId, questconfig.startTrack);
            if (quest == null)
            {
                return;
            }
            if (quest.AddSubTask(state) && (state != 0 || questconfig.questType != GameTypes.QuestType.QuestType_Main))
            {
                var statEx = Localization.Get(90022);
                if (state >= questconfig.messages.Count - 1)
                {
                    statEx = Localization.Get(90023);
                }
                if (state >= questconfig.messages.Count)
                {
                    state = questconfig.messages.Count - 1;
                }
                FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(90022), questconfig.GetQuestName() + (state == 0 ? "" : statEx) + " " + questconfig.messages[state].Message, 2,
                (Button btn) =>
                {
                    btn.onClick.AddListener(() =>
                    {
                        FacadeMgr.uiMgr.OpenUI(SystemType.TaskSystem, questconfig);
                    });
                });
            }
            // The quest is added even when AddSubTask refused the state.
            questStatus.Add(questId, quest);
        }
        // Reaching the last message index stops tracing. The check uses state after any clamping,
        // so with 4 messages a clamped 5 also stops tracing, while a refused 5 does not.
        if (state == questconfig.messages.Count - 1)
        {
            questStatus[questId].isTraced = false;
        }
        // Broadcast for every known quest id, whether or not anything changed.
        FacadeMgr.BoardMessage(Commands.QuestChanged, this, new object[] { });
    }

    public void RemoveQuestId(string questId)
    {
        // The quest must exist in config, since its name is read for the alert before removal.
        var quest = QuestConfigInfo.GetQuest(questId);
        FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(90025), quest.GetQuestName() + Localization.Get(90026), 1, null);
        questStatus.Remove(questId);
        FacadeMgr.BoardMessage(Commands.QuestChanged, this, new object[] { });
    }
    #endregion


    #region 游戏内事件

    public bool AddEvent(string eventId)
    {
        // An existing id is left unchanged and the call returns false.
        if (GetEvent(eventId) != null) return false;
        EventConditionConfig eventConditionConfig = new EventConditionConfig();
        eventConditionConfig.evetId = eventId;
        // New events start at NoProcess, and listeners and the quest starter are told at once.
        eventConditionConfig.processedType = EventProcessingType.NoProcess;
        events.Add(eventConditionConfig.evetId, eventConditionConfig);
        FacadeMgr.BoardMessage(Commands.EventChanged, this, new object[] { eventId });
        QuestTriggerMgr.CheckStartQuestState();
        return true;
    }

    public EventConditionConfig GetEvent(string eventId)
    {
        // Creating the dictionary here lets every event method start safely with GetEvent.
        if (events == null)
        {
            events = new Dictionary<string, EventConditionConfig>();
        }
        if (events.ContainsKey(eventId))
        {
            return events[eventId];
        }
        return null;
    }

    public bool EventFinished(string eventId, EventProcessingType process)
    {
        var eve = GetEvent(eventId);
        // Compares in enum order: an event stored at a later processing stage also satisfies an
        // earlier one, and an unknown event is never finished.
        if (eve != null && process <= eve.processedType)
        {
            return true;
        }
        return false;
    }

    public bool RemoveEvent(string eventId)
    {
        // events must already exist; call GetEvent first when unsure.
        if (events.ContainsKey(eventId))
        {
            events.Remove(eventId);
            FacadeMgr.BoardMessage(Commands.EventChanged, this, new object[] { eventId });
            QuestTriggerMgr.CheckStartQuestState();
            return true;
        }

        return false;
    }

    public void ChangeEventState(string eventId, EventProcessingType type, bool dirChange = false)
    {
        var eve = GetEvent(eventId);
        // A missing event is created only when dirChange is set; otherwise the call does nothing.
        if (eve == null)
        {
            if (dirChange)
            {
                EventConditionConfig eventConditionConfig = new EventConditionConfig();
                eventConditionConfig.evetId = eventId;
                eventConditionConfig.processedType = type;
                // Writes through FacadeMgr.gameData.events, which is this dictionary only when
                // that property points here.
                FacadeMgr.gameData.events.Add(eventId, eventConditionConfig);
                FacadeMgr.BoardMessage(Commands.EventChanged, this, new object[] { eventId, type });
                QuestTriggerMgr.CheckStartQuestState();
            }
        }
        else
        {
            // Broadcasts and rechecks quests only when the stage actually changes.
            if (eve.processedType != type)
            {
                eve.processedType = type;
                FacadeMgr.BoardMessage(Commands.EventChanged, this, new object[] { eventId, type });
                QuestTriggerMgr.CheckStartQuestState();
            }
        }
    }

    public void ChangeFinishEvent(FinishInfo targetInfo, bool state = true)
    {
        if (finishCaches == null)
        {
            finishCaches = new Dictionary<FinishInfo, bool>();
        }
        // A change from false to true is allowed, but not from true to false; a new key takes the
        // given state as it is.
        if (finishCaches.ContainsKey(targetInfo))
        {
            if (!finishCaches[targetInfo] && state)
            {
                finishCaches[targetInfo] = state;
            }
        }
        else
        {
            finishCaches.Add(targetInfo, state);
        }
    }

    public bool GetFinishEvent(FinishInfo targetInfo)
    {
        if (finishCaches == null)
        {
            finishCaches = new Dictionary<FinishInfo, bool>();
        }
        // Missing keys read as false.
        return finishCaches.ContainsKey(targetInfo) && finishCaches[targetInfo];
    }

    #endregion

    #region 神器存档

    public void InitAllHallows()
    {
        // Both dictionaries start empty here. TryCreateNewMapHallowSave, FirstFindHallow and the
        // release checks index them without null checks.
        hallowMapSaves = new Dictionary<string, HallowMapSave>();
        hallowReleaseInfo = new Dictionary<string, bool>();
    }

    public void TryCreateNewMapHallowSave()
    {
        // Keyed by the current map root name; an existing save is kept.
        var mapName = FacadeMgr.gameData.currentMapRootName.Value;
        if (!hallowMapSaves.ContainsKey(mapName))
        {
            hallowMapSaves.Add(mapName, new HallowMapSave(mapName));
        }
    }

    public HallowMapSave GetCurrentMapHallowSaves()
    {
        // Returns null when there is no game data, no hallow dictionary, or no save for the
        // current map.
        if (FacadeMgr.gameData == null)
        {
            return null;
        }
        var mapName = FacadeMgr.gameData.currentMapRootName.Value;
        if (hallowMapSaves != null && hallowMapSaves.ContainsKey(mapName))
        {
            return hallowMapSaves[mapName];
        }
        return null;
    }

    public string GetCurrentNodeHallow()
    {
        // Assumes a save exists for the current map.
        return GetCurrentMapHallowSaves().GetCurrentNodeHallow();
    }

    public bool IsHallowEffectsTeamInCurrentMap(string hallowId)
    {
        // Counts only placements on Moon nodes, the type that ForceType2CardEventType pairs with
        // ForceTeam.
        if (FacadeMgr.gameData.currentMapRootName != null && hallowMapSaves != null)
        {
            var mapName = FacadeMgr.gameData.currentMapRootName.Value;
            if (hallowMapSaves.ContainsKey(mapName))
            {
                foreach (var save in hallowMapSaves[mapName].saves)
                {
                    if (save.Value.hallowId.Equals(hallowId) && save.Key.eventType == CardEventType.Moon)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void ChangeCurrentNodeHallow(string hallowId, CardEventType eventType)
    {
        // Assumes a save exists for the current map; HallowMapSave decides which node changes.
        GetCurrentMapHallowSaves().ChangeHallowSave(hallowId, eventType);
    }

    public void FirstFindHallow(string hallowId)
    {
        // Null or empty ids are ignored. A first sighting is stored as found but not released, and
        // an id already known keeps its released flag.
        if (String.IsNullOrEmpty(hallowId))
        {
            return;
        }
        if (!hallowReleaseInfo.ContainsKey(hallowId))
        {
            hallowReleaseInfo.Add(hallowId, false);
        }
    }

    public bool IsHallowFinded(string hallowId)
    {
        // Found means the key is present, whether or not the hallow is released.
        return hallowReleaseInfo.ContainsKey(hallowId);
    }

    public bool IsEquipedInCurrentMap(string hallowId)
    {
        // A placement on any node of the current map counts. Unlike IsEquipedInCurrentNode, this
        // throws when the map has no save.
        return GetCurrentMapHallowSaves().saves.Values.Any(x => x.hallowId.Equals(hallowId));
    }

    public bool IsEquipedInCurrentNode(string hallowId)
    {
        // Null-safe: no save, or no hallow on the current node, gives false.
        var mapSave = GetCurrentMapHallowSaves();
        if (mapSave == null)
        {
            return false;
        }
        var nodeHallow = mapSave.GetCurrentNodeHallow();
        if (nodeHallow == null)
        {
            return false;
        }
        return nodeHallow.Equals(hallowId);
    }

    public bool IsReleaseHallow(string hallowId)
    {
        // Hallows not yet found count as not released.
        if (!hallowReleaseInfo.ContainsKey(hallowId))
        {
            return false;
        }
        return hallowReleaseInfo[hallowId];
    }

    public bool ReleaseHallowProp(string hallowId)
    {
        // Only found hallows can be released.
        if (!hallowReleaseInfo.ContainsKey(hallowId))
        {
            return false;
        }
        int cost = HallowConfig.GetConfig(hallowId).Cost;
        // The cost is paid in skillPoint. When the balance is short, StarNoEnough is broadcast, a
        // message with the cost is shown, and nothing is deducted.
        if (FacadeMgr.gameData.skillPoint.Value < cost)
        {
            FacadeMgr.BoardMessage(Commands.StarNoEnough, this, new object[] { });
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90113) + cost + Localization.Get(90114));
            return false;
        }
        // Pays with a tip shown, then marks the hallow released and broadcasts HallowRelease.
        FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, -cost, true);
        hallowReleaseInfo[hallowId] = true;
        FacadeMgr.BoardMessage(Commands.HallowRelease, this, new object[] { });
        return true;
    }

    public bool HasHallowInCurrentMap(string hallowName)
    {
        // A placement on any node type counts; with no save the result is false.
        var mapSave = FacadeMgr.gameData.GetCurrentMapHallowSaves();
        if (mapSave != null && mapSave.saves != null)
        {
            foreach (var config in mapSave.saves.Values)
            {
                if (config.hallowId.Equals(hallowName))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasHallowInCurrrentMapInMoon(string hallowName)
    {
        // Counts Moon nodes only.
        var mapSave = FacadeMgr.gameData.GetCurrentMapHallowSaves();
        if (mapSave != null && mapSave.saves != null)
        {
            foreach (var save in mapSave.saves)
            {
                if (save.Value.hallowId.Equals(hallowName) && save.Key.eventType == CardEventType.Moon)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HasHallowInCurrrentMapInSun(string hallowName)
    {
        // Counts Sun nodes only, the type paired with ForceEnemy.
        var mapSave = FacadeMgr.gameData.GetCurrentMapHallowSaves();
        if (mapSave != null && mapSave.saves != null)
        {
            foreach (var save in mapSave.saves)
            {
                if (save.Value.hallowId.Equals(hallowName) && save.Key.eventType == CardEventType.Sun)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public Dictionary<HallowDepthNodeInfo, HallowDepthConfig> GetMapHallowsSave(string mapName, CardEventType cardEventType)
    {
        // Filters the current map's saves by node type into a new dictionary; with no save the
        // result is an empty dictionary, never null.
        var saves = new Dictionary<HallowDepthNodeInfo, HallowDepthConfig>();
        var currentSaves = FacadeMgr.gameData.GetCurrentMapHallowSaves()?.saves;
        if (currentSaves != null)
        {
            saves = currentSaves;
        }
        return saves.Where(x => x.Key.eventType == cardEventType).ToDictionary(k => k.Key, v => v.Value);
    }

    private static CardEventType ForceType2CardEventType(HallowInfo.ForceType forceTeam)
    {
        // Pairs with CardEventType2ForceType: ForceEnemy goes with Sun, ForceTeam with Moon, and
        // UnForce with Star. Unknown values fall back to Star here and to UnForce in the reverse
        // mapping.
        switch (forceTeam)
        {
            case HallowInfo.ForceType.ForceEnemy:
                return CardEventType.Sun;
            case HallowInfo.ForceType.ForceTeam:
                return CardEventType.Moon;
            case HallowInfo.ForceType.UnForce:
                return CardEventType.Star;
            default:
                return CardEventType.Star;
        }
    }

    private static HallowInfo.ForceType CardEventType2ForceType(CardEventType cardType)
    {
        switch (cardType)
        {
            case CardEventType.Sun:
                return HallowInfo.ForceType.ForceEnemy;
            case CardEventType.Moon:
                return HallowInfo.ForceType.ForceTeam;
            case CardEventType.Star:
                return HallowInfo.ForceType.UnForce;
            default:
                return HallowInfo.ForceType.UnForce;
        }
    }
    #endregion

    #region 地图存档

    public void LeaveRecordTime()
    {
        // Banks the seconds since startTime and moves the mark: with startTime 100 and Time.time
        // 160, 60 is added, and a second call at 160 adds nothing.
        GameTime += Time.time - startTime;
        startTime = Time.time;
    }

    public void AddMapSave(MapSaveData mapdata)
    {
        // Replaces any save with the same MapName; mapsSave must already exist.
        if (mapsSave.ContainsKey(mapdata.MapName))
        {
            mapsSave[mapdata.MapName] = mapdata;
        }
        else
        {
            mapsSave.Add(mapdata.MapName, mapdata);
        }
    }

    public MapSaveData GetMapSave(string MapName)
    {
        // Creates the dictionary on first use; unknown maps give null.
        if (mapsSave == null)
        {
            mapsSave = new Dictionary<string, MapSaveData>();
        }
        if (mapsSave.ContainsKey(MapName))
        {
            return mapsSave[MapName];
        }
        return null;
    }

    public MapSaveData GetCurrentMapSave()
    {
        // currentMapRootName.Value must be non-null, because a null key makes the dictionary
        // lookup throw.
        return GetMapSave(currentMapRootName.Value);
    }

    public bool IsMapBeginNode()
    {
        // CurrentDepth 1 is the start node; ResetData sets it back to 1.
        return CurrentDepth == 1;
    }

    public bool HasMovedMapCaches(string mapName)
    {
        // No null guard here, unlike HasOpenMap.
        return movedMapsCahce.Contains(mapName);
    }

    public bool HasPassedMapCaches(string mapName)
    {
        // No null guard here, unlike HasPassedMap.
        return overedMapsCaches.Contains(mapName);
    }

    public void ResetData()
    {
        CurrentDepth = 1;
    }

    public void OverMap(string mapName)
    {
        // Records each map only once.
        if (!overedMapsCaches.Contains(mapName))
        {
            overedMapsCaches.Add(mapName);
        }
    }

    public bool HasOpenMap(string mapName)
    {
        // Creates the list on first use.
        if (movedMapsCahce == null)
        {
            movedMapsCahce = new List<string>();
        }
        return movedMapsCahce.Contains(mapName);
    }

    public bool HasPassedMap(string mapName)
    {
        if (overedMapsCaches == null)
        {
            overedMapsCaches = new List<string>();
        }
        return overedMapsCaches.Contains(mapName);
    }

    public void OnNewMapFind(object[] parms)
    {
        // parms[0] must be a MapRootPoint; a null entry is ignored.
        if (parms[0] == null)
        {
            return;
        }
        var rootPoint = parms[0] as MapRootPoint;
        FindNewMap(rootPoint.mapName);
    }

    public void FindNewMap(string mapName)
    {
        // Logs each newly opened map through Debug.LogError; a map already recorded is skipped.
        if (!FacadeMgr.gameData.movedMapsCahce.Contains(mapName))
        {
            movedMapsCahce.Add(mapName);
            Debug.LogError(Localization.Get(90016) + mapName);
        }
    }

    public void ChangeLeftBattlePoint(int point)
    {
        // Positive points are spent and negative ones added, floored at 0, so 3 points with a
        // spend of 5 leaves 0. economicSet passes -num, so granting the battle point prop adds
        // points.
        BattlePoint -= point;
        if (BattlePoint < 0)
        {
            BattlePoint = 0;
        }
    }

    public bool ChangeLeftSeekTime(string mapName)
    {
        // Only the first visit to a map counts. A non-City map then costs 1 battle point,
        // broadcasts the change and shows an alert with the remaining points. City maps and repeat
        // visits return false.
        if (!openMaphistory.Contains(mapName))
        {
            openMaphistory.Enqueue(mapName);
            if (!ConfigInfo.GetMapConfig(mapName).Type.Equals("City"))
            {
                ChangeLeftBattlePoint(1);
                FacadeMgr.BoardMessage(Commands.OnBattlePointChange, this, new object[] { });
                FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(90017), string.Format(Localization.Get(90018), FacadeMgr.gameData.BattlePoint.ToString()), string.Format(Localization.Get(90019), FacadeMgr.gameData.BattlePoint.ToString()), 1f,
                (Text text) =>
                {
                    // The two zero-length fades leave the text at alpha 0.5 immediately, and then
                    // the scale punch plays for 0.3 seconds.
                    text.DOFade(0f, 0f);
                    text.DOFade(0.5f, 0f);
                    text.transform.DOPunchScale(Vector3.one, 0.3f, 10, 1f);
                });
                return true;
            }
            return false;
        }
        return false;
    }

    public bool IsExcavated(string mapname, int id)
    {
        // A spot is excavated when a record exists and its ExcavateTime is 0 or less; an
        // unrecorded spot is not excavated.
        return ExcavateRecord.ContainsKey(mapname) && ExcavateRecord[mapname] != null && ExcavateRecord[mapname].ContainsKey(id) && !ExcavateRecord[mapname][id].CanExcavate;
    }

    public void ChangeExcavatedRecord(string mapname, int id, int ExcavateTime)
    {
        // Creates the map and spot entries as needed; otherwise only the time is overwritten.
        if (!ExcavateRecord.ContainsKey(mapname))
        {
            ExcavateRecord.Add(mapname, new Dictionary<int, ExcavateState>());
        }
        if (!ExcavateRecord[mapname].ContainsKey(id))
        {
            ExcavateState state = new ExcavateState();
            state.index = id;
            state.ExcavateTime = ExcavateTime;
            ExcavateRecord[mapname].Add(id, state);
        }
        else
        {
            ExcavateRecord[mapname][id].ExcavateTime = ExcavateTime;
        }
    }

    public GameLevelConfig GetCurrentLevelConfig(int level)
    {
        return GameLevelConfig.GetLevelConfig(level);
    }
    #endregion

    #region 出战队伍

    public CharacterData GetSingleFight()
    {
        // sigleFight is dereferenced here. Any exception, such as one from sigleFight being null,
        // is swallowed and null is returned.
        try
        {
            return GetCharacterData(sigleFight.Value);
        }
        catch (Exception)
        {
            return null;
        }
    }

    public List<CharacterData> GetFightTeams()
    {
        List<CharacterData> teams = new List<CharacterData>();
        try
        {
            // Walks the slots in order and skips -1. A Cid no longer in the party adds a null
            // entry, and an exception returns the members gathered so far.
            for (int i = 0; i < onfightDatas.Count; i++)
            {
                if (onfightDatas[i].Value != -1)
                {
                    teams.Add(GetCharacterData(onfightDatas[i].Value));
                }
            }
            return teams;
        }
        catch (Exception)
        {
            return teams;
        }
    }

    public bool HasOnFight()
    {
        // True when any slot holds a Cid.
        foreach (var onfight in onfightDatas)
        {
            if (onfight.Value != -1)
            {
                return true;
            }
        }
        return false;
    }

    public CharacterData GetOnfightByIndex(int index)
    {
        // index must be 0..4; an empty slot looks up Cid -1.
        return GetCharacterData(onfightDatas[index].Value);
    }

    public void AddFightCharacter(int index, CharacterData data)
    {
        // Indexes past the last slot are ignored.
        if (index >= onfightDatas.Count)
        {
            return;
        }
        // A character holds at most one slot: it is cleared from any other slot before being
        // placed, and the previous occupant of index is overwritten. With slots [7, -1, 9, -1,
        // -1], placing Cid 7 at index 2 gives [-1, -1, 7, -1, -1].
        for (int i = 0; i < onfightDatas.Count; i++)
        {
            if (onfightDatas[i].Value == data.Cid)
            {
                onfightDatas[i].Value = -1;
            }
        }
        onfightDatas[index].Value = data.Cid;
    }

    public void RemoveFightCharacter(int index)
    {
        // Empties the slot by writing -1.
        onfightDatas[index].Value = -1;
    }

    public void AddSingleFightCharacter(CharacterData chr)
    {
        sigleFight.Value = chr.Cid;
    }

    public void RemoveSingleFightCharacter(CharacterData chr)
    {
        // Uses 0, not -1, as the empty marker for the single fighter.
        sigleFight.Value = 0;
    }

    public void RemoveFightCharacter(CharacterData chr)
    {
        // Clears every slot that holds this Cid.
        for (int i = 0; i < onfightDatas.Count; i++)
        {
            if (onfightDatas[i].Value != -1 && onfightDatas[i].Value == chr.Cid)
            {
                onfightDatas[i].Value = -1;
            }
        }
    }

    public int GetRandomFightCharacter()
    {
        // Returns a slot index, not a Cid, chosen among occupied slots through Utility.RollIndex.
        // With no occupied slot, the index list is empty and reading from it throws.
        List<int> indexes = new List<int>();
        for (int i = 0; i < onfightDatas.Count; i++)
        {
            if (onfightDatas[i].Value != -1)
            {
                indexes.Add(i);
            }
        }
        int index = Utility.RollIndex(0, indexes.Count);
        return indexes[index];
    }

    public CharacterData GetOnFightCharacterData(int index)
    {
        // Returns null for an empty slot or an unknown Cid.
        var onfight = onfightDatas[index];
        if (onfight.Value != -1)
        {
            return FacadeMgr.gameData.GetCharacterData(onfight.Value);
        }
        return null;
    }

    public int GetDataIndex(CharacterData data)
    {
        // Returns -1 for null data, the slot index when the character is found, and 0 when it
        // holds no slot.
        if (data == null)
        {
            return -1;
        }
        for (int i = 0; i < onfightDatas.Count; i++)
        {
            if (onfightDatas[i].Value == data.Cid)
            {
                return i;
            }
        }
        return 0;
    }

    public void ResetFightMonsters(List<MonsterData> monsterDatas)
    {
        // Replaces the list with the ids of the given monsters, keeping duplicates.
        confirmedMonster.Clear();
        for (int i = 0; i < monsterDatas.Count; i++)
        {
            var monster = monsterDatas[i];
            confirmedMonster.Add(monster.monsterId);
        }
    }

    public bool GetMonsterAlive(int monsterId)
    {
        // Consumes one matching entry: for an id listed once, the first call returns true and the
        // next returns false.
        return confirmedMonster.Remove(monsterId);
    }

    public int MaxLevel()
    {
        // Throws when the party is empty, because Max needs at least one element.
        return mapCharacterInfos.Max(x => x.Value.battleInfo.level);
    }
    #endregion

    #region 锻造系统
    /// <summary>
    /// Snapshot of one recipe's material check, built by IsForgeEnough. It reads props and balances
    /// at construction and does not update afterwards.
    /// </summary>
    public class ForgeCheckResult
    {
        public bool result;
        public List<CheckPropResult> CheckPropResults;
        public int forgeId;
        public string pcId;
        public float createPercent;

        public ForgeConfig GetForgeConfig()
        {
            return ForgeConfig.GetGonfig(forgeId);
        }

        public float createAmount = 1;
        public ForgeCheckResult(ForgeConfig forgeConfig)
        {
            // Builds one CheckPropResult per material, then combines them. result is true only if
            // every material is covered, createAmount is the lowest have/need ratio, and
            // createPercent sums each ratio capped at its equal share.
            forgeId = forgeConfig.id;

            CheckPropResults = new List<CheckPropResult>();

            foreach (var prop in forgeConfig.propMaterials)
            {
                CheckPropResults.Add(new CheckPropResult(prop, forgeId));
            }
            pcId = forgeConfig.combinedProp;
            result = true;
            // Start value for the minimum search. With no materials it is never lowered, so
            // createAmount stays 999999 and result stays true.
            float h = 999999;

            // Equal share per material; with two materials each is worth 0.5.
            var unitsub = (1f / CheckPropResults.Count); //一条素材所有

            foreach (var item in CheckPropResults)
            {
                result &= item.CompareAmount();
                if (item.obtainNum < h)
                {
                    h = item.obtainNum;
                }

                // Two materials at ratios 0.5 and 2 add 0.25 and 0.5, so createPercent is 0.75,
                // createAmount is 0.5 and result is false.
                var percent = Mathf.Clamp(unitsub * item.obtainNum, 0, unitsub);
                createPercent += percent;

            }
            createAmount = h;
        }

        /// <summary>
        /// Per-material tally: how much is held, how much is needed after forge decreases, and
        /// which inventory entries would be consumed.
        /// </summary>
        public class CheckPropResult
        {
            public int forgeId;


            public string propId;
            public int hasAmount;
            public int needAmount;
            public List<long> eqiupIds;

            /// <summary>
            /// Unowned entries that carry an enchant or exp and a positive count, later ordered
            /// lowest enchant first.
            /// </summary>
            public List<long> enforceIds;
            /// <summary>
            /// Entries planned for consumption: all plain ones, plus enhanced ones when the plain
            /// ones fall short.
            /// </summary>
            public List<long> wantRemove;
            /// <summary>
            /// Set to false when plain entries alone cannot cover needAmount.
            /// </summary>
            public bool NoNeedEnforceProp;
            public List<long> wantRemoveEnforce;
            /// <summary>
            /// Unowned entries with no enchant and no exp.
            /// </summary>
            public List<long> noEnforceId;
            /// <summary>
            /// Summed count of the plain entries.
            /// </summary>
            public int emptyNum;
            public float obtainNum
            {
                get
                {
                    // Have divided by need as a float: 3 of 4 gives 0.75, and 8 of 4 gives 2.
                    return (float)hasAmount / (float)needAmount;
                }
            }
            public CheckPropResult(RequireForgeMaterialConfig requireForgeMaterialConfig, int forgeId)
            {
                this.forgeId = forgeId;
                needAmount = requireForgeMaterialConfig.amount;
                ForgeConfig forgeConfig = ForgeConfig.GetGonfig(forgeId);
                if (forgeConfig.ForgeType == ForgeType.Equipment)
                {
                    // Each listed forge type scales the configured amount by its multiplier,
                    // rounds up and keeps at least 1. An amount of 5 at 0.7 is 3.5, rounded up to
                    // 4; a multiplier of 0 gives 0, which is raised to 1. Other forge types keep
                    // the raw amount.
                    var forgeAmount = Mathf.CeilToInt(requireForgeMaterialConfig.amount * FacadeMgr.gameData.forgeEquippercent);
                    needAmount = forgeAmount < 1 ? 1 : forgeAmount;
                }
                else if (forgeConfig.ForgeType == ForgeType.Material)
                {
                    var forgeAmount = Mathf.CeilToInt(requireForgeMaterialConfig.amount * FacadeMgr.gameData.forgeMaterialpercent);
                    needAmount = forgeAmount < 1 ? 1 : forgeAmount;
                }
                else if (forgeConfig.ForgeType == ForgeType.MedicalMaterial)
                {
                    var forgeAmount = Mathf.CeilToInt(requireForgeMaterialConfig.amount * FacadeMgr.gameData.forgeMedicalpercent);
                    needAmount = forgeAmount < 1 ? 1 : forgeAmount;
                }
                else if (forgeConfig.ForgeType == ForgeType.EnchantSkill)
                {
                    var forgeAmount = Mathf.CeilToInt(requireForgeMaterialConfig.amount * FacadeMgr.gameData.forgeEnchantpercent);
                    needAmount = forgeAmount < 1 ? 1 : forgeAmount;
                }
                else if (forgeConfig.ForgeType == ForgeType.Cooking)
                {
                    var forgeAmount = Mathf.CeilToInt(requireForgeMaterialConfig.amount * FacadeMgr.gameData.cookingMaterialpercent);
                    needAmount = forgeAmount < 1 ? 1 : forgeAmount;
                }
                propId = requireForgeMaterialConfig.propId;

                // Currency-like materials take their count from the economy getters and return
                // early, so the id lists stay null for them.
                if (ConfigInfo.GetProp(propId).isCoin)
                {
                    hasAmount = (int)FacadeMgr.gameData.GetEconomicSystemValue(propId);
                    return;
                }
                Dictionary<long, EquipData> props = FacadeMgr.gameData.props;

                int hasNum = 0;
                eqiupIds = new List<long>();

                enforceIds = new List<long>();

                wantRemove = new List<long>();
                wantRemoveEnforce = new List<long>();
                noEnforceId = new List<long>();


                NoNeedEnforceProp = true;
                foreach (var item in props)
                {
                    // Only unowned entries (ownerId 0) count, so equipped items are never offered
                    // as material.
                    if (item.Value.ownerId == 0)
                    {

                        var equip = item.Value;
                        var longid = item.Key;


                        if (equip.propId.Equals(propId))
                        {
                            eqiupIds.Add(longid);
                            // An entry is enhanced when its enchantId or Exp is above 0; enhanced
                            // entries with a count of 0 are left out of enforceIds.
                            if (equip.enchantId > 0 || equip.Exp > 0)
                            {
                                if (equip.num > 0)
                                    enforceIds.Add(longid);
                            }
                            if (equip.enchantId == 0 && equip.Exp == 0)
                            {
                                noEnforceId.Add(longid);
                                emptyNum += equip.num;
                            }
                            hasNum += equip.num;
                        }
                    }
                }
                if (enforceIds.Count > 0)
                {
                    // OrderBy is a stable sort, so sorting by Exp and then by enchantId puts the
                    // lowest enchant first, with ties broken by the lowest Exp.
                    enforceIds = enforceIds.OrderBy(id => FacadeMgr.gameData.GetEquip(id)?.Exp).OrderBy(id => FacadeMgr.gameData.GetEquip(id)?.enchantId).ToList();

                }
                // Shortfall after the plain entries. With a need of 5 and 3 plain units, num is 2,
                // so every plain entry plus the first two enhanced entries are planned; each
                // enhanced entry counts as one unit, whatever its num. If there are fewer enhanced
                // entries than the shortfall, none are added.
                var num = needAmount - emptyNum;
                if (num <= 0)
                {
                    foreach (var item in noEnforceId)
                    {
                        wantRemove.Add(item);
                    }

                }
                else
                {
                    NoNeedEnforceProp = false;
                    wantRemove.AddRange(noEnforceId);
                    if (enforceIds.Count - num >= 0)
                    {
                        for (int i = 0; i < num; i++)
                        {
                            wantRemove.Add(enforceIds[i]);
                            wantRemoveEnforce.Add(enforceIds[i]);

                        }
                    }
                }
                // hasAmount includes enhanced entries, so CompareAmount can pass even when plain
                // items alone fall short.
                hasAmount = hasNum;
            }

            public bool CompareAmount()
            {
                return hasAmount >= needAmount;
            }
        }


    }

    public ForgeCheckResult IsForgeEnough(ForgeConfig forgeConfig)
    {
        // Runs a fresh check on every call, reflecting the current props and forge decreases.
        return new ForgeCheckResult(forgeConfig);
    }

    #endregion


    #region 探索系统

    /// <summary>
    /// Equality and hash use index only, so two states for the same spot match whatever their
    /// times.
    /// </summary>
    public class ExcavateState : IEquatable<ExcavateState>
    {
        public int index;
        public int ExcavateTime;
        public bool CanExcavate
        {
            get
            {
                // A positive time means the spot can still be dug.
                return ExcavateTime > 0;
            }
        }

        public bool Equals(ExcavateState other)
        {
            if (other == null)
            {
                return false;
            }
            return index == other.index;
        }

        public override int GetHashCode()
        {
            return index.GetHashCode();
        }
    }
    //可挖记录
    public Dictionary<string, Dictionary<int, ExcavateState>> ExcavateRecord = new Dictionary<string, Dictionary<int, ExcavateState>>();

    #endregion


    #region 光球系统

    public int BattlePointBase
    {
        get
        {
            return battlePointBase;
        }

        set
        {
            battlePointBase = value;
        }
    }

    /// <summary>
    /// ResetAllGameGlobalData resets this to 0.
    /// </summary>
    public int BattlePointAdd
    {
        get
        {
            return battlePointAdd;
        }

        set
        {
            battlePointAdd = value;
        }
    }

    public double EXPPercent
    {
        get
        {
            return 1 + ExpPercentAdd;
        }
    }

    /// <summary>
    /// Alias of BattlePointBase; BattlePointAdd is not part of this value.
    /// </summary>
    public int BattlePoint
    {
        get
        {
            return BattlePointBase;
        }

        set
        {
            BattlePointBase = value;
        }
    }

    public double MoneyPercent
    {
        get
        {
            return 1 + MoneyPercentAdd;
        }
    }

    /// <summary>
    /// Backed by a static field, so the value is shared across instances.
    /// </summary>
    public int StartCharacterAmount
    {
        get
        {
            return startCharacterAmount;
        }

        set
        {
            startCharacterAmount = value;
        }
    }
    #endregion

    public List<EquipData> NewProps
    {
        get
        {
            return newProps;
        }

        set
        {
            newProps = value;
        }
    }

    /// <summary>
    /// Key for hallow saves, map saves and purchase records. It must be set before those lookups,
    /// because a null key makes the Dictionary methods throw.
    /// </summary>
    public ReactiveProperty<string> currentMapRootName = new ReactiveProperty<string>();

    /// <summary>
    /// 已开新的地图缓存
    /// </summary>
    public List<string> movedMapsCahce = new List<string>();

    /// <summary>
    /// 已通过的地图缓存
    /// </summary>
    public List<string> overedMapsCaches = new List<string>();

    /// <summary>
    /// 开始的所有地图行为集合
    /// </summary>
    public ReactiveCollection<int> AllMapBehaviour = new ReactiveCollection<int>();

    /// <summary>
    /// 当前开启的地图
    /// </summary>
    public int CurrentDepth = 1;

    //已经开启的地图队列
    public Queue<string> openMaphistory = new Queue<string>();

    #region 战斗参战怪物记录

    /// <summary>
    /// 确认被选中的怪物
    /// </summary>
    public List<int> confirmedMonster = new List<int>();

    /// <summary>
    /// 确认被选中的NPC
    /// </summary>
    public List<int> onfightNPC = new List<int>();
    #endregion

    #region 战队加成

    /// <summary>
    /// Three five-slot flag arrays; GetBindTeamData picks one by team id 0, 1 or 2.
    /// </summary>
    public bool[] T1 = new bool[5];
    public bool[] T2 = new bool[5];
    public bool[] T3 = new bool[5];

    private bool GetTeamBind(int teamBind, int index)
    {
        // Repairs the arrays first; then an out-of-range index reads as false.
        CheckTeamBindsData();
        var binds = GetBindTeamData(teamBind);
        if (index >= binds.Length)
        {
            return false;
        }
        return binds[index];
    }

    public void SetBindTeamData(int teamBind, int index, bool data)
    {
        CheckTeamBindsData();
        // For a team id outside 0..2, the write goes into a temporary array that is not kept.
        GetBindTeamData(teamBind)[index] = data;
    }

    public bool GetBindTeamData(int teamid, int index)
    {
        // No bounds check here, so index must be 0..4.
        return GetBindTeamData(teamid)[index];
    }

    public bool[] GetBindTeamData(int teamid)
    {
        CheckTeamBindsData();
        // Team ids 0, 1 and 2 map to T1, T2 and T3; any other id returns a new all-false array.
        if (teamid == 0)
        {
            return T1;
        }
        if (teamid == 1)
        {
            return T2;
        }
        if (teamid == 2)
        {
            return T3;
        }
        return new bool[5];
    }

    private void CheckTeamBindsData()
    {
        // A null array, or one whose length is not 5, is replaced by five false flags, which drops
        // its old values.
        if (T1 == null)
        {
            T1 = new bool[5];
        }
        else if (T1.Length != 5)
        {
            T1 = new bool[5];
        }
        if (T2 == null)
        {
            T2 = new bool[5];
        }
        else if (T2.Length != 5)
        {
            T2 = new bool[5];
        }
        if (T3 == null)
        {
            T3 = new bool[5];
        }
        else if (T3.Length != 5)
        {
            T3 = new bool[5];
        }
    }

    #endregion


    public Dictionary<long, EquipData> caches = new Dictionary<long, EquipData>();

    /// <summary>
    /// Inventory keyed by the id from GetPropId. Each EquipData carries its config propId, its
    /// count, its owner Cid (0 when unowned) and its slot.
    /// </summary>
    public Dictionary<long, EquipData> props = new Dictionary<long, EquipData>();
    #region 开始自动编号
    Dictionary<GameTypes.PropFuc, int> PropValues = new Dictionary<GameTypes.PropFuc, int>()
    {
        {GameTypes.PropFuc.武器,100000 },
        {GameTypes.PropFuc.手套,200000 },
        {GameTypes.PropFuc.头盔,300000 },
        {GameTypes.PropFuc.戒指,400000 },
        {GameTypes.PropFuc.护甲,500000 },
        {GameTypes.PropFuc.技能,600000 },
        {GameTypes.PropFuc.道具,700000 },
        {GameTypes.PropFuc.符文,800000 },
        {GameTypes.PropFuc.配饰,900000 },
        {GameTypes.PropFuc.鞋子,1000000 },
        {GameTypes.PropFuc.卡片,1100000 },
    };
    Dictionary<JobType, int> JobsValues = new Dictionary<JobType, int>()
    {
        {GameTypes.JobType.游侠,    10000    },
        {GameTypes.JobType.法师,    20000    },
        {GameTypes.JobType.牧师,    30000    },
        {GameTypes.JobType.骑士,    40000    },
        {GameTypes.JobType.战士,    50000    },
    };
    Dictionary<GameTypes.QualityType, int> QuailityValues = new Dictionary<GameTypes.QualityType, int>()
       {
           {GameTypes.QualityType.普通,1    },
           {GameTypes.QualityType.优秀,2    },
           {GameTypes.QualityType.卓越,3    },
           {GameTypes.QualityType.史诗,4    },
           {GameTypes.QualityType.传奇,5    },
           {GameTypes.QualityType.神迹,6    },
           {GameTypes.QualityType.创世,7    },
       };
    List<GameTypes.PropFuc> PropFucs = new List<PropFuc>() { PropFuc.头盔, PropFuc.戒指, PropFuc.手套, PropFuc.护甲, PropFuc.配饰, PropFuc.鞋子, PropFuc.武器 };

    private List<string> godProps = new List<string>();

    public long PropId
    {
        get
        {
            return propId;
        }

        set
        {
            propId = value;
        }
    }

    public long GetPropId()
    {
        // Pre-increments, so from PropId 10 the next id is 11; ids are not handed out twice.
        PropId++;
        return PropId;
    }

    public int GetAvailableSlot(string propConfigId)
    {
        // Returns the smallest slot number not used by any prop of the same function, owned or
        // not: with slots 0, 1 and 3 taken, it returns 2.
        List<int> slots = new List<int>();
        var config = ConfigInfo.GetProp(propConfigId);
        foreach (var item in props)
        {
            if (ConfigInfo.GetProp(item.Value.propId).propfuc == config.propfuc)
            {
                slots.Add(item.Value.slot);
            }
        }
        int slot = 0;
        while (slots.Contains(slot))
        {
            slot++;
        }
        return slot;
    }
    #endregion

    #region 道具数据相关

    public EquipData GetEquip(long id)
    {
        // Returns null for an unknown id.
        if (props.ContainsKey(id))
        {
            return props[id];
        }
        return null;
    }

    public bool HasPropEquip(string propId)
    {
        // Decides on the first entry with this config id only: true when its slot is not 0.
        foreach (var item in props)
        {
            if (item.Value.propId == propId)
            {
                return item.Value.slot != 0;
            }
        }
        return false;
    }
    public int HasOtherWeaponCanEquip(GameTypes.PropFuc fuc, JobType currentPlayerJob)
    {
        // Counts unowned props (ownerId 0 or below) of the given function whose jobRequired flags
        // include the job, as tested by Utility.BinaryEnum.
        int num = 0;
        foreach (var item in props)
        {
            var prop = item.Value.GetProp();
            if (prop.propfuc == fuc && item.Value.ownerId <= 0 && Utility.BinaryEnum((int)prop.jobRequired, currentPlayerJob))
            {
                num++;
            }
        }
        return num;
    }
    public int HasOtherWeaponCanEquip(GameTypes.PropFuc fuc, JobType currentPlayerJob, int equipLevel)
    {
        // Same count, limited to props whose equipLevel is strictly above the given level.
        int num = 0;
        foreach (var item in props)
        {
            var prop = item.Value.GetProp();
            if (prop.propfuc == fuc && item.Value.ownerId <= 0 && Utility.BinaryEnum((int)prop.jobRequired, currentPlayerJob) && prop.equipLevel > equipLevel)
            {
                num++;
            }
        }
        return num;
    }

    public void RemoveEquip(long id, int num = 1, bool noShowTips = true)
    {
        // Thin wrapper; here tips are off by default.
        RemovePropByEquipId(id, num, noShowTips);
    }
    #region 添加装备
    public void AddEquip(EquipData data)
    {
        // Existing ids are ignored, so the stored object is never replaced.
        if (!props.ContainsKey(data.id))
        {
            props.Add(data.id, data);
            FacadeMgr.BoardMessage(Commands.PropChangeQuestTrigger, this, new object[] { });
        }
    }
    public void AddEquipByRemoveList(ResetController.UsePropInBattle usedProps)
    {
        // Gives back a prop used in battle: an existing entry regains the count, and a missing one
        // is recreated with the same id, count and config id.
        if (props.ContainsKey(usedProps.id))
        {
            props[usedProps.id].num += usedProps.num;
            return;
        }
        else
        {
            var data = new EquipData();
            data.id = usedProps.id;
            data.num = usedProps.num;
            data.propId = usedProps.propId;
            props.Add(data.id, data);
            return;
        }
    }

    public List<EquipData> AddEquipRandomType(GameTypes.PropFuc funType, GameTypes.QualityType proptype, int num = 1)
    {
        // Prop groups are initialized before each random pick; when nothing matches, the result is
        // null rather than an empty list.
        ConfigInfo.PropGroupInit();
        var prop = ConfigInfo.GetRandomProp(funType, proptype);
        List<EquipData> equipDatas = null;
        if (prop != null)
        {
            equipDatas = AddEquipByConfig(prop.Id, num);
        }
        return equipDatas;
    }

    public List<EquipData> AddEquipRandomType(GameTypes.QualityType proptype, int num = 1)
    {
        ConfigInfo.PropGroupInit();
        var prop = ConfigInfo.GetRandomProp(proptype);
        List<EquipData> equipDatas = null;
        if (prop != null)
        {
            equipDatas = AddEquipByConfig(prop.Id, num);
        }
        return equipDatas;
    }



    public List<EquipData> AddEquipRandomType(GameTypes.QualityType proptype, GameTypes.PropFuc propFuc, int num = 1)
    {
        ConfigInfo.PropGroupInit();
        var prop = ConfigInfo.GetRandomProp(proptype, propFuc);
        List<EquipData> equipDatas = null;
        if (prop != null)
        {
            equipDatas = AddEquipByConfig(prop.Id, num);
        }
        return equipDatas;
    }
    public List<EquipData> AddEquipRandomType(GameTypes.QualityType proptype, GameTypes.PropFuc propFuc, Double percent)
    {
        ConfigInfo.PropGroupInit();
        // Picks through GetRandomPropIncreasment with percent and always grants a single copy.
        var prop = ConfigInfo.GetRandomPropIncreasment(proptype, propFuc, percent);
        List<EquipData> equipDatas = null;
        if (prop != null)
        {
            equipDatas = AddEquipByConfig(prop.Id, 1);
        }
        return equipDatas;
    }

    public bool HasPotionNoEquip()
    {
        // True when any unowned prop is usable in battle.
        return props.Where(x => x.Value.GetProp().isUseInBattle && x.Value.ownerId == 0).Count() != 0;
    }
    public bool HasAllGodProp()
    {
        godProps.Clear();
        return godProps.Count == 0;
    }

    public bool IsHasAllRunes(bool remove)
    {
        // Collects one unowned entry per distinct rune config id; exactly 24 distinct ids count as
        // a full set.
        HashSet<string> has = new HashSet<string>();
        List<long> rmids = new List<long>();
        foreach (var prop in props)
        {
            var proptf=prop.Value.GetProp();
            if(proptf.propfuc==GameTypes.PropFuc.符文 && prop.Value.ownerId == 0 && !has.Contains(proptf.Id))
            {
                has.Add(proptf.Id);
                rmids.Add(prop.Key);
            }
        }
        if (has.Count == 24)
        {
            // With remove set, one unit of each collected entry is taken with tips shown, followed
            // by a single ChangePropInfo broadcast.
            if (remove)
            {
                for (int i = 0; i < rmids.Count; i++)
                {
                    RemoveEquip(rmids[i], 1, false);
                };
                FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { });
            }
            return true;
        }
        return false;
    }

    public EquipData GetGodWeapon()
    {
        return FacadeMgr.gameData.godBattleData.equipGodWeapon;
    }

    public List<EquipData> GetGodWeapons()
    {
        List<EquipData> equips = new List<EquipData>();
        // Collects every prop whose config is a god prop, owned or not.
        foreach (var prop in props)
        {
            if (prop.Value.GetProp().isGodProp)
            {
                equips.Add(prop.Value);
            }
        }

        return equips;
    }

    public void AddPropDataAndEquip(CharacterData player, int slot, string propId, int num = 1, bool NoshowTip = false)
    {
        // Grants through AddEquipByConfig and takes the first entry, so propId must not be an
        // economy id, because those return null.
        EquipData equipData = AddEquipByConfig(propId, num, NoshowTip)[0];
        // Slots 1200 and above go to the weapon path. Below that only skills are slotted, and
        // props of other functions are granted without being equipped.
        if (slot >= 1200)
        {
            ChangeEquipSlot(equipData, slot, player);
            return;
        }

        if (equipData.GetProp().propfuc == PropFuc.技能)
        {
            ChangeSkillSlot(equipData, slot, player);
        }
    }
    /// <summary>
    /// 当前总拥有的道具信息
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="num"></param>
    public List<EquipData> AddEquipByConfig(string propId, int num = 1, bool NoshowTip = false, bool showAwardsystem = true, bool skipEncomic = false)
    {
        // Runs the obtain condition, diverts economy ids, records 神器 as found and adds the
        // survivor bonus to herb, material and food grants. It then merges into an existing stack,
        // creates one stack, or creates one entry per unit.
        var config = ConfigInfo.GetProp(propId);
        List<EquipData> datas = new List<EquipData>();
        Debug.Log("Err in prop" + propId);
        if (config != null && !String.IsNullOrEmpty(config.obtainedEvent))
        {
            ConditionMgr.CheckCondition(config.obtainedEvent);
        }
        //经济学系统
        if (!skipEncomic && SetEconomicSystemValue(num, config))
        {
            // An economy id changes its balance and returns null; no entry is created and
            // PropChangeQuestTrigger is not broadcast.
            return null;
        }

        // config must exist from here on; only the obtainedEvent check above tolerates null.
        if (config.propfuc == PropFuc.神器)
        {
            // The hallow is looked up by the prop's Name and recorded as found.
            FacadeMgr.gameData.FirstFindHallow(HallowConfig.GetConfigByName(config.Name).Id);
        }
        if (config.propfuc == PropFuc.药草 || config.propfuc == PropFuc.素材 || config.propfuc == PropFuc.食材)
        {
            num += FacadeMgr.gameData.AddSurvivorMaterialsFactor;
        }
        // Stackable props merge into the first stack with the same config id and return at once.
        // Going past maxAmount shows a message, and the count is clamped to 1..maxAmount, so a
        // stack of 8 with max 10 that receives 5 ends at 10. This path returns before
        // PropChangeQuestTrigger is broadcast.
        foreach (var item in props)
        {
            var data = item.Value;
            if (data.propId == propId && config.canCombine)
            {
                data.num += num;
                if (data.num > config.maxAmount)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(config.ShowName + Localization.Get(90069));
                }
                data.num = Mathf.Clamp(data.num, 1, config.maxAmount);

                if (!NoshowTip)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90070), ColorMgr.GetPropQualityHex(config.quality), GameTypes.GetPropFucLocalization(config.propfuc), config.ShowName, num));
                    SoundManager.Create2DAudio(config.propfuc.ToString());
                }
                if (showAwardsystem)
                {
                    FacadeMgr.uiMgr.OpenUI(SystemType.AwardsSystem, data, num);
                }
                datas.Add(item.Value);
                return datas;
            }
        }


        //没有同样的道具，新建。
        if (config.canCombine)
        {
            // Creates a new stack with a fresh id, unowned and in slot 0, clamped to 1..maxAmount,
            // so a grant of 0 still creates one unit.
            EquipData data = new EquipData();
            data.id = GetPropId();
            data.num = num;
            data.propId = propId;
            data.ownerId = 0;
            data.slot = 0;
            data.num = Mathf.Clamp(data.num, 1, config.maxAmount);

            if (!NoshowTip)
            {
                FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90070), ColorMgr.GetPropQualityHex(config.quality), GameTypes.GetPropFucLocalization(config.propfuc), config.ShowName, num));
            }
            if (showAwardsystem)
            {
                FacadeMgr.uiMgr.OpenUI(SystemType.AwardsSystem, data, data.num);
            }
            props.Add(data.id, data);
            datas.Add(data);
        }
        else
        {
            // Non-stackable props get one entry per unit, each with its own id. The tip and award
            // panel appear once per entry, and the tip shows the total num.
            for (int i = 0; i < num; i++)
            {
                EquipData data = new EquipData();
                data.id = GetPropId();
                data.num = 1;
                data.propId = propId;
                data.ownerId = 0;
                data.slot = 0;

                if (!NoshowTip)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90070), ColorMgr.GetPropQualityHex(config.quality), GameTypes.GetPropFucLocalization(config.propfuc), config.ShowName, num));
                }
                if (showAwardsystem)
                {
                    FacadeMgr.uiMgr.OpenUI(SystemType.AwardsSystem, data, data.num);
                }
                props.Add(data.id, data);
                datas.Add(data);

                //成就控制
                if (config.propfuc == GameTypes.PropFuc.卡片)
                {
                    // Card achievements: 史诗 and 传奇 quality each unlock their own entry, and
                    // holding as many distinct card configs as CardTotalAmount unlocks another.
                    if (config.quality == GameTypes.QualityType.史诗)
                    {
                        FacadeMgr.UnLockAchievements("CAD_ACH_5");
                    }
                    if (config.quality == GameTypes.QualityType.传奇)
                    {
                        FacadeMgr.UnLockAchievements("CAD_ACH_6");
                    }
                    if (FacadeMgr.gameData.GetCardAmount() >= ConfigInfo.Instance.CardTotalAmount)
                    {
                        FacadeMgr.UnLockAchievements("CAD_ACH_7");
                    }
                }
            }

        }
        FacadeMgr.BoardMessage(Commands.PropChangeQuestTrigger, this, new object[] { });
        return datas;
    }
    #endregion


    #region 经济学系统
    /// <summary>
    /// Config ids handled as economy values rather than inventory; each maps to the action that
    /// applies a signed amount. The stamina and battle point entries negate num because their
    /// change methods treat positive values as spending.
    /// </summary>
    private static Dictionary<string, Action<int>> economicSet = new Dictionary<string, Action<int>>()
    {
        {"672",num=>FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.Money,num)},
        {"673",num=>FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.StarCoin,num)},
        {"698",num=>FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint,num)},
        {"711",num=>FacadeMgr.gameData.ChangeStima(-num)},//负数表示恢复
        {"1386",num=>FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.战士,num)},//适配配置表的coin
        {"1389",num=>FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.骑士,num)},//适配配置表的coin
        {"1391",num=>FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.法师,num)},//适配配置表的coin
        {"1387",num=>FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.游侠,num)},//适配配置表的coin
        {"1390",num=>FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.牧师,num)},//适配配置表的coin
        {"1392",num=>FacadeMgr.gameData.ChangeLeftBattlePoint(-num)},//光球
        {"1395",num=>FacadeMgr.gameData.godBattleData.ChangeEnergy(num)},
    };

    /// <summary>
    /// Readers for the same ids. Keep the keys identical to economicSet, because the Get methods
    /// test membership in economicSet and then index this table.
    /// </summary>
    private static Dictionary<string, Func<long>> economicGet = new Dictionary<string, Func<long>>()
    {
        {"672",()=> FacadeMgr.gameData.money.Value},
        {"673",()=> FacadeMgr.gameData.stars.Value },
        {"698",()=> FacadeMgr.gameData.skillPoint.Value},
        {"711",()=> FacadeMgr.gameData.stima.Value},
        {"1386",()=> FacadeMgr.gameData.Job0Coin.Value},//适配配置表的coin
        {"1389",()=> FacadeMgr.gameData.Job1Coin.Value},//适配配置表的coin
        {"1391",()=> FacadeMgr.gameData.Job2Coin.Value},//适配配置表的coin
        {"1387",()=> FacadeMgr.gameData.Job3Coin.Value},//适配配置表的coin
        {"1390",()=> FacadeMgr.gameData.Job4Coin.Value},//适配配置表的coin
        {"1392",()=>FacadeMgr.gameData.BattlePoint},//光球
        {"1395",()=>FacadeMgr.gameData.godBattleData.currentCharging.Value},
    };


    public bool SetEconomicSystemValue(int num, PropConfig propConfig)
    {
        // True means the amount was applied here and the caller should skip inventory handling.
        if (economicSet.ContainsKey(propConfig.Id))
        {
            economicSet[propConfig.Id](num);
            return true;
        }
        return false;
    }

    public bool SetEconomicSystemValue(int num, string propId)
    {
        if (economicSet.ContainsKey(propId))
        {
            economicSet[propId](num);
            return true;
        }
        return false;
    }

    public long GetEconomicSystemValue(PropConfig propConfig)
    {
        // Non-economy ids give 0.
        if (economicSet.ContainsKey(propConfig.Id))
        {
            return economicGet[propConfig.Id]();
        }
        return 0;
    }

    public long GetEconomicSystemValue(string propId)
    {
        if (economicSet.ContainsKey(propId))
        {
            return economicGet[propId]();
        }
        return 0;
    }
    #endregion
    /// <summary>
    /// 移除某个配置ID的装备
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool RemoveEquipByConfigId(string propId, int num, bool NoshowTip = false)
    {
        // Economy ids are charged as -num and reported as true at once.
        bool flag = false;

        //经济学系统
        if (FacadeMgr.gameData.SetEconomicSystemValue(-num, propId))
        {
            return true;
        }
        List<long> remove = new List<long>();
        // Walks the stacks with this id and takes from each in turn. Owners of weapon-type props
        // (武器 or later in enum order) or of skills drop that equipment state. Taking 5 from stacks
        // of 3 and 4 leaves the first at -2 (queued for removal) and carries 2 to the second,
        // which ends at 2.
        foreach (var item in props)
        {
            var data = item.Value;
            if (data.propId == propId)//装备位置减去相应数量
            {
                flag = true;
                data.num -= num;

                var datapropfuc = data.GetProp();
                if (!NoshowTip)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90071), ColorMgr.GetPropQualityHex(datapropfuc.quality), GameTypes.GetPropFucLocalization(datapropfuc.propfuc), datapropfuc.ShowName + "  ", num));
                }
                if (datapropfuc.propfuc >= PropFuc.武器)
                {
                    data.GetOwner()?.RemoveWeaponState((int)data.GetProp().propfuc);
                }
                else

                    if (datapropfuc.propfuc == PropFuc.技能)
                {
                    data.GetOwner()?.RemoveSkillState(item.Value.slot);
                }
                if (data.num <= 0)
                {
                    remove.Add(data.id);
                }
                num = -data.num; // what this entry lacked is left to take from the next ones
                if (num <= 0)
                    break;
            }
        }
        // Emptied entries are removed after the loop, because the dictionary cannot change while
        // it is being enumerated.
        foreach (var item in remove)
        {
            props.Remove(item);
        }
        // True when any entry had this id, even if the stacks held fewer than num.
        return flag;
    }


    public bool RemovePropByEquipId(long id, int num, bool NoshowTip = false)
    {
        // A zero or negative num is treated as 1.
        if (num <= 0)
        {
            num = 1;
        }
        bool flag = false;
        List<long> remove = new List<long>();
        if (props.ContainsKey(id))
        {
            var data = props[id];

            // The count can go below zero; any count of 0 or less removes the entry after the
            // owner cleanup.
            data.num -= num;

            var datap = data.GetProp();
            if (!NoshowTip)
            {
                FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90071), ColorMgr.GetPropQualityHex(datap.quality), GameTypes.GetPropFucLocalization(datap.propfuc), datap.ShowName + "  ", num));
            }
            if (data.num <= 0)
            {
                remove.Add(data.id);
            }

            // If the owner is in the party, every reference to this id in its weapon array
            // (functions after 武器) or its skill array is reset to 0.
            if (data.ownerId != -1)
            {
                if (FacadeMgr.gameData.mapCharacterInfos.ContainsKey(data.ownerId))
                {
                    var owner = FacadeMgr.gameData.mapCharacterInfos[data.ownerId];
                    if (owner != null)
                    {
                        if (datap.propfuc > PropFuc.武器)
                        {
                            if (owner.weapons != null)
                            {
                                for (int i = 0; i < owner.weapons.Length; i++)
                                {
                                    if (owner.weapons[i] == id)
                                    {
                                        owner.weapons[i] = 0;
                                    }
                                }
                            }
                        }
                        else
                        if (datap.propfuc == PropFuc.技能)
                        {

                            if (owner.skills != null)
                            {
                                for (int i = 0; i < owner.skills.Length; i++)
                                {
                                    if (owner.skills[i] == id)
                                    {
                                        owner.skills[i] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        foreach (var item in remove)
        {
            props.Remove(item);
        }
        // Broadcast even when the id was unknown.
        FacadeMgr.BoardMessage(Commands.PropChangeQuestTrigger, this, new object[] { });
        return flag;
    }

    public bool RemovePropByType(GameTypes.QualityType type = (GameTypes.QualityType.优秀), int num = 1, int time = 1)
    {
        // Candidates are unowned props at or below the given quality; when there are none, the
        // result is false.
        var ends = props.Where(x => ConfigInfo.GetProp(x.Value.propId).quality <= type && x.Value.ownerId == 0);
        if (ends.Count() == 0)
        {
            return false;
        }
        List<long> rangelist = new List<long>();
        foreach (var item in ends)
        {
            rangelist.Add(item.Key);
        }

        // Each of the time rounds picks a random candidate and removes num from it. The candidates
        // are fixed before the loop, so an entry already removed can be picked again, and that
        // pick then changes nothing.
        for (int i = 0; i < time; i++)
        {
            var index = Utility.RollIndex(0, rangelist.Count);
            long ent = rangelist[index];
            RemovePropByEquipId(ent, num);
        }
        return true;
    }


    /// <summary>
    /// 给条件移除法
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public List<long> GetPropFromGiveConditions(Func<PropConfig, bool> callback)
    {
        // Returns the inventory ids whose config passes callback; nothing is removed here.
        PropConfig config = null;
        List<long> resule = new List<long>();
        foreach (var prop in props)
        {
            config = ConfigInfo.GetProp(prop.Value.propId);
            if (callback(config))
            {
                resule.Add(prop.Key);
            }
        }
        return resule;
    }


    /// <summary>
    /// 使用技能
    /// </summary>
    /// <param name="data"></param>
    /// <param name="slot"></param>
    public void ChangeSkillSlot(EquipData data, int slot, CharacterData owner)
    {
        // The character applies the skill to the slot, and ChangePropInfo tells the panels to
        // refresh.
        owner.ChangeSkillState(slot, data);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { data });
    }

    /// <summary>
    /// 装备物品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="slot"></param>
    public void ChangeEquipSlot(EquipData data, int slot, CharacterData owner)
    {
        // Same pattern for equipment, through ChangeWeaponState.
        owner.ChangeWeaponState(slot, data);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { data });
    }

    public void ChangeRuneSlot(EquipData data, int slot, CharacterData owner)
    {
        // Same pattern for runes, through ChangeRune.
        owner.ChangeRune(slot, data);
        FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { data });
    }
    /// <summary>
    /// 佩戴道具
    /// </summary>
    /// <param name="data"></param>
    /// <param name="slot"></param>
    public void EquipProp(EquipData data, int slot, long ownerId)
    {
        // Updates only the stored entry's slot and owner; the character's own arrays are left as
        // they are. An unknown id throws KeyNotFoundException.
        var equip = props[data.id];
        equip.slot = slot;
        equip.ownerId = ownerId;
    }

    /// <summary>
    /// 交换装备槽位
    /// </summary>
    public void SwapEquipSlot(EquipData left, EquipData right)
    {
        // Swaps the slot numbers of two stored entries; their owners are unchanged.
        var position = props[left.id].slot;
        props[left.id].slot = props[right.id].slot;
        props[right.id].slot = position;
    }

    public void ChangeEquipNum(EquipData data, int num)
    {
        // Sets the count directly, with no clamping and no removal at 0.
        props[data.id].num = num;
    }

    /// <summary>
    /// 获取装备
    /// </summary>
    /// <param name="fuc"></param>
    /// <returns></returns>
    public List<EquipData> GetPropDataByType(GameTypes.PropFuc fuc)
    {
        // Collects every entry of the function, owned or not.
        List<EquipData> result = new List<EquipData>();

        foreach (var item in props)
        {
            if (item.Value.GetProp().propfuc == fuc)
            {
                result.Add(item.Value);
            }
        }

        return result;
    }

    public List<EquipData> GetWeaponsByOwnerId(long ownerId)
    {
        // Throws when ownerId is not in the party, because GetCharacterData then returns null.
        return GetCharacterData(ownerId).GetEquips();
    }

    /// <summary>
    /// 获取配戴在某个角色身上的技能数量
    /// </summary>
    /// <param name="fuc"></param>
    /// <returns></returns>
    public List<EquipData> GetWeaponsByOwnerIdByType(long ownerId, PropFuc fuc)
    {
        return GetCharacterData(ownerId).GetEquips(fuc);
    }

    public EquipData GetMainWeaponById(long ownerId, PropFuc fuc)
    {
        // Returns the first entry in the order CharacterData.GetEquips gives, or null when there
        // is none.
        var equipDatas = GetWeaponsByOwnerIdByType(ownerId, fuc);
        if (equipDatas.Count >= 1)
        {
            return equipDatas.First();
        }
        return null;
    }

    /// <summary>
    /// 检查是否拥有某种道具
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool ContainProp(string propId, int num = 1)
    {

        // Checks for a single entry holding at least num. Split stacks are not added up, so stacks
        // of 2 and 2 fail a check for 3; GetPropAmount sums instead.
        foreach (var item in props)
        {
            EquipData data = item.Value;
            if (data.propId == propId && data.num >= num)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 通过配置文件ID扣除道具数量
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="num"></param>
    public void UsePropByConfigId(string propId)
    {
        // Finds any entry with a unit left, then takes one unit through RemoveEquipByConfigId and
        // runs the prop's Lua command on a fresh CharacterData.
        EquipData entity = null;
        foreach (var item in props)
        {
            if (item.Value.propId == propId && item.Value.num >= 1)
            {
                entity = item.Value;
            }
        }
        if (entity != null)
        {
            FacadeMgr.gameData.RemoveEquipByConfigId(propId, 1);
            var config = ConfigInfo.GetProp(propId);
            ConditionMgr.LuaCommand(config.skillname, new CharacterData(), config);
        }
    }

    //道具购买
    public bool BuyProp(string propId, int num = 1)
    {
        var prop = ConfigInfo.GetProp(propId);
        // The total price is the unit price times num. The balance must cover it; otherwise a
        // currency-specific message is shown and false is returned. Other currency types are not
        // charged.
        var price = prop.buyPrice * num;
        switch (prop.costCurrentType)
        {
            case GameTypes.CurrencyType.Money:
                if (FacadeMgr.gameData.money.Value < price)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90072));
                    return false;
                }
                ChangeCurrency(GameTypes.CurrencyType.Money, -price);
                break;
            case GameTypes.CurrencyType.SkillPoint:
                if (FacadeMgr.gameData.skillPoint.Value < price)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90073));
                    return false;
                }
                ChangeCurrency(GameTypes.CurrencyType.SkillPoint, -price);
                break;
            case GameTypes.CurrencyType.StarCoin:
                if (FacadeMgr.gameData.stars.Value < price)
                {
                    FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90074));
                    return false;
                }
                ChangeCurrency(GameTypes.CurrencyType.StarCoin, -price);
                break;

        }
        // Buying a prop of function 武器 or later in enum order moves the quest whose id is
        // localized text 90075 to state 1.
        if (prop.propfuc >= PropFuc.武器)
        {

            FacadeMgr.gameData.AddOrChangeQuestStatus(Localization.Get(90075), 1);
        }
        // The grant still goes through AddEquipByConfig, so economy ids and stack limits apply;
        // OnBuyItem is broadcast afterwards.
        AddEquipByConfig(prop.Id, num);
        FacadeMgr.BoardMessage(Commands.OnBuyItem, this, new object[] { });
        return true;
    }

    /// <summary>
    /// 角色界面的血瓶使用
    /// </summary>
    /// <param name="value"></param>
    public void UsePropByHud(EquipData value)
    {
        if (value != null)
        {
            var prop = value.GetProp();
            // Targets the player selected in RecoverySystem; props without a skillname do nothing.
            var cd = FacadeMgr.uiMgr.GetUI<RecoverySystem>(SystemType.RecoverySystem).currentPlayer;
            if (String.IsNullOrEmpty(prop.skillname))
            {
                return;
            }
            // The whole entry count is taken first, then the Lua command runs once per unit, so a
            // stack of 3 heals three times.
            FacadeMgr.gameData.RemoveEquipByConfigId(prop.Id, value.num, true);
            for (int i = 0; i < value.num; i++)
            {

                ConditionMgr.LuaCommand(prop.skillname, cd, prop);
            }
            SoundManager.Create2DAudio("Potion");
            FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[] { });
            FacadeMgr.uiMgr.GetUI<RecoverySystem>(SystemType.RecoverySystem).Refresh();
            FacadeMgr.BoardMessage(Commands.OnUseProp, this, new object[] { prop, cd });
            return;
        }
    }
    /// <summary>
    /// 释放战斗道具，道具效果一定存在
    /// </summary>
    /// <param name="value"></param>
    public void UseProp(EquipData value)
    {
        if (value != null)
        {
            try
            {
                var prop = value.GetProp();
                // Needs a unit left, a skillname and a character selected in the team panel;
                // otherwise the method returns without any change.
                if (value.num == 0)
                {
                    return;
                }
                if (String.IsNullOrEmpty(prop.skillname))
                {
                    return;
                }
                CharacterData cd = null;
                TeamSystem teamSystem = FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team);
                if (teamSystem != null)
                {
                    if (teamSystem.currentSelect != null)
                    {
                        cd = teamSystem.currentSelect.Value;

                    }
                }

                if (cd == null)
                {
                    return;
                }
                // Runs once per unit in the stack, then removes that many units. Errors are logged
                // and a message is shown.
                for (int i = 0; i < value.num; i++)
                {
                    ConditionMgr.LuaCommand(prop.skillname, cd, prop);
                }

                SoundManager.Create2DAudio("Potion");
                FacadeMgr.gameData.RemoveEquipByConfigId(prop.Id, value.num, true);
                FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[] { });
                FacadeMgr.BoardMessage(Commands.OnUseProp, this, new object[] { });

                if (teamSystem)
                {
                    teamSystem.Refresh();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
                FacadeMgr.uiMgr.ShowPopMessage("遇到错误，无法使用道具，请退出存档重进。");
            }
        }
    }

    /// <summary>
    /// 使用周期卡牌道具
    /// </summary>
    /// <param name="value"></param>
    public void UsePropCard(EquipData value)
    {
        if (value != null)
        {
            var prop = value.GetProp();
            // One unit is taken before the effect runs. If calling the Lua function directly
            // throws, the command path is tried with the prop instead, and the same three messages
            // are broadcast either way.
            FacadeMgr.gameData.RemoveEquipByConfigId(prop.Id, 1, true);
            try
            {
                LuaSumlator.GetFunction(prop.skillname)();
                FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[] { });
                FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { });
                FacadeMgr.BoardMessage(Commands.OnUseProp, this, new object[] { });
            }
            catch (Exception)
            {
                ConditionMgr.LuaCommand(prop.skillname, prop);
                FacadeMgr.BoardMessage(Commands.TipObjExit, this, new object[] { });
                FacadeMgr.BoardMessage(Commands.ChangePropInfo, this, new object[] { });
                FacadeMgr.BoardMessage(Commands.OnUseProp, this, new object[] { });
            }

        }
    }

    /// <summary>
    /// 战斗中使用触发
    /// </summary>
    /// <param name="value"></param>
    public void UsePropInBattle(EquipData value, CharacterBattleCtrl cbc)
    {
        if (value != null)
        {
            var prop = value.GetProp();
            // Records the use in ResetController.leaveRemoveProps, whose UsePropInBattle entries
            // AddEquipByRemoveList accepts; repeated uses of one id raise its count.
            var usedsProps = MonoSingleton<SimBattle>.Instance.Mgr.GetController<ResetController>().leaveRemoveProps;
            if (usedsProps.ContainsKey(value.id))
            {
                usedsProps[value.id].num++;
            }
            else
            {
                usedsProps.Add(value.id, new ResetController.UsePropInBattle(value.id, value.propId, 1));
            }
            //释放战斗技能
            ConditionMgr.LuaCommand(prop.skillname, cbc, prop);
            // One unit is removed per use, with no tip.
            FacadeMgr.gameData.RemoveEquip(value.id, 1, true);
            FacadeMgr.BoardMessage(Commands.OnUseProp, this, new object[] { });
        }
    }

    /// <summary>
    /// 丢弃此道具配置道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="charId"></param>
    public void SetPoition(long id, long charId)
    {
        EquipData item = GetEquip(id);
        // Clears ownership only when charId holds the item, then removes one unit. An unknown id
        // throws here.
        if (item.ownerId == charId)
            item.ownerId = 0;
        RemoveEquip(id, 1);
    }
    #endregion




    #region 购买限制检查
    /// <summary>
    /// Running total bought of one prop on one map.
    /// </summary>
    public class BuyHistory
    {
        public string propId;
        public int buynum;

    }

    /// <summary>
    /// 添加地图购买记录，渔市每次购买产生的记录
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="buynum"></param>
    public void AddBuyHistory(string propId, int buynum)
    {
        // Records under the current map root name, adding to any existing total: buying 2 and then
        // 3 of a prop on one map stores 5.
        var currentmap = FacadeMgr.gameData.currentMapRootName.Value;
        if (!buyHistory.ContainsKey(currentmap))
        {
            buyHistory.Add(currentmap, new Dictionary<string, BuyHistory>());
        }
        if (buyHistory[currentmap].ContainsKey(propId))
        {
            buyHistory[currentmap][propId].buynum += buynum;
        }
        else
        {
            BuyHistory bh = new BuyHistory();
            bh.buynum = buynum;
            bh.propId = propId;
            buyHistory[currentmap].Add(bh.propId, bh);
        }
        FacadeMgr.BoardMessage(Commands.BuyLimitProp, this, new object[] { });
    }

    /// <summary>
    /// 获取地图购买记录
    /// </summary>
    /// <param name="mapName"></param>
    /// <returns></returns>
    public Dictionary<string, BuyHistory> GetBuyHistory(string mapName)
    {
        // Creates an empty record for an unknown map, so the result is never null.
        if (buyHistory.ContainsKey(mapName))
        {
            return buyHistory[mapName];
        }
        buyHistory.Add(mapName, new Dictionary<string, BuyHistory>());
        return buyHistory[mapName];
    }
    /// <summary>
    /// 根据地图名称获取地图购买道具购买数量
    /// </summary>
    /// <param name="mapName"></param>
    /// <param name="propId"></param>
    public BuyHistory GetBuyHistory(string mapName, string propId)
    {
        // Returns null when nothing of this prop was bought on the map.
        var curr = GetBuyHistory(mapName);
        if (curr.ContainsKey(propId))
        {
            return curr[propId];
        }
        return null;
    }

    /// <summary>
    /// 获取当前地图的购物记录
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public BuyHistory GetBuyHistoryCurrentMap(string propId)
    {
        var curr = GetBuyHistory(FacadeMgr.gameData.currentMapRootName.Value);
        if (curr.ContainsKey(propId))
        {
            return curr[propId];
        }
        return null;
    }
    #endregion

    #region 道具修改
    /// <summary>
    /// 获取道具数量
    /// </summary>
    /// <returns></returns>
    public int GetTotalAmount()
    {
        int num = props.ToArray().Length;

        return props.Count - num;
    }

    public int GetPropAmount(GameTypes.PropFuc propFuc)
    {
        // Counts entries, not units, so one stack of 20 counts as 1.
        return props.Where(x => x.Value.GetProp().propfuc == propFuc).ToArray().Length;
    }

    /// <summary>
    /// 计算卡牌总和
    /// </summary>
    /// <returns></returns>
    public int GetCardAmount()
    {
        // Counts distinct card config ids, not copies, so two copies of one card count once.
        Dictionary<string, int> counti = new Dictionary<string, int>();
        foreach (var item in props)
        {
            if (item.Value != null)
            {
                if (item.Value.GetProp().propfuc == PropFuc.卡片)
                {
                    var temp = item.Value.GetProp().Id;
                    if (!counti.ContainsKey(temp))
                    {
                        counti.Add(temp, 1);
                    }
                    else
                    {
                        counti[temp]++;
                    }
                }
            }
        }
        return counti.Count;
    }
    /// <summary>
    /// 根据配置表ID查询数量
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public int GetPropAmount(string propId)
    {
        // Sums the units of every entry with this id, owned or not.
        int num = 0;
        foreach (var item in props)
        {
            if (item.Value.propId.Equals(propId))
            {
                num += item.Value.num;
            }
        }
        return num;
    }

    /// <summary>
    /// 返回当前存档没有装备的道具数量
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public int GetPropAmountWithOutEquip(string propId)
    {
        // Sums unowned units only.
        int num = 0;
        foreach (var item in props)
        {
            if (item.Value.propId.Equals(propId) && item.Value.ownerId == 0)
            {
                num += item.Value.num;
            }
        }
        return num;
    }
    /// <summary>
    /// 返回当前存档没有被某个角色装备的道具数量
    /// </summary>
    /// <param name="propId"></param>
    /// <returns></returns>
    public int GetPropAmountOnlyCanEquip(string propId, long cid)
    {
        int num = 0;
        foreach (var item in props)
        {
            var data = item.Value;
            // Together the two checks keep only ownerId 0, so units held by cid are left out as
            // well.
            if (data.ownerId == 0 || data.ownerId == cid)
            {
                if (data.ownerId != cid)
                {
                    if (item.Value.propId.Equals(propId))
                    {
                        num += item.Value.num;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// 是否包含全部道具
    /// </summary>
    /// <param name="requestProps"></param>
    /// <returns></returns>
    public bool HasTheseProps(List<AddPropInfo> requestProps)
    {
        // Every requested id needs at least its num in total across all stacks; an empty list
        // returns true.
        bool flag = true;
        foreach (var item in requestProps)
        {
            int num = GetPropAmount(item.propId);
            flag &= num >= item.num;
        }
        return flag;
    }
    #endregion

    #region 角色技能修改

    public void SetSkillData(CharacterData cd)
    {
        // Trap and TrapDefend battles replace the character's skills with the default ones: 光子反射
        // always, 陷阱躲避 once the 躲避引导 event exists, and 探索挖掘 once the 获得钻石星辰手套 event exists. With
        // DebugSkills, all three are added.
        if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Trap || MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.TrapDefend)
        {
            var godbattleData = FacadeMgr.gameData.godBattleData;
            cd.battleInfo.EquipsSkills.Clear();
            if (MonoSingleton<FacadeMgr>.Instance.DebugSkills)
            {
                cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.光子反射.ToString(), "", godbattleData.PhotonReflectionShowLevel));
                cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.陷阱躲避.ToString(), "", godbattleData.FlickeringShowLevel));
                cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.探索挖掘.ToString(), "", godbattleData.FlickeringShowLevel));
            }
            else
            {
                cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.光子反射.ToString(), "", godbattleData.PhotonReflectionShowLevel));
                if (FacadeMgr.gameData.GetEvent(MessageEnum.躲避引导.ToString()) != null)
                {
                    cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.陷阱躲避.ToString(), "", godbattleData.FlickeringShowLevel));
                }
                if (FacadeMgr.gameData.GetEvent(MessageEnum.获得钻石星辰手套.ToString()) != null)
                {
                    cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(GameDataMgr.DefaultSkills.探索挖掘.ToString(), "", godbattleData.FlickeringShowLevel));
                }
            }
        }
        else
        {
            // Other battles use the character's skill props, sorted by slot, at level 0.
            var skillsData = cd.GetSkills();
            skillsData.Sort((l, r) => { return l.slot - r.slot; });
            cd.battleInfo.EquipsSkills.Clear();
            foreach (var item in skillsData)
            {
                cd.battleInfo.EquipsSkills.Add(new CharacterData.SpeicalSkillConditions(item.GetProp().skillname, "", 0));
            }
        }
    }

    /// <summary>
    /// The member names are passed through ToString as skill ids, so renaming a member changes the
    /// id that is used.
    /// </summary>
    public enum DefaultSkills { 陷阱躲避 = 0, 光子反射 = 1, 探索挖掘 = 2 }
    #endregion



    #region 存档-技能链接缓存
    /// <summary>
    /// Set of skill ids registered through AddSkillChain; the setter swaps out the whole set.
    /// </summary>
    public HashSet<string> SkillChainsStores
    {
        get { return skillChainsStores; }
        set { skillChainsStores = value; }
    }
    private HashSet<string> skillChainsStores = new HashSet<string>();



    /// <summary>
    /// 注册一个技能链接
    /// </summary>
    /// <param name="skillId"></param>
    public void AddSkillChain(string skillId)
    {
        // The HashSet ignores duplicates.
        skillChainsStores.Add(skillId);
    }
    #endregion


    #region 神器装备
    /// <summary>
    /// Cache from each god prop's skillname to its EquipData, filled by GodGodStates.
    /// </summary>
    private Dictionary<string, EquipData> GodPropState = new Dictionary<string, EquipData>();

    /// <summary>
    /// 通过提供神器技能组ID获取现存在的神器
    /// </summary>
    /// <param name="skillGroupId"></param>
    /// <returns></returns>
    public EquipData GodGodStates(string skillGroupId)
    {
        // On a miss, the cache is topped up from the current props, keeping the first entry found
        // for each skillname. Hits never refresh the cache, so an entry already removed from props
        // can still be returned. Returns null when no god prop uses the id.
        if (!GodPropState.ContainsKey(skillGroupId))
        {
            foreach (var item in FacadeMgr.gameData.props.Values)
            {
                var prop = item.GetProp();
                if (prop.isGodProp && !GodPropState.ContainsKey(prop.skillname))
                {
                    GodPropState.Add(prop.skillname, item);
                }
            }
        }
        EquipData state = null;
        GodPropState.TryGetValue(skillGroupId, out state);
        return state;
    }
    #endregion
}
