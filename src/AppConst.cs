/*
 * Holds the fixed strings and switches that other code uses for resource folders, asset-bundle
 * naming, build flags, data-file locations and dictionary keys. The two path properties return
 * folders under Unity's persistent data path and create them on first read, so callers can write
 * into them without checking first. The data-file paths are built once, when the type is first
 * used, from the streaming assets folder plus a fixed file name. The key strings further down are
 * plain static fields rather than constants, so their values are read at run time and can be
 * reassigned.
 */
using UnityEngine;


/// <summary>
/// Static field initializers run in textual order when the type is first touched, so the
/// Application paths below are read only once; realSavePath and realSpeakPath are set before any
/// property getter can run, even though they are declared near the end.
/// </summary>
public static class AppConst
{
    /// <summary>
    /// With its trailing slash, this joins directly with a UI name, e.g. UIRootPath + UILoadingName
    /// gives "GUIs/MUILoading".
    /// </summary>
    public const string UIRootPath = "GUIs/";

    public const string UILoadingName = "MUILoading";

    public const string RootCanvasName = "Canvas";

    /// <summary>
    /// Holds the same text as RootCanvasName, but the two are separate constants, so changing one
    /// leaves the other as it is.
    /// </summary>
    public const string RootCanvasPrefabPath = "Canvas";

    public const string UIAlertPath = "Alerts/Alert";

    public const string SpritePath = "Sprites/";

    /// <summary>
    /// Written out in full rather than built from SpritePath, so changing SpritePath does not move
    /// this folder.
    /// </summary>
    public const string IconPath = "Sprites/Props/";

    /// <summary>
    /// Sits outside the Sprites folder, unlike SpritePath and IconPath.
    /// </summary>
    public const string FacePath = "Faces/";

	/// <summary>
	/// 资源打包的路径 AssetBundles
	/// </summary>
	public const string AssetBundlePackPath = "millidia/abassets/resources/";

	/// <summary>
	/// 打包出来的资源包后缀名
	/// </summary>
	public const string AssetBundleExtension = ".next";

	/// <summary>
	/// local manifest 依赖文件名
	/// </summary>
	public const string LocalManifestName = "manifest";
    /// <summary>
    /// 项目初始核心Lua 预设路径
    /// </summary>
    public const string CoreLuaPrefabPath = "Prefabs/CoreLua";
	/// <summary>
	/// 系统主依赖文件名
	/// </summary>
	public const string AssetBundleManifestName = "assetbundlemanifest"; 

	/// <summary>
	/// 是否使用 xlua  
	/// </summary>
	public const bool useXlua = false;

	/// <summary>
	/// 加载本地资源
	/// </summary>
	public const bool loadLocalAssets = true;

	/// <summary>
	/// 是否使用网络
	/// </summary>
	public const bool useNetworking = false;

	/// <summary>
	/// Every read checks the disk and creates the folder when it is missing, so the returned string
	/// always names an existing directory. It ends in a slash, so a file name can be appended
	/// directly.
	/// </summary>
	public static string savePath
    {
        get
        {
            if(!System.IO.Directory.Exists(realSavePath))
            {
                System.IO.Directory.CreateDirectory(realSavePath);
            }
            return realSavePath;
        }
    }
    /// <summary>
    /// Same check-and-create as savePath. CreateDirectory builds any missing parent too, so reading
    /// this first also creates the saves folder. There is no trailing slash here, unlike savePath,
    /// so appending a file name needs a separator: speakPath + "/a" versus savePath + "a".
    /// </summary>
    public static string speakPath
    {
        get
        {
            if (!System.IO.Directory.Exists(realSpeakPath))
            {
                System.IO.Directory.CreateDirectory(realSpeakPath);
            }
            return realSpeakPath;
        }
    }
    /// <summary>
    /// 本地 manifest完整路径
    /// </summary>
    public static string LocalAssetBundleManifest = PathMgr.PersistentDataPath + "/" + LocalManifestName;

