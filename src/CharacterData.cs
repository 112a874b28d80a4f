/*
 * Holds one character's settings, combat state and equipment, and provides the operations that
 * change them. Equipment, skills and runes are recorded in two places. Each EquipData in
 * FacadeMgr.gameData.props carries an ownerId and a slot, while this object keeps id arrays
 * (weapons, skills, equipCardId) or the 3x3 rune grid. The change methods therefore update both
 * sides and then rebuild the derived lists. HP and AP changes clamp against maxima from
 * AttributeMgr and store the resulting fraction in battleInfo. Static members cache the template
 * dictionary loaded through ES3 and the name lists read from StreamingAssets.
 */
using BehaviorDesigner.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

public class CharacterData
{

    public int nameId;//名字

    public int desciptionId;//人物描述
    public int summontextId;//召唤时文字
    public int ShowLevel;
    
    public ReactiveProperty<double> CurrentHp;//生命值
    public ReactiveProperty<double> CurrentAp;//爱心值
    
    public int AwardExpMin;
    public int AwardExpMax;//经验值
    public int AwardMoneyMin;
    public int AwardMoneyMax;//金钱值
    public int AwardSoulMin;
    public int AwardSoulMax;//灵魂值
    
    public string LeftHandWeaponPath;//左手身体武器的路径
    public Vector3 LeftHandWeaponLocalPos;
    public bool LeftHandCustom;//左手武器是否自定义
    public string RightHandWeaponPath;//右手身体武器的路径
    public bool RightHandCustom;//右手武器是否自定义
    public Vector3 RightHandWeaponLocalPos;


    public int SpeicalJob;
    public GameTypes.CharacterCamp camp;//阵营
    public List<int> behaviours;//行为标签
    public bool RandJob;//随机职业
    public bool RandSkill;//随机技能
    public int minSkillNum;//最小数量
    public int maxSkillNum;//最大数量
    public float battleArea;//战斗范围
    public GameTypes.QualityType ownerSkillType;//自身技能品质
    public bool downCheck;//是否下沉
    public Dictionary<string, Color> matsColor;
    public List<string> meshs;//合并字符读取列表

    public bool useCreated;//是否使用自定义角色
    public bool useBehaivourTree;
    public string btpath;//行为树文件路径
    public string luaAIPath;//LuaAi文件路径
    public bool noCombineMesh;//禁用合并Mesh
    /// <summary>
    /// The sign of this id decides the lookup path in GetCharacter: a negative id is matched
    /// against live characters in mapCharacterInfos, and any other id indexes the static template
    /// dictionary.
    /// </summary>
    public long tempId;//－ 1为非随机创建角色，－2为随机创建角色
    public long Cid;//角色数据库ID
    public string fsmpath;//Fsm脚本路径
    public bool changeCC;//切换动作
    public string icon;//人物在工会的头像
    public Vector3 showPos;
    public string cnName;//人物名称
    public int sex;

    //战斗数据
    public BattleData battleInfo;

    ///////////////////
    public List<SpeicalSkillConditions> SpeicalSkillConditionses = new List<SpeicalSkillConditions>();//条件技能

    public string Desc;//描述

    /// <summary>
    /// Only checked for null in GetStrings; the name files are read only while these are null.
    /// </summary>
    public static TextAsset femalex;
    public static TextAsset malex;
    /// <summary>
    /// Key 0 holds female names and key 1 holds male names, so a sex value is used directly as the
    /// key.
    /// </summary>
    public static Dictionary<int, List<string>> names;

    public string Name
    {
        get
        {
            if (useCreated)
            {
                return cnName;
            }
            else
            {
                // A character that is not custom-made takes its name from its template's nameId,
                // so the template must be resolvable through GetCharacter.
                return Localization.Get(GetCharacter(tempId).nameId);
            }
           
        }

    }

    public string des
    {
        get
        {
            if (useCreated)
            {
                return Localization.Get(90599);
            }
            else
            {
                return Localization.Get(GetCharacter(tempId).desciptionId);
            }

        }

    }

