/*
 * Declares the shared vocabulary that other game code passes around: enums for commands, screens,
 * skills, buffs and rules; small serializable structs for hit, ray and shake settings; delegates
 * for callbacks; and single-method interfaces for hit reactions, freezing, time scaling and setup.
 * No logic runs here. Most enums take their integer values from their position in the declaration,
 * so inserting or reordering a member changes the number behind every later member. Anything that
 * stores those numbers, such as Unity's serialization of enum fields, would then read a different
 * member. Several delegates carry xLua attributes so Lua functions and C# code can be bound to
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implicit values run from Master = 0 to Voice = 8 in declaration order.
/// </summary>
public enum VolumeType
{
    Master,
    Music,
    SFX,
    Combat,
    Ambience,
    MasterReverb,
    MasterBass,
    Footsteps,
    Voice
}
/// <summary>
/// Any number of arguments arrive packed in one object array, and calling with none gives an empty
/// array. Passing a single null directly binds to the array itself, so the handler receives a null
/// array rather than an array holding null.
/// </summary>
public delegate void ScriptFunc(params object[] prams);
public delegate void DoEvetHandler(string stateName);
public enum TTSType
{
    cloud,
    local
}

public enum DialogType
{
    Dialog,
    StoryContent,
    System,
    ImageGuideTip,
    BookMessage,
}

/// <summary>
/// Numbering starts at 1, so default(MusicZoneType), which is 0, names no member. A fresh ZoneMusic
/// has zone 0 until it is assigned.
/// </summary>
public enum MusicZoneType
{
    ZoneOcean = 1,
    ZoneForest = 2,
    ZoneTown = 3,
    ZoneMeadow = 4,
    ZoneLobby = 5,
}

/// <summary>
/// Numeric order matches quality order, Low 1 &lt; Normal 2 &lt; High 3 &lt; Ultra 4, so plain
/// integer comparisons rank the settings.
/// </summary>
public enum OptionQuality
{
    Low = 1,
    Normal = 2,
    High = 3,
    Ultra = 4,
}

public enum OptionType
{
    UI,
    Graphics,
    Input,
    Audio
}
public enum SoundType
{
    /// <summary>
    /// The explicit values 0 to 4 equal the positional ones, so reordering these lines leaves each
    /// member's number unchanged.
    /// </summary>
    讯飞小燕 = 0,
    讯飞许久 = 1,
    讯飞小萍 = 2,
    讯飞小婧 = 3,
    讯飞许小宝 = 4,
}
/// <summary>
/// Values start at 1, so a zero-initialized GamePhase matches none of the three members.
/// </summary>
public enum GamePhase
{
    Same = 1,
    Plus = 2,
    Normal = 3,
}
public enum Oriation
{
    Horizontal,
    Vertical
}
public enum LayerType
{
    Player = 0,
    Enemy = 1
}

public enum EffectType
{
    Once = 0,
    Loop,
}
/// <summary>
/// Numbered variants are not next to their first member: EquipSkill is 0 but EquipSkill2 is 8, and
/// EquipNewPlayer is 5 but EquipNewPlayer2 is 12. Adding an offset to the first member therefore
/// does not reach the numbered ones.
/// </summary>
public enum PointerTipType
{
    EquipSkill,
    EquipWeapon,
    EquipRing,
    EquipPotion,
    UseProp,
    EquipNewPlayer,
    EquipRune,
    EquipGodWeapon,
    EquipSkill2,
    EquipSkill3,
    EquipSkill4,
    EquipSkill5,
    EquipNewPlayer2,
    EquipNewPlayer3,
    ChangeSigleFight,
    EquipArmor,
    EquipHelmet,
    EquipGloves,
    EquipBoots,
    EquipNeckLance,
}
public enum MonsterLvType
{
    Normal,
    Hard,
    Boss
}

public enum BattleControllerType
{
    TeamBattle,
    SigleBattle,
}

public enum GameQuestType
{
    StartQuest,
    SubTaskQuest,
    MainQuest,
    GuideQuest,
}
public enum BattleSceneType
{
    Battle,
    Trap,
    RoundBattle,
    Defend,
    Guide,
    Dungous,
    Memory,
    TrapDefend,
    MemoryDefend,
    Training
}
public enum GameSoundType
{
    SE, BGM, SOUND,
}
public enum AISkillTag
{
    SaveMySelf,
    Move,
    SingleDmg,
    AOEDmg,
    SingleHeal,
    AOEHeal,
    Controll,
    IncreaseHurted,
    DecreaseHurted,
    LowerDamange,
    LuaCondition,
    NormalAttack,
    Escape,
    SkillBuff,
    SkillDebuff,
    ClearDebuff,
    Reflection,
    AddShield,
}

[Serializable]
public enum PickRateType
{
    BigSucc,
    Succ,
    Fail,
    BigFail
}
public enum StartGOMethod
{
    Method1,
    Method2,
    Method3
}
public enum PickPropType
{
    HideBack,
    DirShow
}

public enum QuestObjectivesType
{
    CollectItems = 0,
    EliminateMonsters,
    DialogMission,
    EscortMission,
    SearchMission
}

public enum PlayerBehaviourType
{
    MoveToEnemy,
    MoveToPoint,
    MoveToPlayer,
    StopDoNothing,
    StopDoDefend,
    None
}

public enum PickPropUseConfig
{
    UseDropGroup,
    ShowbyConfigs,
    RemoveProps,
    GiveAllProps
}
public enum EffectSpwanType
{
    RandomPos,
    DirLine,
    Circle,
    CenterCircleCast,
    OrignalPos,
    EveryPlayer,
    EvetyPlayerTrackPos,
    CenterCircleCastGroup,
    Spread
}
public enum RepeatEffectType
{
    OneToOther, OneToOne
}
public enum DirectionType
{
    Up, Right, Down, Left
}
/// <summary>
/// Carries raw bytes as a single array argument, and the attribute lists this delegate type for
/// xLua's Lua-to-C# exposure.
/// </summary>
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public delegate void Response(byte[] res);
/// <summary>
/// CSharpCallLua lets xLua turn a Lua function into this delegate, so C# can invoke script logic
/// with the target's CharacterData and the PropConfig being applied.
/// </summary>
[XLua.CSharpCallLua]
public delegate void ExcuteProp(CharacterData target, PropConfig prop);

/// <summary>
/// Same shape as ExcuteProp, but the target is a live CharacterBattleCtrl rather than stored
/// character data.
/// </summary>
[XLua.CSharpCallLua]
public delegate void ExcutePropInBattle(CharacterBattleCtrl target, PropConfig prop);
public enum FinishEventType
{
    Loop,
    Once
}
public enum MapCreateType
{
    Constant,
    Random
}

public enum MapFunType
{
    Map,
    Transport,
    challenge,
    City,
}


public enum BattleType
{
    射线,
    穿透射线,
    球体射线
}
public struct NameConfig
{
    public int sex;
    public string egName;
    public string cnName;
}

public enum ExcuteProcesingType
{
    Sequence, Random
}


[Serializable]
public struct BattleRayInfo
{
    public BattleType 战斗判定类型;
    public Vector3 相对位置;
    public Vector3 相对欧拉角;
    public float 射线长度;
    public int 检测层级;
    public float 射线角度;
    public string SkillGroup;
    public int buffindex;
}
[Serializable]
public struct ShakeScreenConfig
{
    public float shakePower;
    public float shakeTime;
}

/// <summary>
/// Receives UniRx's TimeInterval pair, which holds the emitted long value together with the time
/// elapsed since the previous emission.
/// </summary>
[XLua.CSharpCallLua]
public delegate void TimeIntervalAction(UniRx.TimeInterval<long> time);
/// <summary>
/// Lua-backed predicate that sees only the character's battle controller. CondtionFunc below also
/// receives the skill timer.
/// </summary>
[XLua.CSharpCallLua]
public delegate bool BoolSkillCondtion(CharacterBattleCtrl cbc);
[XLua.CSharpCallLua]
public delegate bool CondtionFunc(CharacterBattleCtrl cbc, BattleSkillTimer timer);

/// <summary>
/// Returns a float computed from loosely typed arguments, with the argument count and types left to
/// each Lua implementation.
/// </summary>
[XLua.CSharpCallLua]
public delegate float GetValueByFuc(params object[] parms);


public enum GameCampType
{
    Player, Enemy, NPC
}

public enum ForgeType
{
    Medicical,
    Equipment,
    Material,
    EnchantSkill,
    Cooking,
    FishSalvage,
    EquipDecomposition,
    MedicalMaterial
}

/// <summary>
/// Bag and Charpter share a line but still take consecutive values: Loading 0, Slash 1, CitySelect
/// 2, Bag 3, Charpter 4.
/// </summary>
public enum SystemType
{
    Loading,
    Slash,
    CitySelect,
    Bag, Charpter,
    Team,
    OnFight,
    MainMap,
    ContentEvent,
    ContentTip,
    PropStore,
    Talk,
    PickedSystem,
    BattleHUDSystem,
    HatredSystem,
    SkillSystem,
    CharacterCreator,
    MoonHallowSystem,
    SunHallowSystem,
    StarHallowSystem,
    SoulSystem,
    ShowDropSystem,
    BagInteratorSystem,
    PickedCardSystem,
    QuestSystem,
    SkillStore,
    GodSkillSystem,
    GodInteratorSystem,
    CombineSystem,
    CombineBagSystem,
    AwardsSystem,
    NumberAlert,
    HPGrid,
    GuideSystem,
    PropSystem,
    AmountSelection,
    UsePropAmountSystem,
    RuneTips,
    TaskSystem,
    BagEquipChangeSystem,
    BagEquipHallowSystem,
    SellSelection,
    AwardAddtive,
    SaveMgrSystem,
    CreateSaveSystem,
    RandomStoreSystem,
    PickWaySystem,
    PickPropCardSystem,
    ShowMonsterInfoSystem,
    PickPropSystem,
    ChapterContentSystem,
    WithDrawSystem,
    HallowSystem,
    BuffEffectSystem,
    CharacterSelector,
    PropUseMenu,
    ForgeSystem,
    MedicalSystem,
    MagicalRingSystem,
    EnchantSystem,
    SystemWheelPicker,
    BramstSystem,
    AddToFaviour,
    OpenSystem,
    DialogSystem,
    RecoverySystem,
    CookingSystem,
    ShowCurrentPosView,
    BookSystem,
    DifficultySelection,
    CreateFinishSave,
    HighestContentTip,
    GuideBookSystem,
    GetHePropSystem,
}
public enum ShowFightType
{
    TeamFightType, SingleFightType
}
/// <summary>
/// en is first and therefore 0, so default(Language) and any zero-initialized field read as en.
/// </summary>
public enum Language
{
    en,//英语
    cn,//简体中文
    tc,//繁體中文
    ko,//韩语
    jp,//日语
    rs,//俄语
    fa,//法语
    de, //德语
    xi, //西班牙语
    pu, // 葡萄牙语

}
/// <summary>
/// Every command's number is its position, starting from StartSceneLoaded = 0. Appending new
/// commands at the end keeps the existing numbers stable. The Chinese-named members are ordinary
/// identifiers and are numbered the same way.
/// </summary>
public enum Commands
{

    StartSceneLoaded,
    EndSceneLoaded,
    StartInit,
    InitCompleted,
    NextMap,
    PreviousMap,
    SwampEffect,
    HotKeyDown,
    CardPress,
    TipObjEnter,
    TipObjExit,
    DragObj,
    ReleaseObj,
    ChangePropInfo,
    DestroyItem,
    MoveToMap,
    HideMapSelect,
    ShowMapSelect,
    CityCardShow,
    移动至起始位置,
    开启新的地图,
    MoveToOrignalPos,
    地图刷新,
    TeamItemSelected,
    CharacterOnFight,
    CharacterOnFightReplace,
    EquipWeapon,
    CardBoardInitFinished,
    ShowMessageOnBoard,
    MoneyChanged,
    OnStartBattle,
    TargetChanged,
    GodEyeOpen,
    OnHartedChange,
    CurrentCtrlPlayerChanged,
    ShowBattleLine,
    OnBuyItem,
    OnCaculationAttributes,
    CharacterDead,
    ItemClick,
    KillEnemy,
    GetUpItem,
    RunedEquip,
    AI行动,
    PickCard,
    NPCPickCard,
    EventChanged,
    LevelUpGodSkill,
    GodWeaponChanged,
    ActiveGodSkill,
    ActiveGodSkillInEditor,
    AddToCombieSlot,
    OnSettingChange,
    OnUseProp,
    OnTeamSystemClose,
    OnTeamSettingRefresh,
    LevelDownGodSkill,
    OnTeamOpening,
    OnGodSystemOpened,
    OnEndBattle,
    QuestChanged,
    HallowChanged,
    RefreshTraceQuest,
    OnBattlePointChange,
    OnHallowClose,
    CharacterSingleFight,
    UpdateSelling,
    OnCharacterModelClick,
    OnUsePropInBattle,
    OnWayCardClick,
    OnWayCardClickFinished,
    OnPropCardPicked,
    OnPropCardClicked,
    PickProp,
    StimaNoEnough,
    OnHideHud,
    OnShowHud,
    ChangeHallowInfo,
    StarNoEnough,
    HallowRelease,
    ACtiveMCSOtherPlugins,
    BuffShow,
    RefreshStatuSystems,
    OpenGodTimeGuide,
    OnTrapFinished,
    ShowForgeType,
    OnForgePropClick,
    OnCombineItemClicked,
    ShowCombineType,
    OnSubSystemOpen,
    ShowMedicalType,
    OnMagicalSkillClick,
    WantExtractSkills,
    OnExitPause,
    OnEnterPause,
    SelectEnchantPropType,
    SelectWantEnchantedProp,
    SelectedEnchanted,
    ResetMagicalSkillUpgrate,
    AimTogether,
    FreeAim,
    LevelUpGodProp,
    LevelDownGodProp,
    OnUngradePropClick,
    WantExtractProps,
    ResetBramstProps,
    ShowBramstType,
    OnPlayerSpwaned,
    RestartCurrentBattle,
    OnRoundBattleStart,
    OnSimBattleFirstInit,
    OpenGodSkillGuide,
    ShowWithDrawGroup,
    FoodSpwan,
    SingleFightCharacterChanged,
    ContentSystemClose,
    CanvasTopUIChanged,
    OnLanaguageChanged,
    OnTransportCardPress,
    PropChangeQuestTrigger,
    OnGodWheelRefresh,
    DoNavMove,
    StopCommand,
    CancelSelection,
    ChooseProp,
    ResetAllSearchButton,
    WIN,
    Fail,
    BuyLimitProp,
    ShowCookingType,
    UIOpened,
    NormalSearchingPlayerCreate,
    QuestUp,
    解锁技能,
    RefreshCardBtnState,
    OnPlayerSelected,
    OnStartButtonClick,
    OnStartCreateButtonClick,
    OnDropCreate,
    DoNavAttack,
    OnSkillCoinChange,
    OnMoneyChanged,
    OnSoulChanged,
    OnTreasureExcavateCollection,
    OnDangerArea,
    集火,
    自由攻击,
    暂停攻击,
    远离我,
    靠近我,
    药剂,
    宝具,
    乌兰迪亚,

    ReVoice,
    PhotonSound,
    SoundPlay,
    SelectExceptT,
    SelectAllPlayers,

    PhotoColorMgrFinish,
    ShowCharacterBookinfo,
    ShowEnemyBookInfo,

    OnMeloMessage,
    OnExitMeloMessage,

    SelectedArrow,
    OnForgeMatClick,


    CardEventInfoShow,
    CardEventHideShow,
    OnMadicalMatClick,

    CardEventInfoShowPlayCard,
    CardEventInfoShowFished,
    OnForgeMatHover,
    OnMeicalMatHover,
    OnForgeMatHoverLeave,
    OnMeicalMatHoverLeave,
    OnForgeCharacterTypeChange,
    ActiveSystemWheel,
    ShowSkillGroupType,
    StartCtrlPlayerAutoBattle,
    InheritItem,
    OnRuneGroupChange,
    OnRestartBtn,
    OnStartBttleBtn,
    OnRestartAlert,
    OnRuneGroupWithDrawChange,
    OnRuneGroupWithDrawShowAll,
    OnOpenGodEye,
    OnCloseGodEye,
    ShowDropInfo,
}

public enum WithDrawShowType
{
    WithDrawProps, WithDrawSkills, EquipDecomSystem
}
/// <summary>
/// Parameterless Lua-backed check; xLua converts the Lua function so C# can call it and read a
/// bool.
/// </summary>
[XLua.CSharpCallLua]
public delegate bool EventCondigs();


public enum RangeCompare
{
    Less,
    Equal,
    Greater,
    LessAndEqual,
    GreaterAndEqual
}
public enum MEventType
{
    ShowEvent, ConditionEvent, CardEvent
}
public delegate void DoSomething(params object[] parms);
public enum MessageContentType
{
    Content, Selection
}
public enum PartMark
{
    Required, Optional
}
/// <summary>
/// None sits at position 5, not 0, so default(FindMode) is NearEnemy, not None.
/// </summary>
public enum FindMode
{
    NearEnemy,
    LowHpEnemy,
    HighDmgEnemy,
    Hatred,
    LowHPFriend,
    None,
    NoContainThisSkillFriends,
    HasDeBuffFriends,
    LowHpRateFriend,
    DeadFriend
}
public enum CardDirection
{

    Up, Down, Left, Right
}

/// <summary>
/// Values run 1 to 8, so 0 is not a defined element, and Enum.IsDefined(typeof(Elements), 0) is
/// false.
/// </summary>
public enum Elements
{
    Wind = 1,
    Fire = 2,
    Lighting = 3,
    Water = 4,
    Ground = 5,
    Time = 6,
    Dark = 7,
    Holy = 8
}
/// <summary>
/// None is 0, so an unassigned PlayerNumber reads as None. One is 1 and Two is 2, matching their
/// names.
/// </summary>
public enum PlayerNumber
{
    None,
    One,
    Two,
}
public enum InteratorShowType
{
    All, EquipByWeapon, EquipBySkill, EquipByRune, EquipByHallow,
    EquipByGod, AllExceptNoCombined, UseProp,
    AllNoGroupShowed,
    EquipByPoition,
    OnlyShowTaskProp,
    AllShow,
    EquipByCard
}
/// <summary>
/// These four delegates share one name and differ only in generic arity, which C# allows. Callback,
/// Callback&lt;int&gt; and Callback&lt;int, string&gt; are distinct types.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public enum OpenType
{
    Long, TwoButton
}


public enum MessageEnum
{
    弹反反射效果,
    鼠标点击,
    黑暗袭来,
    中毒,
    石化,
    沉默,
    即死,
    改变语音,
    下一次启动游戏将会变为中文,
    确定,
    女神之刻激活,
    宝具技能,
    开始,
    第一次开始,
    继续游玩,
    镇定,
    辉光卷轴,
    女神之力,
    弹反,
    梅特拉蒂,
    获得钻石星辰手套,
    躲避引导,
    旅行商人,
    通用,
    书店,
    钓鱼,
    战斗掉落,
    伦兰特魔盒,
    附魔商店,
    返回主界面
}

public enum HallowSlotType
{
    Sun, Moon, Star
}


public enum TrackShowType
{
    直线非跟踪, 瞬间, 直线追踪, 曲线追踪, 瞬间追踪, 头顶掉落, 所有友军, 瞬间地面, 曲线追踪当前位置
}
public enum OnFinishDo
{
    ContinueFollowAttack, StopFollowAttack, CancelTargetAndStopFollowAttack
}
public enum RoleBehaviourType
{
    InitBehaviours, CreateBehaviour, SpeicalBehaviour
}
public enum BoardVDirection
{
    Left, Middle, Right
}
public enum BoardHDirection
{
    Up, Middle, Down
}

public delegate void OnJoyStickerMove(UnityEngine.Vector3 dir);

[XLua.CSharpCallLua]
public delegate void TirggerCommand(CharacterBattleCtrl target);
public delegate void OnResourceDoneEventHandler();

public delegate void OnPercentEventHandler(float percent, string message);


public enum BuffType
{
    OneTime, Timer, TriggerFromBuff, Constant
}
public enum BuffEffectType
{
    EnemyTeam, MyTeam, All, Self, Friend
}
public enum BuffShowType
{
    Player, Enemy, Runes
}

public enum SkillType
{
    EquipSkill,
    BattleSkill,
    MapSkill,
    PropSkill,
    RuneCombineSkill,
    GodSkill,
    BuffTriggerSkill,
    ElementSkill,
    TrapSkill,
    EnchantSkill
}
public enum BehaviourActionType
{

    Attributes,
    GolablSystem,
    BattleAddEffect,
    NormalBattleAction,
    HaloBattleAction,
    Awards,
    BattleFinishAward,
    DoSkillAdditional,
    ChangeAttribute
}
public enum InstructionType
{
    EffectFromAtt, EffectFromAttPrecent, EffectToAtt,
    EffectToAttPrecent, ATKCommon, ElementCommon,
    ElementATKCom, MAGCommon, CureCommon,
    ATKWithAtt, MAGElementWithAtt, AddForce,
    God, CureWithAttribute, EffectHatred,
    AddForceByDistance, RemoveDeBuff, AddControllingBuff,
    MAGCommonWithOutADV, ATKCommonWithOutADV, DirDead,
    DirCostHpPercent, DirCostHp, DirHealHpPercent,
    AddShield, AddShieldWithMAG, AddAp, TrapCost, Relive, BlackHole
}

/// <summary>
/// Serializable, so Unity can store these music-and-zone pairs in inspector-edited fields.
/// </summary>
[Serializable]
public struct ZoneMusic
{
    public AudioClip music;
    public MusicZoneType zone;
}
/// <summary>
/// IHitAnalysis declares a BeHit with the same params object[] signature. One public method on a
/// class therefore satisfies both interfaces unless they are implemented explicitly.
/// </summary>
public interface IBeHit
{
    void BeHit(params object[] datas);
}
public interface IHitSelf
{
    void HitSelf(object from);
}

public interface ILinkLocalization
{
    void LinkLocalization();
}

public interface IFreezen
{
    /// <summary>
    /// The two floats match the freezenTime and freezenPower pair carried by the hit-effect struct
    /// below.
    /// </summary>
    void Freezen(float freezenTime, float freenzenSpeed);
}

public interface ITimeScale
{
    void TimeScaling(float scalerTime, float scalerSpeed);
}

[Serializable]
public struct 文本信息
{
    public string content;
    public bool dontUseTTS;
}


/// <summary>
/// Settings come in three groups, each with a bool and two floats: freeze, time scaling and screen
/// shake. The shake pair has the same shakePower and shakeTime fields as ShakeScreenConfig.
/// </summary>
[Serializable]
public struct 打击效果增强属性
{
    public bool UseFreezen;
    public float freezenTime;
    public float freezenPower;
    public bool UseTimeSalcer;
    public float scalerTime;
    public float scalerSpeed;
    public bool UseScreenShake;
    public float shakePower;
    public float shakeTime;
}
public interface IHitAnalysis
{
    void BeHit(params object[] args);
}


public interface IInit
{
    void Init();
}
/// <summary>
/// Returns one bool per item, so a caller can apply it as a per-element filter.
/// </summary>
public interface IFillter<T>
{
    bool FillterAgrithms(T data);
}
public interface ISmartTip
{

    void SetSmartTipView(EquipData dataValue, Transform transform);

    void ShowMarks();

    void HideMarks();
}
public interface IManager
{
    void Initialize();
}

public interface IHallow
{
    void HallowEffect();
}
/// <summary>
/// Flags marks the values as combinable bits. Every member except None is a distinct power of two,
/// so rules combine with |; for example Same | Plus is 2 | 4 = 6, and (rules &amp; GameRule.Plus)
/// != 0 tests for one rule.
/// </summary>
[Flags]
public enum GameRule
{
    /// <summary>
    /// None gets 0 implicitly. rules.HasFlag(GameRule.None) is always true, so test for no rules
    /// with rules == GameRule.None.
    /// </summary>
    None,
    AllOpen = 1,
    /// <summary>
    /// ThreeOpen is declared second but holds 256. Declaration order says nothing about bit
    /// position here.
    /// </summary>
    ThreeOpen = 256,
    Same = 2,
    Plus = 4,
    Borderless = 8,
    SameWalls = 16,
    Reversed = 32,
    FallenAce = 2048,
    SuddenDeath = 128,
    Random = 64,
    Chaos = 512,
    Order = 1024,
}

/// <summary>
/// The implicit values run from Fool = 0 through Blade = 25. The explicitly numbered members that
/// follow do not depend on their position.
/// </summary>
public enum CardEventType
{
    Fool,
    Magician,
    HighPriestess,
    Empress,
    Emperor,
    Pope,
    Lovers,
    Chariot,
    Strength,
    Hermit,
    WheelofFortune,
    Justice,
    HangedMan,
    Death,
    Temperance,
    Devil,
    Tower,
    Star,
    Moon,
    Sun,
    Judgement,
    World,
    Leangle,
    Garren,
    Chalice,
    Blade,
    /// <summary>
    /// Rare, MaterialStore and WeaponStore are pinned to 27, 28 and 29 regardless of how many
    /// members come before them.
    /// </summary>
    Rare = 27,
    MaterialStore = 28,
    WeaponStore = 29,
    /// <summary>
    /// Boss is 101 and EndPoint is 102 even though EndPoint is declared first, so sorting by value
    /// puts StartPoint, Boss, EndPoint.
    /// </summary>
    StartPoint = 100,
    EndPoint = 102,
    Boss = 101,
}

public enum EffectBoundType
{
    EscapeArea, DangerArea, Nothing, Call, Hide, Other
}

public enum EventProcessingType
{
    NoProcess,
    Processing,
    Processed,
    FailProcessed
}

/// <summary>
/// Each member's ToString() returns its exact name, such as "_MainTex". That is the
/// underscore-prefixed form Unity material property names take.
/// </summary>
public enum RFX4_TextureShaderProperties
{
    _MainTex,
    _DistortTex,
    _Mask,
    _Cutout,
    _CutoutTex,
    _Bump,
    _BumpTex,
    _EmissionTex
}

public enum Reflection
{
    NoReflection, CanReflection
}

public enum SkillTriggerType
{
    NormalTrigger,
    DirectionTrigger,
    DirectionTriggerWhenNoControlling,
    MouseTrigger
}

namespace AnimationOrTween
{
    /// <summary>
    /// The sign carries the direction: Reverse is -1, Forward is 1, and Toggle is the zero value
    /// between them.
    /// </summary>
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// The values line up with Direction's: DisableAfterReverse is -1 like Reverse,
    /// DisableAfterForward is 1 like Forward, and DoNotDisable takes 0.
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// Implicit values run 0 to 2, so DoNothing is the default.
    /// </summary>
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }
}