    /// <summary>
    /// 服务器 Manifest文件路径
    /// </summary>
    public static string ServerManifestPath = PathMgr.StreamingAsset + "/serverIp.json";
	/// <summary>
	/// 技能存储位置
	/// </summary>
	public static string SkillSave = Application.streamingAssetsPath + "/SKILLS.es3";

	/// <summary>
	/// 道具存储位置
	/// </summary>
	public static string PropSave = Application.streamingAssetsPath + "/PROPS.es3";

	/// <summary>
	/// 圣器存储位置
	/// </summary>
	public static string HallowSave = Application.streamingAssetsPath + "/HALLOW.es3";

	/// <summary>
	/// 角色存储位置
	/// </summary>
	public static string CharacterSave = Application.streamingAssetsPath + "/CHARACTER.es3";

	/// <summary>
	/// 地图存储位置
	/// </summary>
	public static string MapSave = Application.streamingAssetsPath + "/MAP.es3";

	/// <summary>
	/// 任务存储位置
	/// </summary>
	public static string EventSave = Application.streamingAssetsPath + "/EVENTS.es3";


	/// <summary>
	/// 掉落存储位置
	/// </summary>
	public static string DropSave = Application.streamingAssetsPath + "/DROPS.es3";

	/// <summary>
	/// 技能组存储位置
	/// </summary>
	public static string SkillGroupSave = Application.streamingAssetsPath + "/SKILLGROUPS.es3";

	/// <summary>
	/// 消息存储位置
	/// </summary>
	public static string MessageSave = Application.streamingAssetsPath + "/MESSAGES.es3";

	/// <summary>
	/// 行为存储位置
	/// </summary>
	public static string BehaviourSave = Application.streamingAssetsPath + "/BEHAVIOURS.es3";

	/// <summary>
	/// 怪物组存储位置
	/// </summary>
	public static string MonsterGroupSave = Application.streamingAssetsPath + "/MONSTERS.es3";

    /// <summary>
    /// 职业存储位置
    /// </summary>
	public static string OccupationTypeSave = Application.streamingAssetsPath + "/OccupationType.es3";

    /// <summary>
    /// 角色掉落存储位置
    /// </summary>
    public static string CharacterDropSave = Application.streamingAssetsPath + "/CHARACTERDROP.es3";

	/// <summary>
	/// 任务链存储位置
	/// </summary>
	public static string QuestSave = Application.streamingAssetsPath + "/QUESTS.es3";

	/// <summary>
	/// 品质存储位置
	/// </summary>
	public static string QualitySave = Application.streamingAssetsPath + "/QUALITYS.es3";

    /// <summary>
    /// 卡片组存储位置
    /// </summary>
    public static string CardDicSave = Application.streamingAssetsPath + "/CARDGROUPS.es3";

    /// <summary>
    /// Built like the neighbouring data-file paths: the streaming assets folder plus a fixed file
    /// name.
    /// </summary>
    public static string FrameSave = Application.streamingAssetsPath + "/FRAME.es3";
    /// <summary>
    /// AI卡片组存储位置
    /// </summary>
    public static string CardGroupAISave = Application.streamingAssetsPath + "/CARDGROUPAI.es3";

    /// <summary>
    /// 铸造存储位置
    /// </summary>
    public static string ForgeSave = Application.streamingAssetsPath + "/FORGE.es3";

    /// <summary>
    /// 指令位置
    /// </summary>
    public static string InstructionSave = Application.streamingAssetsPath + "/INSTRUCTIONS.es3";

    /// <summary>
    /// 功能存储位置
    /// </summary>
    public static string SystemSave = Application.streamingAssetsPath + "/SYSTEMS.es3";

    /// <summary>
    /// 物价存储位置
    /// </summary>
    public static string PriceSave = Application.streamingAssetsPath + "/PRICE.es3";