    public string summontext
    {
        get
        {
            // Unlike Name and des, this has no branch for useCreated and always goes through the
            // template lookup.
            return Localization.Get(GetCharacter(tempId).summontextId);
        }

    }

    public string characterModelPath;//模型文件路径

    public string bossBattleSkills;//战斗技能

    //叙事小黄框。

    public List<string> StartDiaglogue;//战斗前
    public List<string> AtkDiaglogue;//攻击时
    public List<string> DyingDialogue;//进入濒死/击破
    public List<string> DeadDiaglogue;//生命降为0
    public string CardDiaglogue;//卡片解锁

    public string soulWeapon;//囚笼图标
    public int BirthYear;//出生
    public int DeathYear;//死亡

    public int B;//胸围
    public int W;//腰围
    public int H;//身高

    public string deathDes;//死亡描述
    public long[] weapons;//装备内存

    public long[] skills;//技能内存
    public bool noNav;//禁用寻路节点
    public List<AddPropInfo> addProp;//掉落道具
    public bool onfighting;//战斗中
    public bool CreateCard;//是否创建带宏概念
    public bool notshowInBook;//是否在图鉴上显示
    public Vector3 showOffset;//显示偏移量
    public string melodes;//囚笼介绍
    public int melodesId;//囚笼介绍
    public bool notUseLevelDamange;//等级伤害
    public long equipCardId;//装备卡
    public float localScaler = 1;//模型大小
    /// <summary>
    /// Filled lazily from the ES3 save by GetCharacter or CheckLoadCharacterInfo the first time
    /// either finds the dictionary empty.
    /// </summary>
    public static Dictionary<long, CharacterData> characters = new Dictionary<long, CharacterData>();//全局角色数据

    //设置缩放系数
    public float AwardExpFactor = 1;//经验系数


    public int GiveEquipExp = 1;//是否在击破目标后给卡片经验
    public int GiveSkillEquip = 1;//是否在击破目标后给技能卡片经验

    public CharacterData()
    {
        //初始化各种参数
        battleInfo = new BattleData();
        matsColor = new Dictionary<string, Color>();
        meshs = new List<string>();
        behaviours = new List<int>();
        // Seven entries, one per weapon slot code 1201 to 1207 (index = slot - 1201).
        weapons = new long[7];
        skills = new long[5];
    }

    //buff操作
    public void AddBehaviour(int id)
    {
        // Duplicates are allowed. RemoveBehaviour then removes only the first matching entry, so
        // an id added twice needs two removals.
        behaviours.Add(id);
    }

    public void RemoveBehaviour(int id)
    {
        behaviours.Remove(id);
    }

    public bool ehaviour(int id)
    {

        // True when id occurs at least once in behaviours.
        return behaviours.Where(x => x == id).Count() != 0;
    }

    public int GetBehaviourNum()
    {

        return behaviours.Count;
    }

    public void ClearAllBehaviours()
    {
        behaviours.Clear();
    }

    public static Sprite LoadFaceIcon(string icon, int sex)
    {
        // The sex value becomes a folder name, for example sex 1 and icon "a" load Faces/1/a.
        return ResourceMgr.Load<Sprite>($"Faces/{sex}/{icon}");

    }

    #region 符文
    /// <summary>
    /// A slot number maps to a cell as row = slot / 3 and column = slot % 3, so slot 5 is cell
    /// [1,2].
    /// </summary>
    public RuneMagicData[,] martix = new RuneMagicData[3, 3];//符文九宫格


    /// <summary>
    /// Combines the three cells of each row and column and appends a tag after a pipe, giving six
    /// strings in the order R0, R1, R2, C0, C1, C2. The text before the pipe is the key passed to
    /// ConfigInfo.GetRunes.
    /// </summary>
    public List<string> GetRunes()
    {
        var l1 = martix[0, 0] + martix[0, 1] + martix[0, 2] + "|R0";
        var l2 = martix[1, 0] + martix[1, 1] + martix[1, 2] + "|R1";
        var l3 = martix[2, 0] + martix[2, 1] + martix[2, 2] + "|R2";
        var l4 = martix[0, 0] + martix[1, 0] + martix[2, 0] + "|C0";
        var l5 = martix[0, 1] + martix[1, 1] + martix[2, 1] + "|C1";
        var l6 = martix[0, 2] + martix[1, 2] + martix[2, 2] + "|C2";
        return new List<string>() { l1, l2, l3, l4, l5, l6 };
    }
    /// <summary>
    /// 获取激活的符文
    /// </summary>
    /// <returns></returns>
    public List<SkillConfig> GetSpecialSkills(out List<string> indexs)
    {
        List<SkillConfig> li = new List<SkillConfig>();
        indexs = new List<string>();
        foreach (var item in GetRunes())
        {
            // junp[0] is the combined cell text and junp[1] is the row or column tag.
            var junp = item.Split(new char[] { '|' });
            var r = ConfigInfo.GetRunes(junp[0]);
            if (r != null)
            {
                bool has = false;
                foreach (var f in li)
                {
                    // Deduplicates by config Id. If two lines resolve to the same rune, only the
                    // first one in R0..C2 order is kept, and only its tag is reported.
                    if (f.Id.Equals(r.Id))
                    {
                        has = true;
                    }
                }
                if (!has)
                {
                    li.Add(r);
                    // A tag is recorded only when its line contributed a new skill.
                    if (!indexs.Contains(junp[1]))
                    {
                        indexs.Add(junp[1]);
                    }
                }
            }
        }
        return li;
    }

    /// <summary>
    /// 获取激活的符文
    /// </summary>
    /// <returns></returns>
    public List<SkillConfig> GetSpecialSkills()
    {
        List<SkillConfig> li = new List<SkillConfig>();
        foreach (var item in GetRunes())
        {
            // Same lookup and deduplication as the overload above, without reporting which lines
            // matched.
            var r = ConfigInfo.GetRunes(item.Split(new char[] { '|' })[0]);
            if (r != null)
            {
                bool has = false;
                foreach (var f in li)
                {
                    if (f.Id.Equals(r.Id))
                    {
                        has = true;
                    }
                }
                if (!has)
                {
                    li.Add(r);

                }
            }
        }
        return li;
    }


    #endregion
    #region Equip
    /// <summary>
    /// 读取随机角色名字
    /// </summary>
    public static void GetStrings()
    {
        if (names == null)
        {
            // Both sex keys are created up front, so names[0] and names[1] exist before any file
            // is read.
            names = new Dictionary<int, List<string>>();

            names.Add(0, new List<string>());
            names.Add(1, new List<string>());
        }
        if (femalex == null)
        {
            // Each line of the file becomes one name. The file name adds the current language
            // code, for example female_ followed by that code and .txt.
            foreach (var item in System.IO.File.ReadAllLines(Application.streamingAssetsPath + "/Names/" + "female_" + MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage + ".txt"))
            {
                names[0].Add(item);
            }
        }
        if (malex == null)
        {
            foreach (var item in System.IO.File.ReadAllLines(Application.streamingAssetsPath + "/Names/" + "male_" + MonoSingleton<LocalizationJsons>.Instance.CurrentLanguage + ".txt"))
            {
                names[1].Add(item);
            }
        }
    }

    /// <summary>
    /// 随机角色名字
    /// </summary>
    /// <param name="sex"></param>
    /// <returns></returns>
    public static string GenerateSurname(int sex)
    {
        GetStrings();
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to Count
        // - 1. An empty list makes the indexing below fail.
        int index = UnityEngine.Random.Range(0, names[sex].Count);
        return names[sex][index];
    }

    public Dictionary<GameTypes.PropFuc, EquipData> GetEquipWeapons()
    {
        Dictionary<GameTypes.PropFuc, EquipData> l = new Dictionary<GameTypes.PropFuc, EquipData>();
        // All seven slot kinds are pre-seeded with null, so callers can index any of them without
        // a key check.
        l.Add(GameTypes.PropFuc.武器, null);
        l.Add(GameTypes.PropFuc.护甲, null);
        l.Add(GameTypes.PropFuc.头盔, null);
        l.Add(GameTypes.PropFuc.手套, null);
        l.Add(GameTypes.PropFuc.鞋子, null);
        l.Add(GameTypes.PropFuc.配饰, null);
        l.Add(GameTypes.PropFuc.戒指, null);
        foreach (var item in FacadeMgr.gameData.props)
        {
            if (item.Value.ownerId == Cid)
            {
                var prop = item.Value.GetProp();
                if ((int)prop.propfuc >= 1200)
                {
                    // Assigning through the indexer overwrites an earlier match of the same kind
                    // and adds any other kind at or above 1200 as a new key.
                    l[prop.propfuc] = item.Value;
                }
            }
        }
        return l;

    }