    /// <summary>
    /// 道具掉落存储位置
    /// </summary>
    public static string CharacterPropDrop = Application.streamingAssetsPath + "/CHARACTERPROPDROP.es3";
    /// <summary>
    /// 属性存储位置
    /// </summary>
    public static string AttributeSave = Application.streamingAssetsPath + "/ATTRIBUTES.es3";
    /// <summary>
    /// 对白存储位置
    /// </summary>
    public static string MarkSave = Application.streamingAssetsPath + "/MARKS.es3";

    /// <summary>
    /// 关卡存储位置
    /// </summary>
    public static string GameLevelSave = Application.streamingAssetsPath + "/GameLevelSave.es3";
    /// <summary>
    /// 人物对话存储位置
    /// </summary>
    public static string SpeakSave = Application.streamingAssetsPath + "/SpeakSave.es3";
    /// <summary>
    /// 引导任务存储位置
    /// </summary>
    public static string GuideSave = Application.streamingAssetsPath + "/GuideSave.es3";
    /// <summary>
    /// Key strings start here. What callers use is the string value, not the field name, and the
    /// two don't always match: forgeDic holds "forgeDic", while cardDic holds "cardGroups".
    /// </summary>
    public static string OccupationTypeDic = "occupations";
    public static string skillDic = "skills";

    public static string propDic = "props";

    public static string hallowDic = "hallows";

    public static string characterDic = "characters";

    public static string mapDic = "maps";

    public static string eventDic = "events";

    public static string dropDic = "drops";

    public static string skillGroupsDic = "skillgroups";

    public static string messageDic = "messages";

	public static string behaviourDic = "behaviours";

	public static string monsterDic = "monsters";

	public static string characterDropDic = "characterDrops";

	public static string questDic = "quests";

	public static string qualityDic = "qualities";

    public static string cardDic = "cardGroups";

    public static string cardGroupAIDic = "cardGroupAI";

    public static string forgeDic = "forgeDic";

    public static string instructionDic = "instructionDic";

    public static string systemDic = "systemDic";

    public static string priceDic = "priceDic";

    public static string qualityPriceDic = "qualityPriceDic";
    /// <summary>
    /// The path ends with the identifier text of the enum member as returned by ToString, so
    /// renaming that member changes the path and would have to match a renamed resource folder.
    /// </summary>
    public static string darkeventPath = "FSMTemplate/Events/" + MessageEnum.黑暗袭来.ToString();

    public static string propTypeFactor = "propTypeFactor";
    public static string propTypePriceBase = "propTypePriceBase";
    public static string pricePower = "pricePower";
    public static string upgradeGodPrice = "upgradeGodPrice";
    public static string characterPropDrops = "characterPropDrops";
    public static string attributeBase = "attributeBase";
    public static string marks = "marks";
    public static string tranmarks = "tranmarks";
    public static string gameLevelDic = "gameLevelDic";
    public static string speakSaveDic = "speakSave";
    public static string colormarks = "colormarks";
    public static string eventInfo = "eventInfo";
    public static string newTranmarks = "newmarks";
    /// <summary>
    /// Order is fixed, from index 0 ("Root") to index 5 ("Hand_R"). The array object is public and
    /// shared, so writing into one element changes it for every reader.
    /// </summary>
    public static string[] BodyPos = new string[6] { "Root", "Hips", "Neck", "Head", "Hand_L", "Hand_R" };
    /// <summary>
    /// Private, and read only through savePath, which makes sure the folder exists before handing
    /// it out.
    /// </summary>
    static string realSavePath = Application.persistentDataPath + "/saves/";
    /// <summary>
    /// Nested inside realSavePath as its "Speak" subfolder, with no trailing slash.
    /// </summary>
    static string realSpeakPath = Application.persistentDataPath + "/saves/Speak";
    /// <summary>
    /// Declared after the private fields, but it is one of the public keys like those above.
    /// </summary>
    public static string guideSaveDic = "guideSave";
}