    public List<EquipData> GetEquips()
    {
        List<EquipData> li = new List<EquipData>();
        // Collects the equipment whose ids sit in the weapon slots, skipping empty (0) slots, then
        // appends the equipped card when one is set.
        for (int i = 0; i < weapons.Length; i++)
        {

            if (weapons[i] != 0)
            {
                li.Add(FacadeMgr.gameData.GetEquip(weapons[i]));
            }
        }
        if (equipCardId != 0)
        {
            var lequip = GetEquipCard();
            li.Add(lequip);
        }

        return li;
    }

    public List<EquipData> GetEquipRunes()
    {
        List<EquipData> li = new List<EquipData>();
        if (FacadeMgr.gameData != null)
        {
            foreach (var item in FacadeMgr.gameData.props)
            {
                if (item.Value.ownerId == Cid)
                {
                    var prop = item.Value.GetProp();
                    // Unlike GetEquipWeapons, this scan is skipped entirely when gameData is null,
                    // returning an empty list.
                    if (prop.propfuc == GameTypes.PropFuc.符文)
                    {
                        li.Add(item.Value);
                    }
                }
            }
        }
        return li;
    }

    public List<EquipData> GetSkills()
    {
        List<EquipData> li = new List<EquipData>();
        foreach (var item in FacadeMgr.gameData.props)
        {
            if (item.Value.ownerId == Cid)
            {
                var prop = item.Value.GetProp();
                if (prop.propfuc == GameTypes.PropFuc.技能)
                {
                    li.Add(item.Value);
                }
            }
        }
        return li;
    }

    public List<EquipData> GetEquips(GameTypes.PropFuc fuc)
    {
        List<EquipData> li = new List<EquipData>();
        for (int i = 0; i < weapons.Length; i++)
        {

            if (weapons[i] != 0)
            {
                var l = FacadeMgr.gameData.GetEquip(weapons[i]);
                // Keeps only slotted equipment whose kind code is at least 1200 and equals the
                // requested kind.
                if (l != null && (int)l.GetProp().propfuc >= 1200 && l.GetProp().propfuc == fuc)
                {
                    li.Add(l);
                }

            }
        }

        return li;
    }


    //属性
    public Attribtues AddAtt
    {
        get
        {
            // Sums the seven bonus sources through the Attribtues + operator. Base stats in
            // battleInfo.att are not part of this total.
            return battleInfo.weaponsAtt + battleInfo.behavioursAtt + battleInfo.artifact + battleInfo.runeAtt + battleInfo.skillAtt + battleInfo.temporary + battleInfo.levelAdd;
        }
    }

    //血量
    public void ChangeHp(double addValue)
    {

        // Any change that would bring HP to zero or below sets both HP and Hprate to 0.
        if (CurrentHp.Value + addValue <= 0)
        {
            CurrentHp.Value = 0;
            battleInfo.Hprate = 0;
        }
        else
        {


            // At full rate, the current HP is treated as the cap. Example: HP 100 with rate 1 and
            // addValue -20 gives HP 80 and rate 0.8, while a positive addValue leaves HP at 100.
            if (battleInfo.Hprate >= 0.99999f)
            {
                var max = CurrentHp.Value;
                CurrentHp.Value += addValue;
                if (CurrentHp.Value > max)
                {
                    CurrentHp.Value = max;
                }
                battleInfo.Hprate = (float)(CurrentHp.Value / max);
            }
            else
            {
                // Below full rate, the cap comes from the computed maximum. Example: max 200, HP
                // 150, add 80 gives HP clamped to 200 and rate 1.
                var max = (GetMaxHp());
                CurrentHp.Value += addValue;
                if (CurrentHp.Value > max)
                {
                    CurrentHp.Value = max;
                }
                battleInfo.Hprate = (float)(CurrentHp.Value / max);
            }

        }
    }




    //气力
    public void ChangeAp(double addValue)
    {
        if (CurrentAp.Value + addValue <= 0)
        {
            CurrentAp.Value = 0;
            battleInfo.Aprate = 0;

        }
        else
        {
            // Mirrors ChangeHp for AP.
            if (battleInfo.Aprate >= 0.99999f)
            {
                var max = CurrentAp.Value;
                CurrentAp.Value += addValue;
                if (CurrentAp.Value > max)
                {
                    CurrentAp.Value = max;
                }
                battleInfo.Aprate = (float)(CurrentAp.Value / max);
            }
            else
            {
                // The maximum here comes from GetAttributes().MAXAP, whereas GetMaxAp reads
                // GetAttributesByMax().MAXAP.
                var max = (new AttributeMgr(this).GetAttributes().MAXAP);
                CurrentAp.Value += addValue;
                if (CurrentAp.Value > max)
                {
                    CurrentAp.Value = max;
                }
                battleInfo.Aprate = (float)(CurrentAp.Value / max);
            }
        }
    }

    public double GetMaxHp()
    {
        return new AttributeMgr(this).GetAttributesByMax().MAXHP;
    }

    public double GetMaxAp()
    {
        return new AttributeMgr(this).GetAttributesByMax().MAXAP;

    }

    //经验
    public void ChangeExp(int givenExp)
    {
        // Rounds up after scaling: 10 exp with factor 1.25 gives 12.5, which adds 13.
        int GivenExp = Mathf.CeilToInt(givenExp * AwardExpFactor);
        battleInfo.exp += GivenExp;
    }

    /// <summary>
    /// 模型缩放
    /// </summary>
    public float Scaler
    {
        get
        {
            // A scale of zero, or one within float epsilon of it, is treated as 1.
            if (Math.Abs(localScaler) < Mathf.Epsilon)
            {
                return 1;
            }
            else
            {
                return localScaler;
            }

        }
    }
    //撤销

    public void EquipCard(EquipData newcard)
    {
        // Sets the card's owner and records its id here. Any previous card is not released here;
        // WithDrawCard does that.
        newcard.ownerId = Cid;
        this.equipCardId = newcard.id;
    }

    public EquipData GetEquipCard()
    {

        return FacadeMgr.gameData.GetEquip(this.equipCardId);
    }

    public void WithDrawCard()
    {
        // Clears the old card's ownerId when it still resolves, then resets equipCardId whether or
        // not it resolved.
        if (this.equipCardId != 0)
        {
            var lequip = GetEquipCard();
            if (lequip != null)
            {
                lequip.ownerId = 0;
            }
        }
        this.equipCardId = 0;
    }
    //时停
    public void SetLockTrigger(int index, bool lockstate)
    {
        // Recreates the five-entry array when it is null. The index is not clamped here, unlike in
        // GetLockTrigger.
        CheckLock();
        lockTrigger[index] = lockstate;

    }

    public bool GetLockTrigger(int index)
    {
        CheckLock();
        // Out-of-range indexes read the nearest end: -1 reads entry 0, and 9 reads entry 4.
        index = Mathf.Clamp(index, 0, lockTrigger.Length - 1);
        return lockTrigger[index];
    }

    public bool[] lockTrigger = new bool[5];
    public void CheckLock()
    {
        if (lockTrigger == null)
        {
            lockTrigger = new bool[5];
        }
    }

    #endregion

    #region 技能
    //获取技能

    public EquipData GetFightSkillEquip(string skill)
    {
        // Successful lookups are cached by skill name. Misses are not cached, so each later call
        // scans all props again.
        if (fightSkills.ContainsKey(skill))
        {
            return fightSkills[skill];
        }
        else
        {
            List<EquipData> list = new List<EquipData>();
            foreach (var item in FacadeMgr.gameData.props)
            {
                var r = item.Value;
                var pr = item.Value.GetProp();
                // Matches a skill-kind prop owned by this character whose skillname equals the
                // argument exactly. If several match, the first one found is cached.
                if (pr.propfuc == GameTypes.PropFuc.技能 && pr.skillname.Equals(skill) && r.ownerId == Cid)
                {
                    list.Add(r);
                }
            }
            if (list.Count > 0)
            {
                fightSkills.Add(skill, list[0]);
            }
            else
            {
                return null;
            }

            return fightSkills[skill];
        }
    }

    public Dictionary<string, EquipData> fightSkills = new Dictionary<string, EquipData>();

    public void GetRewawrd()
    {
        int giveEquip = 0;
        // Both grants scale with the character's level: the job-coin amount and the skill count
        // are multiplied by battleInfo.level.
        var jobCoins = FacadeMgr.gameData.AddJobCoin * battleInfo.level;
        FacadeMgr.gameData.AddEquipByConfig("698", (int)FacadeMgr.gameData.levelUpSkill * battleInfo.level, false, true, false);
        FacadeMgr.gameData.AddEquipByConfig("1386", jobCoins, false, true, false);
        if (addProp == null)
        {
            return;
        }
        // Grants each drop entry. A failure on one entry is logged with its prop id and the loop
        // moves on to the next.
        for (int i = 0; i < addProp.Count; i++)
        {
            try
            {
                var prop = ConfigInfo.GetProp(addProp[i].propId);
                if (prop != null)
                {
                    // Kinds at or above 1200 use their kind code as the slot argument. Other props
                    // get 0, 1, 2 and so on, in order of appearance.
                    if ((int)prop.propfuc >= 1200)
                    {
                        FacadeMgr.gameData.AddPropDataAndEquip(this, (int)prop.propfuc, prop.Id, addProp[i].num, false);
                    }
                    else
                    {
                        FacadeMgr.gameData.AddPropDataAndEquip(this, giveEquip, prop.Id, addProp[i].num, false);
                        giveEquip += 1;
                    }

                }
            }
            catch (Exception)
            {
                Debug.LogError("错误ID" + addProp[i].propId);
            }

        }
    }

    private void InitWeaponState()
    {
        // Recreates the seven weapon slots when the array is null.
        if (weapons == null)
        {
            weapons = new long[7];
        }
    }

    public Sprite GetFaceView()
    {
        var result = false;
        return ResourceMgr.LoadSpriteFromOutPath(1, this.icon, out result);
    }

    public Sprite GetFaceIcon()
    {
        var result = false;
        return ResourceMgr.LoadSpriteFromOutPath(0, this.icon, out result);
    }

    public Sprite GetJobIcon()
    {
        var icon = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/" + (int)battleInfo.job);
        if (RandJob)
        {
            // Random-job characters always show icon 7 instead of their job's icon.
            icon = ResourceMgr.Load<Sprite>("Sprites/Icons/jobs/" + 7);
        }
        return icon;
    }

    public Color GetQualityColor()
    {
        return ColorMgr.GetPropQuality(battleInfo.Quality);
    }

    public Color GetJobColor()
    {
        return ColorMgr.GetJobType(battleInfo.job);
    }


    public long GetWeaponState(int slot)
    {
        // Slot codes start at 1201, so 1201 reads index 0 and 1207 reads index 6. No range check
        // is made here.
        int i_slot = slot - 1201;
        InitWeaponState();

        return weapons[i_slot];

    }
    /// <summary>
    /// 改变装备
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="equip"></param>
    public void ChangeWeaponState(int slot, EquipData equip)
    {
        int i_slot = slot - 1201;

        InitWeaponState();
        var pastEquip = FacadeMgr.gameData.GetEquip(weapons[i_slot]);
        // First detaches the equipment from whoever owns it, by its recorded slot. This can be
        // this character itself.
        if (equip.ownerId > 0)
        {
            FacadeMgr.gameData.GetCharacterData(equip.ownerId).RemoveWeaponState(equip.slot);
        }
        // An occupied target slot is cleared and its equipment withdrawn. When that equipment is
        // the one being placed, the method stops here, which unequips it.
        if (pastEquip != null)
        {
            RemoveWeaponState(slot);

            pastEquip.WithDraw();
            if (pastEquip.id == equip.id)
            {
                return;
            }
        }


        // ChangeEquip records the slot and owner on the equipment, and the id is stored on this
        // side.
        equip.ChangeEquip(slot, this.Cid);
        weapons[i_slot] = equip.id;

    }
    /// <summary>
    /// 撤销装备
    /// </summary>
    /// <param name="slot"></param>
    public void RemoveWeaponState(int slot)
    {
        int i_slot = slot - 1201;

        InitWeaponState();
        Debug.Log(i_slot);
        // Slot codes outside 1201 to 1207 are ignored.
        if (i_slot < 0 || i_slot >= weapons.Length)
        {
            return;
        }
        weapons[i_slot] = 0;
    }


    private void InitSkillStates()
    {
        if (skills == null)
        {
            skills = new long[5];
        }
    }
    public void RemoveSkillState(int slot)
    {
        InitSkillStates();
        // Skill slots are indexed directly from 0 to 4, with no offset or range check.
        skills[slot] = 0;
    }


    public long GetSkillState(int slot)
    {
        InitSkillStates();
        return skills[slot];

    }

    public void ChangeSkillState(int slot, EquipData newEquip)
    {
        InitSkillStates();
        //可能删除的
        var toDedele = (newEquip.slot == slot && newEquip.ownerId == Cid);
        // A card owned by another character is taken off that character, and that character's
        // skill list is rebuilt.
        var pastOwner = newEquip.ownerId > 0 && newEquip.ownerId != Cid ? FacadeMgr.gameData.GetCharacterData(newEquip.ownerId) : null;
        if (pastOwner != null)
        {
            pastOwner.RemoveSkillState(newEquip.slot);
            pastOwner.ResetAllSkills();
        }
        // Clears every slot holding the same card or another card with the same skillname, so one
        // skill name occupies at most one slot. Example: skill X in slot 1, then a second X card
        // equipped to slot 3, clears slot 1.
        for (int i = 0; i < skills.Length; i++)
        {
            if (skills[i] != 0)
            {
                var l = FacadeMgr.gameData.GetEquip(skills[i]);
                if (l != null)
                {
                    if (l.GetProp().propfuc == GameTypes.PropFuc.技能)
                    {
                        //跟将要装备的技能一样，
                        if (l != null)
                        {
                            if (skills[i] == newEquip.id || (l.GetProp().skillname).Equals(newEquip.GetProp().skillname))
                            {
                                skills[i] = 0;
                                l.WithDraw();
                            }

                        }
                    }
                }


            }

        }


        // Whatever still occupies the target slot is withdrawn before the new card is placed.
        var pastEquip = FacadeMgr.gameData.GetEquip(skills[slot]);
        if (pastEquip != null)
        {
            pastEquip.WithDraw();
        }
        if (!toDedele)
        {
            newEquip.ChangeEquip(slot, this.Cid);
            skills[slot] = newEquip.id;
        }

        // Rebuilt after every change, so battleInfo.EquipsSkills follows the skills array in slot
        // order.
        ResetAllSkills();
    }

    void ResetAllSkills()
    {

        if (battleInfo.EquipsSkills == null)
        {
            battleInfo.EquipsSkills = new List<SpeicalSkillConditions>();
        }
        battleInfo.EquipsSkills.Clear();
        for (int i = 0; i < skills.Length; i++)
        {
            var equip = FacadeMgr.gameData.GetEquip(skills[i]);
            if (equip != null)
            {
                // Entries use only the skill name, with an empty trigger condition and level 0.
                battleInfo.EquipsSkills.Add(new SpeicalSkillConditions(equip.GetProp().skillname));
            }

        }
    }

    /// <summary>
    /// 改变符文
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="newEquip"></param>
    public void ChangeRune(int slot, EquipData newEquip)
    {
        int i_slot = slot / 3;
        int j_slot = slot % 3;
        RuneMagicData pastSkill = martix[i_slot, j_slot];
        if (pastSkill != null)
        {
            //如果是当前这个卡片，则删除
            if (pastSkill.equipData.ownerId == Cid && pastSkill.equipData == newEquip)
            {
                pastSkill.equipData.slot = 0;
                pastSkill.equipData.ownerId = 0;
                ResetCountRuneMatrix();
                return;
            }
            else
            {
                pastSkill.equipData.slot = 0;
                pastSkill.equipData.ownerId = 0;
            }

        }
        // The previous owner is read before ownership changes, so that character's grid can be
        // rebuilt without this card.
        var oldOwnerId = newEquip.ownerId;
        newEquip.slot = slot;
        newEquip.ownerId = Cid;
        if (oldOwnerId != 0)
        {
            FacadeMgr.gameData.mapCharacterInfos[oldOwnerId].ResetCountRuneMatrix();
        }
        ResetCountRuneMatrix();
    }

    private void ResetCountRuneMatrix()
    {
        // The grid is derived entirely from props: it is cleared and then filled from every
        // rune-kind prop owned by this character, placed by its slot number.
        var newRunes = FacadeMgr.gameData.props.Values.Where(x => x.ownerId == Cid && x.GetProp().propfuc == GameTypes.PropFuc.符文);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                martix[i, j] = null;
            }

        }
        foreach (var item in newRunes)
        {
            int i_slot = item.slot / 3;
            int j_slot = item.slot % 3;
            martix[i_slot, j_slot] = new RuneMagicData(item);
        }
    }

    void WithDrawEquipRune(int slot)
    {
        RuneMagicData rune = GetRunMagicData(slot);
        if (rune != null)
        {
            rune.equipData.WithDraw();
        }
        // Only the card is withdrawn; assigning null to the local variable leaves the grid cell
        // unchanged.
        rune = null;
    }


    RuneMagicData GetRunMagicData(int slot)
    {
        int i_slot = slot / 3;
        int j_slot = slot % 3;
        return martix[i_slot, j_slot];
    }

    #endregion

    public static CharacterData GetCharacter(long tempId)
    {
        if (characters.Count == 0)
        {
            // The template dictionary is loaded from the ES3 save only when it is empty.
            characters = ES3.Load<Dictionary<long, CharacterData>>(AppConst.characterDic, AppConst.CharacterSave);
        }
        if (tempId < 0)
        {
            // Returns the first live character with this tempId. LINQ First throws when there is
            // none.
            return FacadeMgr.gameData.mapCharacterInfos.Values.Where(x => x.tempId == tempId).First();
        }
        else
        {
            // The dictionary indexer throws when the id is not a loaded template.
            return characters[tempId];

        }

    }

    public static void CheckLoadCharacterInfo()
    {
        if (characters.Count == 0)
        {
            characters = ES3.Load<Dictionary<long, CharacterData>>(AppConst.characterDic, AppConst.CharacterSave);
        }
    }


    public class SpeicalSkillConditions
    {
        public string triggerCondition;
        public string skillName;
        public int level;
        /// <summary>
        /// Starts usable; no code here resets it.
        /// </summary>
        public bool canUse = true;
        public SpeicalSkillConditions(string skillName, string triggerCondition = "", int level = 0)
        {
            this.triggerCondition = triggerCondition;
            this.skillName = skillName;
            this.level = level;
        }
        public SpeicalSkillConditions()
        {

        }

        /// <summary>
        /// Each string becomes a skill name with no trigger condition and level 0, keeping list
        /// order.
        /// </summary>
        public static List<SpeicalSkillConditions> ConvertToList(List<string> data)
        {
            List<CharacterData.SpeicalSkillConditions> re = new List<SpeicalSkillConditions>();
            for (int i = 0; i < data.Count; i++)
            {
                re.Add(new SpeicalSkillConditions(data[i]));
            }

            return re;
        }

    }
}

public class CharacterDropData
{
    public string dropName;
    public List<CharacterDropInfo> drops = new List<CharacterDropInfo>();
}

public class CharacterDropInfo
{
    public long charId;
    public float dropRate;
}
