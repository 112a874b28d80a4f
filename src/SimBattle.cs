/*
 * Runs one battle scene as a singleton that other code reaches through
 * MonoSingleton<SimBattle>.Instance. OnStart picks a battle system from BattleSceneType, wires it
 * to the shared BattleControllerMgr, registers message handlers and builds the HUD.
 * CreateRealBattle then spawns players, enemies and NPCs according to the scene type. The
 * OnStartBattle message turns on every character's AI and, in defend modes, starts timed monster
 * waves indexed by currentGroup. The players, enemys and npcs lists, CurCtrlPlayer and the static
 * StartBattle flag are read by the targeting, drop, buff and hatred helpers below, and Dispose
 * undoes the message registrations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using static GameTypes;
using HutongGames.PlayMaker.Actions;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PlaneXcom.Tools;
/// <summary>
/// Static helpers further down read MonoSingleton&lt;SimBattle&gt;.Instance directly, so they
/// require a live instance in the scene.
/// </summary>
public class SimBattle : MonoSingleton<SimBattle>
{
    public BattleSceneType BattleSceneType;
    /// <summary>
    /// In EditorMode this is the MonsterConfig group to load when it is above 0. Outside EditorMode
    /// GetOnFightCharaDatas overwrites it with gameData.LevelGroupId. CreateEnemyObjs spawns
    /// nothing while it is 0 or below.
    /// </summary>
    public int enemyGroup = 1;
    BattleControllerMgr mgr;

    /// <summary>
    /// Created lazily so that OnStart, Dispose and the static hatred helpers all share one
    /// BattleControllerMgr, whichever of them touches it first.
    /// </summary>
    public BattleControllerMgr Mgr
    {
        get
        {
            if (mgr == null)
                mgr = new BattleControllerMgr();
            return mgr;
        }
    }
    
    /// <summary>
    /// Pickup buttons made by CreateDrops when tracker is false. CollectionDrops clicks each
    /// remaining button and then empties the list.
    /// </summary>
    private List<Button> drops = new List<Button>();
    public bool EditorMode;
    public bool SkillTestMode;
    public bool isDark;
    public List<PlayerSkillTestList> testDatas;
    public bool ShowStates;
    public SkillChainsMgr chain;
    public int avageLevel;
    public int hardLevel;
    /// <summary>
    /// Static, so it outlives the scene. OnStart, Dispose and ResetAllBattleValue set it to false,
    /// and only OnStartBattle sets it to true. While it is false, FollowFlag and mouse selection of
    /// characters do nothing.
    /// </summary>
    public static bool StartBattle;
    public string propId;
    public List<CharacterBattleCtrl> players;
    public List<CharacterBattleCtrl> enemys;
    public MonsterConfig monsterConfig;
    public List<CharacterData> characterDatas;
    /// <summary>
    /// Created in OnStart. Its subscription broadcasts CurrentCtrlPlayerChanged on every assignment
    /// and also once at subscribe time, because a UniRx ReactiveProperty replays its current value,
    /// which is null at that moment.
    /// </summary>
    public ReactiveProperty<CharacterBattleCtrl> CurCtrlPlayer;
    public int photoColliderNum;
    GameObject moveFlag;
    GameObject sphere;
    GameObject playerHud;
    /// <summary>
    /// Sized to the enemy count in OnStartBattle, and re-sized for the new wave in
    /// CreateNextEnemyObjs when ShowStates is set.
    /// </summary>
    bool[] enemysShow;
    /// <summary>
    /// Handle of the staggered player spawn started in CreatePlayerObjs. It is disposed before a
    /// new spawn run so that two runs never add to players at once.
    /// </summary>
    IDisposable creator;

    /// <summary>
    /// Looks up the object tagged "WrapArea" and caches its collider. While the cache is null,
    /// which includes the case where the collider was destroyed, every access searches again.
    /// </summary>
    Collider WrapCollider
    {
        get
        {
            if (wrapCollider == null)
            {
                wrapCollider = GameObject.FindWithTag("WrapArea")?.GetComponent<Collider>();
            }

            return wrapCollider;
        }
    }


    public GameObject MoveFlag
    {
        get
        {
            if (moveFlag == null)
            {
                moveFlag = ResourceMgr.CreateObj("Prefabs/PosFlag");
            }

            return moveFlag;
        }
    }

    /// <summary>
    /// One interval subscription per MonsterData in the current defend wave. SwapNextMonsterByGroup
    /// disposes them all before the next wave starts.
    /// </summary>
    public List<IDisposable> timers = new List<IDisposable>();

    /// <summary>
    ///  获得一个战斗场景内的随机坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 RandomPosInBoard()
    {
        // With a wrap collider, the point is drawn from a box that is 80% of the collider's bounds
        // and centred inside them. Example: min (0,0,0) and size (10,2,10) give fenceSize
        // (8,1.6,8), corner (1,0.2,1) and far corner (9,1.8,9), so the height is random too.
        if (WrapCollider != null)
        {
            var bounds = WrapCollider.bounds;
            Vector3 fsize = bounds.size;
            float ratio = 0.8f;
            Vector3 fenceSize = fsize * ratio;
            Vector3 fencorner = bounds.min + (fsize - fenceSize) * 0.5f;
            Vector3 rBound = fencorner + fenceSize;
            return new Vector3(Random.Range(fencorner.x, rBound.x), Random.Range(fencorner.y, rBound.y),
                Random.Range(fencorner.z, rBound.z));
        }
        else
        {
            // Without a wrap collider, the sample starts 800 units above a random offset from the
            // CreateArea centre. The offset spans ±(size−5) on x and z.
            Bounds max = AreaMgr.CreateArea.bounds;
            Vector3 bpos = max.center;
            Vector3 startPoint = bpos + new Vector3(
                Random.Range(-max.size.x + 5, max.size.x - 5),
                800,
                Random.Range(-max.size.z + 5, max.size.z - 5));

            // The first raycast goes straight down against layer mask 1024. If it hits, a second
            // raycast from the area centre toward that hit, against mask 256, supplies the final
            // point. This means the point ends wherever the line from the centre first meets that
            // layer.
            if (Physics.Raycast(startPoint, Vector3.down, out RaycastHit hitInfo, 2000, 1024))
            {
                if (Physics.Raycast(bpos, hitInfo.point - bpos, out hitInfo, 1000, 256))
                {
                    startPoint = hitInfo.point;
                }
            }

            // If the point is still near its 800-unit start height, neither raycast replaced it,
            // so its height is flattened to 0.
            if (startPoint.y >= 780)
            {
                startPoint.y = 0;
            }

            return startPoint;
        }
    }

    /// <summary>
    /// Uses the same two-raycast sampling as the fallback above, with a 3-unit margin and a
    /// 100-unit start height. Whatever the raycasts give, the height is then forced to the target's
    /// current y.
    /// </summary>
    public Vector3 RandomPosInBoard(Transform target)
    {
        Bounds max = AreaMgr.CreateArea.bounds;
        Vector3 bpos = max.center;
        Vector3 step = target.position;
        Vector3 startPoint = bpos + new Vector3(
            Random.Range(-max.size.x + 3, max.size.x - 3),
            100,
            Random.Range(-max.size.z + 3, max.size.z - 3));

        if (Physics.Raycast(startPoint, Vector3.down, out RaycastHit hitInfo, 1000, 1024))
        {
            if (Physics.Raycast(bpos, hitInfo.point - bpos, out hitInfo, 1000, 256))
            {
                startPoint = hitInfo.point;
            }
        }

        startPoint.y = target.position.y;

        return startPoint;
    }


    /// <summary>
    /// A debug sphere created once on demand. Its collider is destroyed so the sphere never blocks
    /// raycasts or physics.
    /// </summary>
    public GameObject SPERE
    {
        get
        {
            if (sphere == null)
            {
                sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                Destroy(sphere.GetComponent<Collider>());
            }

            return sphere;
        }
    }

    /// <summary>
    /// Characters that are not under player control get a random board position. The controlled one
    /// gets a point derived from the mouse, clipped by the first obstacle on layer mask 1280 along
    /// the aim direction.
    /// </summary>
    public Vector3 GetWrapPos(CharacterBattleCtrl cbc)
    {
        if (!cbc.isCtrl.Value)
        {
            return RandomPosInBoard();
        }
        else
        {
            //无封闭区域不影响 抛出射线
            bool onBoard = Utility.Instance.GetMousePosOnBoard(out RaycastHit hitInfo, 1280);
            Vector3 startPos = (cbc).transform.position;
            Vector3 dir = Utility.Instance.GetMouseDir((cbc).transform, 33554432);
            // When the mouse hits the board, the hit is lifted to the character's height and a
            // raycast of that length is cast from the character along the aim direction. The first
            // obstacle wins. Otherwise the raw mouse hit point is returned, not the lifted one.
            if (onBoard)
            {
                //如果有阻挡物的话,直接返回此物体
                Vector3 pos = new Vector3(hitInfo.point.x, startPos.y, hitInfo.point.z);
                var dis = Vector3.Distance(startPos, pos);
                Debug.DrawRay(startPos, dir * dis, Color.red, 5);
                if (Physics.Raycast(startPos, dir, out RaycastHit hitInfoDir, dis, 1280))
                {
                    return hitInfoDir.point;
                }
                else
                {
                    return hitInfo.point;
                }
            }
            else
            {
                //在有封闭区域下限制鼠标指向区域,超过最大半径,则设置为最大半径点
                Vector3 furthestTransform = startPos + dir * 12;
                // The ray length here is the distance between whatever GetMousePosOnBoard left in
                // hitInfo.point and the point 12 units out along the aim direction.
                var dis = Vector3.Distance(hitInfo.point, furthestTransform);
                if (Physics.Raycast(startPos, dir, out RaycastHit hitInfoDir, dis, 1280))
                {
                    return hitInfoDir.point;
                }
                else
                {
                    return furthestTransform;
                }
            }
        }
    }

    /// <summary>
    /// 本战斗的战斗系统实例
    /// </summary>
    BattleCtrlBase simulation;
    Collider wrapCollider;
    public Compass Compass;

    protected override void Initialize()
    {
    }

    [ContextMenu("Test")]
    public void TestInstructions()
    {
        Debug.Log(0);
    }

    /// <summary>
    /// The order matters: chain is created first because the later character setup calls
    /// chain.GetALLSkill. The battle system is chosen and given Mgr before anything queries
    /// controllers, and CurCtrlPlayer exists before SimulationBattleField runs, so setup code that
    /// assigns the current player finds it in place.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        chain = new SkillChainsMgr();
        //战斗系统实例的选择
        simulation = BattleCtrlBase.BattleSimulationMgr(BattleSceneType);
        simulation.SimulationBattleControllers(Mgr);
        // The compass UI is created only when the player holds prop "1343" or FacadeMgr's
        // DebugSkills is on. Compass stays null otherwise.
        if (FacadeMgr.gameData.ContainProp("1343", 1) || MonoSingleton<FacadeMgr>.Instance.DebugSkills)
        {
            Compass = ResourceMgr.CreateUIPrefab("Alerts/Compass", FacadeMgr.uiMgr.Canvas, false).GetComponent<Compass>();
        }
        playerHud = ResourceMgr.CreateUIPrefab("PlayerHuds/PlayerHud", FacadeMgr.uiMgr.Canvas, false);
        playerHud.GetComponent<PlayerHudMgr>().IsInBattle = true;
        FacadeMgr.uiMgr.Mel.PointerExit();
        // The HUD is created for every scene type but stays visible only in the five listed types.
        // OnStartBttleClick hides it again.
        playerHud.gameObject.SetActive(BattleSceneType == BattleSceneType.Battle ||
                                       BattleSceneType == BattleSceneType.Defend ||
                                       BattleSceneType == BattleSceneType.RoundBattle ||
                                       BattleSceneType == BattleSceneType.TrapDefend||
                                       BattleSceneType == BattleSceneType.Trap);

        StartBattle = false;
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
        FacadeMgr.AddMessage(Commands.KillEnemy, this, OnKillMonster);
        FacadeMgr.AddMessage(Commands.CharacterDead, this, OnCharacterDead);
        FacadeMgr.AddMessage(Commands.OnTeamSettingRefresh, this, OnTeamSettingRefresh);
        // A god wheel refresh goes to the same handler as a team change, so it also rebuilds the
        // player side.
        FacadeMgr.AddMessage(Commands.OnGodWheelRefresh, this, OnTeamSettingRefresh);
        FacadeMgr.AddMessage(Commands.OnTrapFinished, this, OnTrapFinished);
        FacadeMgr.AddMessage(Commands.OnStartButtonClick, this, OnStartBttleClick);

        FacadeMgr.AddMessage(Commands.ReVoice,this,OnRevoice);
        
        
        CurCtrlPlayer = new ReactiveProperty<CharacterBattleCtrl>();
        CurCtrlPlayer.Subscribe((Value) =>
        {
            Debug.Log(Value);
            FacadeMgr.BoardMessage(Commands.CurrentCtrlPlayerChanged, this, Value);
        }).AddTo(this);

        simulation.SimulationBattleField();
        // The award panel opens only when the loaded monster group has special awards, and it
        // receives the whole MonsterConfig.
        if (monsterConfig != null && monsterConfig.ContainSpecialAwards)
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.AwardAddtive, monsterConfig);
        }
        AddBuffLayout();
    }

    /// <summary>
    /// 添加buffLayout
    /// </summary>
    private void AddBuffLayout()
    {
        // The created panel is not kept, so nothing here can remove it later.
        var buffLayout = ResourceMgr.CreateUIPrefab("PlayerBuff", FacadeMgr.uiMgr.Canvas, false);
    }

    private void OnRevoice(object[] parms)
    {
        AddSpeach();
    }

    /// <summary>
    /// Destroys any earlier SpeechKey object immediately, so at most one speechKey component
    /// exists, then creates a new one. Success and failure are both written with Debug.LogError,
    /// and the exception is swallowed.
    /// </summary>
    public  void AddSpeach()
    {
        if (SpeechKey!=null)
        {
            DestroyImmediate(SpeechKey);
        }
        
        try
        {
            SpeechKey = new GameObject();
            SpeechKey.name = "SpeechKey";
            SpeechKey.AddComponent<speechKey>();
            Debug.LogError("语音初始化成功");
        }
        catch (Exception e)
        {
            Debug.LogError("语音初始化失败");
        }
    }
    private void OnStartBttleClick(object[] parms)
    {
        playerHud.SetActive(false);
    }

    /// <summary>
    /// Unregisters the eight messages added in OnStart. It then resets the static StartBattle and
    /// the wave index so the next scene starts clean, disposes all battle controllers and empties
    /// the global InstructionConfig.instructions.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.KillEnemy, this);
        FacadeMgr.RemoveMessage(Commands.CharacterDead, this);
        FacadeMgr.RemoveMessage(Commands.OnTeamSettingRefresh, this);
        FacadeMgr.RemoveMessage(Commands.OnTrapFinished, this);
        FacadeMgr.RemoveMessage(Commands.OnGodWheelRefresh, this);
        FacadeMgr.RemoveMessage(Commands.OnStartButtonClick, this);
        FacadeMgr.RemoveMessage(Commands.ReVoice,this);
        currentGroup.Value = 0;
        StartBattle = false;
        Mgr.DisposeAllCtrls();
        InstructionConfig.instructions.Clear();
    }


    /// <summary>
    /// Rebuilds the player side from fresh character data first, then asks every controller to
    /// refresh, so the refresh runs after the old players are destroyed.
    /// </summary>
    private void OnTeamSettingRefresh(object[] parms)
    {
        ReCreateRealBattle();
        Mgr.RefreshCtrls();
    }

    /// <summary>
    /// The first message parameter is the character that died. The finish handler for the current
    /// scene type decides whether the battle is lost.
    /// </summary>
    private void OnCharacterDead(object[] parms)
    {
        var cbc = parms[0] as CharacterBattleCtrl;
        SimBattleFinishMgr.GetBattleFinish(BattleSceneType).CheckPlayerDeadFinish(cbc);
    }

    /// <summary>
    /// Mirrors OnCharacterDead for enemies: the scene's finish handler checks whether this kill
    /// ends the battle.
    /// </summary>
    private void OnKillMonster(object[] parms)
    {
        var cbc = parms[0] as CharacterBattleCtrl;
        SimBattleFinishMgr.GetBattleFinish(BattleSceneType).CheckEnemeyDeadFinish(cbc);
    }

    /// <summary>
    /// Spawn positions keyed by character Cid. CreatePlayerObjs reads them without overwriting, so
    /// a re-created character returns to where it first appeared.
    /// </summary>
    public Dictionary<long, Vector3> cachesPos = new Dictionary<long, Vector3>();

    /// <summary>
    /// Puts the battle back to its pre-start state. Each player's ResetBattle runs, wave counters
    /// and the group index go back to zero, and god charging returns to the value captured in
    /// OnStartBattle.
    /// </summary>
    public void ResetAllBattleValue()
    {
        StartBattle = false;
        foreach (var cbc in players)
        {
            cbc.ResetBattle();
        }

        leftTimes.Clear();
        currentGroup.Value = 0;
        if (FacadeMgr.gameData?.godBattleData != null)
        {
            FacadeMgr.gameData.godBattleData.currentCharging.Value = currentGodValue;
        }
    }

    public int currentGodValue;

    /// <summary>
    /// When this is the map's last node the map is closed first. Pending drops are then granted,
    /// the final-boss and result flags are reset, and after 2 seconds the next scene loads:
    /// "Apocalypse" if the active scene name contains "FinalMemory", otherwise "InGame".
    /// </summary>
    public void WaitFinish(bool isMapLastNode)
    {
        if (isMapLastNode)
        {
            FacadeMgr.gameData.OverMap(FacadeMgr.gameData.currentMapRootName.Value);
        }

        CollectionDrops();



        FacadeMgr.gameData.isMapFinalBossBattle = false;
        FacadeMgr.gameData.BattleResult = 0;
        Utility.Instance.WaitForSecond(2, () =>
            {
                if (SceneManager.GetActiveScene().name.Contains("FinalMemory"))
                {
                    //终焉回忆
                    FacadeMgr.sceneMgr.LoadSceneAsync("Apocalypse", LoadSceneMode.Single);
                }
                else//战斗结束
                {
                    FacadeMgr.sceneMgr.LoadSceneAsync("InGame", LoadSceneMode.Single);
                }
            }
        );
    }

    public GameObject SpeechKey;
    /// <summary>
    /// 血爆掉落
    /// </summary>
    public void CollectionDrops()
    {
        // Pressing each remaining pickup button runs the listener from CreateDrops that grants the
        // item and flies it to the player. Buttons that were already picked up have no listeners
        // left, so they grant nothing a second time.
        MonoSingleton<PropDropCtrl>.Instance?.Finish();
        
        for (int i = 0; i < drops.Count; i++)
        {
            var button = drops[i];

            if (button != null)
            {
                button?.onClick?.Invoke();
            }
        }

        FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90048));
        drops.Clear();
        // Each player's state is saved only after the drops have been granted.
        foreach (var cbc in players)
        {
            cbc.SaveState();
        }
    }

    public void CreateAwardEffect(int num, int sub, string path, CharacterBattleCtrl cbc, float duration)
    {
        var effect = EffectMgr.CreateEffectWithParentByPath("Effects/Coins/" + path, cbc, Vector3.up * 1, duration);
        var awd = effect.GetComponent<AwardEffect>();
        // num / sub is integer division, so sub must not be 0. Example: 7 / 2 gives 3.
        awd.SetParticelNum(Mathf.Min(1, Mathf.Abs(num / sub)));
    }

    /// <summary>
    /// Draws up to n distinct entries without replacement from a copy, so the config's own list is
    /// left untouched. A null drop list gives an empty result, n above the count is clamped, and n
    /// of 0 or less draws nothing. Example: 5 drops with n = 2 give two rolls, each taken from the
    /// entries still left.
    /// </summary>
    public static List<CharacterDrop> SelectRandomIndices(CharacterDropConfig dropConfig, int n)
    {
        List<CharacterDrop> drops = new List<CharacterDrop>();
        List<CharacterDrop> reDrops = new List<CharacterDrop>();
        if (dropConfig.drops == null) return reDrops;
        if (dropConfig.drops.Count < n)
        {
            n = dropConfig.drops.Count;
        }

        foreach (var drop in dropConfig.drops)
        {
            drops.Add(drop);
        }

        for (int i = 0; i < n; i++)
        {
            int index = Utility.RollIndex(0, drops.Count);
            reDrops.Add(drops[index]);
            drops.RemoveAt(index);
        }

        return reDrops;
    }

    public void CreateDropByMonster(long tempId, CharacterBattleCtrl cbc)
    {
        List<DropConfig.DropPropConfig> singleDrops = new List<DropConfig.DropPropConfig>();

        CharacterDropConfig config = CharacterDropConfig.GetCharacterDropConfig(tempId);

        // Random.Range with int arguments excludes the upper bound, hence the +1. Example: minDrop
        // 1 and maxDrop 3 yield 1, 2 or 3.
        var dropNum = Random.Range(config.minDrop, config.maxDrop + 1);
        var datas = SelectRandomIndices(config, dropNum);
        foreach (var drop in datas)
        {
            // Each picked entry must also pass its own rate roll. The quantity is rolled between
            // min and max, with max + 1 passed as the upper argument.
            if (Utility.Roll100(drop.rate))
            {
                DropConfig.DropPropConfig dropconfig =
                    new DropConfig.DropPropConfig(drop.dropId, Utility.RollRound(drop.min, drop.max + 1));
                singleDrops.Add(dropconfig);
            }
        }

        // Spawning goes through CreateFrameDo, which is called with the drop count and an index,
        // rather than happening in this method. Without a source character, drops appear around
        // the world origin.
        Utility.Instance.CreateFrameDo(singleDrops.Count, (p) =>
        {
            var dropconfig = singleDrops[p];
            var pos = Vector3.zero;
            if (cbc != null)
            {
                pos = cbc.transform.position;
            }

            var pp = pos + Random.insideUnitSphere * 2;
            // Only a negative world height is mirrored to positive. A drop sitting above 0 keeps
            // the random downward offset.
            pp.y = Mathf.Abs(pp.y);
            GameObject item = ResourceMgr.CreateObj("Models/Chests/" + ((int)dropconfig.config.quality),
                pp);
            item.GetComponent<Rigidbody>().AddExplosionForce(10, pos, 5);
            var name = ResourceMgr.CreateUIPrefab("dropItemName", FacadeMgr.uiMgr.NameCanvas, false);
            name.AddComponent<FollowObjectUI>().SetView(dropconfig.config, item.transform, dropconfig.num);
            SoundManager.Create2DAudio(dropconfig.config.propfuc.ToString());
            TweenTransform tt = item.AddComponent<TweenTransform>();
            tt.delay = 1.5f;
            // The item is added to the inventory at spawn time, before the 1.5 s delayed flight to
            // the current player. Destroying the chest or its label later does not undo the grant.
            // CurCtrlPlayer.Value must be set when this runs.
            FacadeMgr.gameData.AddEquipByConfig(singleDrops[p].config.Id, singleDrops[p].num, true, false, false);
            tt.AddOnFinished(() =>
            {
                Destroy(name);
                Destroy(item);
            });
            tt.from = item.transform;
            tt.to = CurCtrlPlayer.Value.transform;
            tt.PlayForward();
        });
    }

    /// <summary>
    /// Same spawning as CreateDropByMonster, but for a given list. With tracker true the item is
    /// granted and flown to the player at once. With tracker false the floating label becomes a
    /// button, and the item is granted only when it is clicked or when CollectionDrops clicks it.
    /// </summary>
    public void CreateDrops(List<DropConfig.DropPropConfig> dropConfigs, CharacterBattleCtrl cbc, bool tracker = true)
    {
        Utility.Instance.CreateFrameDo(dropConfigs.Count, (p) =>
        {
            var dropconfig = dropConfigs[p];
            var pos = Vector3.zero;
            if (cbc != null)
            {
                pos = cbc.transform.position;
            }

            var pp = pos + Random.insideUnitSphere * 2;
            pp.y = Mathf.Abs(pp.y);
            GameObject item = ResourceMgr.CreateObj("Models/Chests/" + ((int)dropconfig.config.quality),
                pp);
            item.GetComponent<Rigidbody>().AddExplosionForce(10, pos, 5);
            var name = ResourceMgr.CreateUIPrefab("dropItemName", FacadeMgr.uiMgr.NameCanvas, false);
            name.AddComponent<FollowObjectUI>().SetView(dropconfig.config, item.transform, dropconfig.num);
            SoundManager.Create2DAudio(dropconfig.config.propfuc.ToString());
            if (tracker)
            {
                TweenTransform tt = item.AddComponent<TweenTransform>();
                tt.delay = 1.5f;
                FacadeMgr.gameData.AddEquipByConfig(dropConfigs[p].config.Id, dropConfigs[p].num, true, false, false);
                tt.AddOnFinished(() =>
                {
                    Destroy(name);
                    Destroy(item);
                });
                tt.from = item.transform;
                tt.to = CurCtrlPlayer.Value.transform;
                tt.PlayForward();
            }
            else
            {
                var button = name.GetComponent<Button>();
                button.onClick.AddListener(() =>
                {
                    // Granting, disabling the button and removing its listeners all happen in the
                    // first click. That is why a later click, or CollectionDrops invoking the
                    // button, cannot grant the item twice.
                    FacadeMgr.gameData.AddEquipByConfig(dropConfigs[p].config.Id, dropConfigs[p].num, true, false, false);
                    button.interactable = false;
                    button.onClick.RemoveAllListeners();
                    TweenTransform tt = item.AddComponent<TweenTransform>();
                    tt.AddOnFinished(() =>
                    {
                        Destroy(name);
                        Destroy(item);
                    });
                    tt.from = item.transform;
                    tt.to = CurCtrlPlayer.Value.transform;
                    tt.PlayForward();
                });
                drops.Add(button);
            }
        });
    }


    /// <summary>
    /// maxMonsterGroup is the largest GroupId in the monster data. Example: groups 0, 1 and 2 make
    /// this true once currentGroup reaches 2.
    /// </summary>
    public bool IsFinalGroup()
    {
        return currentGroup.Value == maxMonsterGroup;
    }

    /// <summary>
    /// Starts the fight: sets the static flag, sizes enemysShow, and activates every player, enemy
    /// and NPC. It also records god charging for ResetAllBattleValue, applies the Guide buffs,
    /// clears each skill instruction's tempsCaches left from earlier fights, and starts the first
    /// wave in defend modes.
    /// </summary>
    void OnStartBattle(object[] parms)
    {
        StartBattle = true;
        enemysShow = new bool[enemys.Count];
        ActiveAllAI();
        if (FacadeMgr.gameData?.godBattleData != null)
        {
            currentGodValue = FacadeMgr.gameData.godBattleData.currentCharging.Value;
        }

        if (BattleSceneType == BattleSceneType.Guide)
        {
            foreach (var cbc in players)
            {
                // In Guide scenes each player gets +20 APR, +300 HIT and +2500 MAXHP, then full
                // health. Example: MAXHP 1000 becomes 3500 and Hp is set to 3500.
                cbc.APR += 20;
                cbc.HIT += 300;
                cbc.MAXHP += 2500;
                cbc.Hp.Value = cbc.MAXHP;
            }
        }

        foreach (var skill in ConfigInfo.Instance.Skills)
        {
            if (skill.Value.skillInstructions != null)
                foreach (var instruction in skill.Value.skillInstructions)
                {
                    instruction.tempsCaches.Clear();
                }
        }
        
        if (BattleSceneType == BattleSceneType.Defend||
            BattleSceneType == BattleSceneType.MemoryDefend)
        {
            if (monsterConfig.MonsterDatas != null)
            {
                // GroupBy keeps groups in order of first appearance, so list index i is the i-th
                // distinct GroupId in the data, not GroupId i. Example: GroupIds 3, 3, 5 give
                // index 0 for group 3 and index 1 for group 5.
                var groups = monsterConfig.MonsterDatas.GroupBy(x => x.GroupId);
                currentDefendMonsters = groups.ToList();

                SwapDefendMonsterByGroup();
            }
        }
        
        if (BattleSceneType == BattleSceneType.TrapDefend)
        {
            if (monsterConfig.MonsterDatas != null)
            {
                var groups = monsterConfig.MonsterDatas.GroupBy(x => x.GroupId);
                currentDefendMonsters = groups.ToList();

                SwapDefendMonsterByGroup();
            }
        }
    }
    
    /// <summary>
    /// killnum is reset to 0 for each new wave. maxNum is the total number of spawns planned for
    /// the current wave.
    /// </summary>
    public int killnum = 0;
    public int maxNum = 0;

    /// <summary>
    /// currentDefendMonsters must already be built and currentGroup.Value must be a valid index
    /// into it. Each MonsterData gets its own spawn timer, and maxNum sums their spwanCount values.
    /// </summary>
    public void SwapDefendMonsterByGroup()
    {
        maxNum = 0;
        foreach (MonsterData data in currentDefendMonsters[currentGroup.Value])
        {
            timers.Add(CreateEnemyObjsByTime(data));
            maxNum += data.spwanCount;
        }
      
    }

    /// <summary>
    /// The old wave's interval timers are disposed before the index moves on, so the previous wave
    /// stops spawning before the next wave's timers start.
    /// </summary>
    public void SwapNextMonsterByGroup()
    {
        foreach (var t in timers)
        {
            t.Dispose();
        }

        timers.Clear();
        killnum = 0;
        currentGroup.Value++;
        SwapDefendMonsterByGroup();
    }

    /// <summary>
    /// On the first call for an id, pos is stored and returned. After that, wantChange true
    /// overwrites and returns the new pos, and false returns the stored one. Example: GetPos(7, A),
    /// then GetPos(7, B, false) returns A.
    /// </summary>
    public Vector3 GetPos(long id, Vector3 pos, bool wantChange = true)
    {
        if (cachesPos.ContainsKey(id))
        {
            if (wantChange)
                cachesPos[id] = pos;
            return cachesPos[id];
        }
        else
        {
            cachesPos.Add(id, pos);
            return pos;
        }
    }

    /// <summary>
    /// Scans living enemies and keeps the closest one under 999 units. It returns null when none is
    /// alive or all are at least that far away.
    /// </summary>
    public static GameObject GetNearTarget(GameObject me)
    {
        float dis = 999;
        GameObject minTarget = null;
        for (int i = 0; i < MonoSingleton<SimBattle>.Instance.enemys.Count; i++)
        {
            if (!MonoSingleton<SimBattle>.Instance.enemys[i].isDead)
            {
                var distance = Vector3.Distance(MonoSingleton<SimBattle>.Instance.enemys[i].transform.position,
                    me.transform.position);
                if (distance < dis)
                {
                    dis = distance;
                    minTarget = MonoSingleton<SimBattle>.Instance.enemys[i].gameObject;
                }
            }
        }

        return minTarget;
    }

    /// <summary>
    /// Same scan over living players. A caller that is itself in players gets itself back at
    /// distance 0.
    /// </summary>
    public static GameObject GetNearFriend(GameObject me)
    {
        float dis = 999;
        GameObject minTarget = null;
        CharacterBattleCtrl target;
        for (int i = 0; i < MonoSingleton<SimBattle>.Instance.players.Count; i++)
        {
            target = MonoSingleton<SimBattle>.Instance.players[i];
            if (!target.isDead)
            {
                var distance = Vector3.Distance(target.transform.position,
                    me.transform.position);
                if (distance < dis)
                {
                    dis = distance;
                    minTarget = target.gameObject;
                }
            }
        }

        return minTarget;
    }

    public bool NeedShowBuff()
    {
        return PlayerRunesBuff.Count != 0 || playersBuff.Count != 0 || enemysBuff.Count != 0;
    }

    /// <summary>
    /// 角色技能buff特效
    /// </summary>
    public class CharacterRunesBuff
    {
        public CharacterBattleCtrl cbc;
        public SkillConfig skill;

        public CharacterRunesBuff(CharacterBattleCtrl cbc, SkillConfig skill)
        {
            this.cbc = cbc;
            this.skill = skill;
        }
    }

    /// <summary>
    /// 所有角色的角色技能集
    /// </summary>
    public List<CharacterRunesBuff> PlayerRunesBuff = new List<CharacterRunesBuff>();

    /// <summary>
    /// GetHallowDatas fills these two lists. CreateNextEnemyObjs and CreateMonsterInline apply
    /// every enemysBuff entry to newly spawned enemies.
    /// </summary>
    public List<SkillConfig> enemysBuff = new List<SkillConfig>();
    public List<SkillConfig> playersBuff = new List<SkillConfig>();
    /// <summary>
    /// Hallow ids that GetHallowDatas reads only in EditorMode, in place of the saved map data.
    /// </summary>
    public List<string> TestEnemyWorldHallow = new List<string>();
    public List<string> TestPlayerHallow = new List<string>();

    /// <summary>
    /// First() throws InvalidOperationException when no player has that Cid, so callers must pass
    /// an id that is present.
    /// </summary>
    public static CharacterBattleCtrl GetCharacterById(long id)
    {
        return MonoSingleton<SimBattle>.Instance.players.Where(x => x.charData.Cid == id).First();
    }

    /// <summary>
    /// Steps PlayerPointer cyclically to the next living player. Example: with 3 players and the
    /// pointer at 2 it wraps to 0, and if player 0 is dead it moves on to 1. With no living players
    /// it returns false, but the pointer has still moved one step, and an empty players list
    /// divides by zero.
    /// </summary>
    public bool MoveNext()
    {
        PlayerPointer = ++PlayerPointer % players.Count;
        if (GetAlivePlayer() != 0)
        {
            while (players[PlayerPointer].isDead)
            {
                PlayerPointer = ++PlayerPointer % players.Count;
            }
            return true;
        }

        return false;
    }
    private int PlayerPointer;
    private bool showLine;

    /// <summary>
    /// CancelSelection is broadcast even when the index is rejected. Out-of-range indexes,
    /// including the -1 that IndexOf gives for an unknown character, change nothing. The old
    /// player's isCtrl is cleared before the new one's is set, so its subscription hands that
    /// character back to AI.
    /// </summary>
    public void ChangePlayer(int index)
    {
        FacadeMgr.BoardMessage(Commands.CancelSelection, this);
        if (index >= players.Count || index < 0)
        {
            return;
        }

        if (CurCtrlPlayer.Value != null)
        {
            CurCtrlPlayer.Value.isCtrl.Value = false;
        }

        CurCtrlPlayer.Value = players[index];
        CurCtrlPlayer.Value.isCtrl.Value = true;
        PlayerPointer = index;
    }

    /// <summary>
    /// Has no range check and broadcasts no CancelSelection. If cbc is not in players,
    /// PlayerPointer becomes -1, and the next MoveNext steps it to 0.
    /// </summary>
    public void ChangePlayer(CharacterBattleCtrl cbc)
    {
        if (CurCtrlPlayer.Value != null)
        {
            CurCtrlPlayer.Value.isCtrl.Value = false;
        }

        CurCtrlPlayer.Value = cbc;
        CurCtrlPlayer.Value.isCtrl.Value = true;
        PlayerPointer = players.IndexOf(cbc);
    }

    void Update()
    {
        FollowFlag();

        // GM-only keys: N removes 10% of MAXHP from every enemy, K wins the battle, and O sets the
        // controlled player's DAMD.
        if (MonoSingleton<FacadeMgr>.Instance.GM)
        {
            if (InputManager.GetKeyDown(KeyCode.N))
            {
                for (int i = 0; i < enemys.Count; i++)
                {
                    var cbc = enemys[i];
                    cbc.Hp.Value -= cbc.MAXHP * 0.1;
                }
            }

            if (InputManager.GetKeyDown(KeyCode.K))
            {
                WinGame();
            }

            if (InputManager.GetKeyDown(KeyCode.O))
            {
                CurCtrlPlayer.Value.DAMD = 0.9999;
            }
        }

        // MoveNext runs first and moves PlayerPointer, and the switch happens only if a living
        // player was found.
        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.changePlayer) && MoveNext())
        {
            ChangePlayer(PlayerPointer);
        }

        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.changeTarget))
        {
            ChangeTarget();
        }

        if (InputManager.GetKeyDown(FacadeMgr.inputMgr.showAllBattleLine))
        {
            FacadeMgr.BoardMessage(Commands.ShowBattleLine, this, showLine = !showLine);
        }

        // Clicks select characters only after the battle has started. The first UI raycast result
        // must carry a CharacterBattleCtrl, and clicking an NPC is ignored.
        if (InputManager.GetMouseButtonDown(InputManager.SelectCharacter))
        {
            if (StartBattle && EventSystem.current != null)
            {
                List<RaycastResult> hitinfos = new List<RaycastResult>();
                EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = Input.mousePosition },
                    hitinfos);
                if (hitinfos.Count >= 1)
                {
                    var cbc = hitinfos.First().gameObject.GetComponent<CharacterBattleCtrl>();
                    if (cbc != null && cbc != null)
                    {
                        if (cbc.isNpc)
                        {
                            return;
                        }
                        ChangePlayer(players.IndexOf(cbc));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The position flag is hidden while the controlled player is in a stop behaviour. Otherwise it
    /// sits at that player's last pressed point.
    /// </summary>
    private void FollowFlag()
    {
        if (StartBattle && CurCtrlPlayer != null && CurCtrlPlayer.Value != null)
        {
            if (CurCtrlPlayer.Value.behaviourType == PlayerBehaviourType.StopDoDefend||
                CurCtrlPlayer.Value.behaviourType == PlayerBehaviourType.StopDoNothing)
            {
                MoveFlag.SetActive(false);
            }
            else
            {
                MoveFlag.transform.position = CurCtrlPlayer.Value.lastPressPoint;
                MoveFlag.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获取血爆
    /// </summary>
    private void GetHallowDatas()
    {
        // In EditorMode, buff entries are built from the test id lists. The kill controller's
        // bonus flags are set only when TestPlayerHallow has entries.
        KillController killController = Mgr.GetController<KillController>();
        if (EditorMode)
        {
            for (int i = 0; i < TestEnemyWorldHallow.Count; i++)
            {
                SkillConfig cost = new SkillConfig();
                var propConfig = HallowConfig.GetConfig(TestEnemyWorldHallow[i]).GetProp();
                cost.iconPath = propConfig.iconPath;
                cost.Id = propConfig.Name;
                cost.SkillModelId = TestEnemyWorldHallow[i];
                cost.Desc = propConfig.des;
                cost.nameId = propConfig.nameId;
                enemysBuff.Add(cost);
            }

            for (int i = 0; i < TestPlayerHallow.Count; i++)
            {
                SkillConfig cost = new SkillConfig();
                var propConfig = HallowConfig.GetConfig(TestPlayerHallow[i]).GetProp();
                cost.iconPath = propConfig.iconPath;
                cost.Id = propConfig.Name;
                cost.Desc = propConfig.des;
                cost.SkillModelId = TestPlayerHallow[i];
                playersBuff.Add(cost);

                cost.nameId = propConfig.nameId;
                if (killController != null)
                {
                    killController.ExpBigAdd = TestPlayerHallow.Contains("20");
                    killController.MoneyBigAdd = TestPlayerHallow.Contains("11");
                    killController.MoneySmallAdd = TestPlayerHallow.Contains("4");
                }
            }
        }
        else
        {
            // Outside EditorMode, missing game data or missing hallow saves leave both buff lists
            // unchanged.
            if (FacadeMgr.gameData == null || FacadeMgr.gameData.hallowMapSaves == null)
                return;
            var mapName = FacadeMgr.gameData.currentMapRootName.Value;
            var worldHallowDatas = FacadeMgr.gameData.GetMapHallowsSave(mapName, CardEventType.Moon);
            var playerHallowDatas = FacadeMgr.gameData.GetMapHallowsSave(mapName, CardEventType.Sun);
            // Entries from the Sun save (playerHallowDatas) go into enemysBuff, and entries from
            // the Moon save (worldHallowDatas) go into playersBuff. Layers with an empty hallowId
            // are skipped.
            foreach (var hallowLayer in playerHallowDatas)
            {
                if (!string.IsNullOrEmpty(hallowLayer.Value.hallowId))
                {
                    SkillConfig cost = new SkillConfig();
                    var propConfig = HallowConfig.GetConfig(hallowLayer.Value.hallowId).GetProp();
                    cost.iconPath = propConfig.iconPath;
                    cost.Id = propConfig.Name;
                    cost.SkillModelId = hallowLayer.Value.hallowId;
                    cost.Desc = propConfig.des;
                    cost.nameId = propConfig.nameId;
                    enemysBuff.Add(cost);
                }
            }

            foreach (var hallowLayer in worldHallowDatas)
            {
                if (!string.IsNullOrEmpty(hallowLayer.Value.hallowId))
                {
                    SkillConfig cost = new SkillConfig();
                    var propConfig = HallowConfig.GetConfig(hallowLayer.Value.hallowId).GetProp();
                    cost.iconPath = propConfig.iconPath;
                    cost.Id = propConfig.Name;
                    cost.Desc = propConfig.des;
                    cost.SkillModelId = hallowLayer.Value.hallowId;
                    cost.nameId = propConfig.nameId;
                    playersBuff.Add(cost);
                }
            }

            // The three bonus flags are taken from whether hallows "20", "11" and "4" affect the
            // team on the current map.
            if (killController != null)
            {
                killController.ExpBigAdd =
                    FacadeMgr.gameData.IsHallowEffectsTeamInCurrentMap("20");
                killController.MoneyBigAdd =
                    FacadeMgr.gameData.IsHallowEffectsTeamInCurrentMap("11");
                killController.MoneySmallAdd =
                    FacadeMgr.gameData.IsHallowEffectsTeamInCurrentMap("4");
            }
        }
    }

    /// <summary>
    /// Appends without clearing, so calling it twice lists every rune twice. A null rune list is
    /// replaced with an empty one.
    /// </summary>
    public void FindAllRuneSkills()
    {
        foreach (var cbc in players)
        {
            if (cbc.runes == null)
            {
                cbc.runes = new List<SkillConfig>();
            }

            foreach (var skill in cbc.runes)
            {
                PlayerRunesBuff.Add(new CharacterRunesBuff(cbc, skill));
            }
        }
    }

    /// <summary>
    /// Each enemy gets the arcane projectile effect, which applies the hallow when it lands.
    /// </summary>
    public void CreateWorldHallowBuffEffects(string hallowId)
    {
        for (int i = 0; i < enemys.Count; i++)
        {
            var cbc = enemys.ElementAt(i);

            CreateHallowEffectObject(cbc, new Vector3(0.5f, 0.5f, 0), "BuffEffect/ArcaneMeshGlow", "BuffProjectile",
                "BuffEffect/ArcaneMuzzleBig", "BuffHit", hallowId);
        }
    }

    /// <summary>
    /// Each player gets the life projectile effect, which applies the hallow when it lands.
    /// </summary>
    public void CreatePlayerHallowBuffEffects(string hallowId)
    {
        for (int i = 0; i < players.Count; i++)
        {
            var cbc = players.ElementAt(i);
            CreateHallowEffectObject(cbc, new Vector3(0.5f, 0.5f, 0), "BuffEffect/LifeMeshGlow", "BuffProjectile",
                "BuffEffect/LifeMuzzleBig", "BuffHit", hallowId);
        }
    }
    public void CreatePlayerRuneEffects(SkillConfig skillConfig, CharacterBattleCtrl cbc)
    {
        CreateHallowEffectObject(cbc, new Vector3(0.5f, 0.5f, 0), "BuffEffect/LifeMeshGlow", "BuffProjectile",
            "BuffEffect/LifeMuzzleBig", "BuffHit", skillConfig);
    }

    public void CreateHallowEffectObject(CharacterBattleCtrl cbc, Vector3 fromViewPos, string projectEffect,
        string projectSound, string hitEffect, string hitSound, string hallowId)
    {
        // A viewport z of 0 means zero distance from the camera, so the projectile starts at the
        // camera itself. Over 0.5 s it flies to where the target stood at call time, then spawns a
        // hit effect that lasts 2 s, and only then applies the hallow.
        var startPos = Camera.main.ViewportToWorldPoint(fromViewPos);
        GameObject projectGO = ResourceMgr.CreateEffect(projectEffect, startPos);
        SoundManager.Create2DAudio(projectSound);
        projectGO.transform.DOMove(cbc.transform.position, 0.5f).OnComplete(() =>
        {
            Destroy(projectGO);
            GameObject hitGo = ResourceMgr.CreateEffect(hitEffect, cbc.transform.position);
            SoundManager.Create2DAudio(hitSound);
            Destroy(hitGo, 2);
            // BuffEffect
            CreateHallowBuffToTarget(cbc, hallowId);
        });
    }

    public void CreateHallowEffectObject(CharacterBattleCtrl cbc, Vector3 fromViewPos, string projectEffect,
        string projectSound, string hitEffect, string hitSound, SkillConfig skillConfig)
    {
        var startPos = Camera.main.ViewportToWorldPoint(fromViewPos);
        GameObject projectGO = ResourceMgr.CreateEffect(projectEffect, startPos);
        SoundManager.Create2DAudio(projectSound);
        // Same flight as the hallow overload, but on arrival it adds the rune buff to the
        // character instead.
        projectGO.transform.DOMove(cbc.transform.position, 0.5f).OnComplete(() =>
        {
            Destroy(projectGO);
            GameObject hitGo = ResourceMgr.CreateEffect(hitEffect, cbc.transform.position);
            SoundManager.Create2DAudio(hitSound);
            Destroy(hitGo, 2);
            // BuffEffect
            cbc.CreateRuneBuff(skillConfig);
        });
    }

    public void CreateHallowBuffToTarget(CharacterBattleCtrl cbc, string hallowId)
    {
        HallowMagicalMgr.EffectTarget(cbc, hallowId);
    }

    /// <summary>
    /// With no target, the nearest one is picked. Otherwise it cycles to the next living enemy
    /// after the current target. Example: 4 enemies with the target at index 1 checks 2, then 3,
    /// then 0. The loop ends because at least one enemy is alive, and a target missing from enemys
    /// starts the search at index 0.
    /// </summary>
    void ChangeTarget()
    {
        CharacterBattleCtrl currentPlayer = CurCtrlPlayer.Value;
        if (currentPlayer != null && !currentPlayer.isDead)
        {
            if (currentPlayer.target == null)
            {
                currentPlayer.ResetNearTarget();
                return;
            }

            int index = enemys.IndexOf(currentPlayer.target.GetComponent<CharacterBattleCtrl>());
            int aliveEn = GetAliveEnemey();
            if (aliveEn > 0)
            {
                CharacterBattleCtrl cbc = null;

                index++;
                cbc = enemys[index++ % enemys.Count];

                while (cbc.isDead)
                {
                    cbc = enemys[index++ % enemys.Count];
                }

                currentPlayer.SetTarget(cbc.gameObject);
            }
        }
    }

    /// <summary>
    /// Equips the first owned prop whose propId matches. GodWeaponChanged is broadcast before
    /// ActiveGodSkill so listeners see the new weapon when the skill fires. Nothing happens if the
    /// prop is not owned.
    /// </summary>
    public void SetGodSkill(string propId)
    {
        var propEquips = FacadeMgr.gameData.props;
        if (FacadeMgr.gameData.ContainProp(propId, 1))
        {
            foreach (var equip in propEquips)
            {
                if (equip.Value.propId.Equals(propId))
                {
                    FacadeMgr.gameData.godBattleData.equipGodWeapon = equip.Value;
                    FacadeMgr.BoardMessage(Commands.GodWeaponChanged, this);
                    FacadeMgr.BoardMessage(Commands.ActiveGodSkill, this);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Collects every owned god prop whose skill group carries either damage tag. Then, through
    /// CreateFrameDo with a 0.3 argument, it equips and fires them one after another.
    /// </summary>
    public void SetAllGodSkill()
    {
        var propEquips = FacadeMgr.gameData.props;
        var gods = new List<EquipData>();
        foreach (var equips in propEquips)
        {
            var prop = equips.Value.GetProp();
            if (prop.isGodProp)
            {
                if (prop.GetSkillGroupConfig().skillTags.Contains(SkillGroupConfig.SkillTag.单体伤害) ||
                    prop.GetSkillGroupConfig().skillTags.Contains(SkillGroupConfig.SkillTag.群体伤害))
                {
                    gods.Add(equips.Value);
                }
            }
        }

        if (gods.Count >= 1)
        {
            Utility.Instance.CreateFrameDo(gods.Count, .3f, (index) =>
            {
                FacadeMgr.gameData.godBattleData.equipGodWeapon = gods[index];
                FacadeMgr.BoardMessage(Commands.GodWeaponChanged, this);
                FacadeMgr.BoardMessage(Commands.ActiveGodSkill, this);
            });
        }
    }

    /// <summary>
    /// A null action is allowed and does nothing for each player.
    /// </summary>
    public void DoAllPlayer(Action<CharacterBattleCtrl> dosomthing)
    {
        players.ForEach(p =>
        {
            dosomthing?.Invoke(p);
        });
    }

    public void DoAllPlayerNoDead(Action<CharacterBattleCtrl> dosomthing)
    {
        // The living players are copied to a list before iterating, so the action can kill or
        // revive characters without disturbing the loop.
        players.Where(x => !x.isDead).ToList().ForEach(p =>
        {
            dosomthing?.Invoke(p);
        });
    }

    public int GetAlivePlayer()
    {
        return players.Count(x => !x.isDead);
    }

    public int GetAliveEnemey()
    {
        return enemys.Count(x => !x.isDead);
    }

    public void DoAllEnemy(Action<CharacterBattleCtrl> dosomthing)
    {
        enemys.ForEach(p =>
        {
            dosomthing?.Invoke(p);
        });
    }
    
    private void OnTrapFinished(object[] parms)
    {
        SimBattleFinishMgr.GetBattleFinish(BattleSceneType).CheckTrapEnd();
    }

    /// <summary>
    /// 是否游戏已经结束
    /// </summary>
    public bool gameIsFinish;

    /// <summary>
    /// Marks the game finished, lets the scene's finish handler run its fail path, then broadcasts
    /// Fail.
    /// </summary>
    public void EndGame()
    {
        gameIsFinish = true;
        SimBattleFinishMgr.GetBattleFinish(BattleSceneType).Fail();
        FacadeMgr.BoardMessage(Commands.Fail, this);
    }

    /// <summary>
    /// The win counterpart of EndGame, also reachable through the GM K key.
    /// </summary>
    public void WinGame()
    {
        gameIsFinish = true;
        SimBattleFinishMgr.GetBattleFinish(BattleSceneType).Win();

        FacadeMgr.BoardMessage(Commands.WIN, this);
    }

    /// <summary>
    /// Each hatred helper checks for a HatredSystemController. When there is none they return null
    /// or 0, or do nothing.
    /// </summary>
    public static CharacterBattleCtrl GetMaxHartedCharacter()
    {
        if (MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>() != null)
            return MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>().GetMaxHatred();
        return null;
    }

    public static double GetHateredValue(CharacterBattleCtrl cbc)
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();

        if (hatController != null)
            return hatController.GetHateredValue(cbc);
        return 0;
    }

    public static void ChangeHateredValue(CharacterBattleCtrl cbc, double value)
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        if (hatController != null)
            hatController.ChangeHatered(cbc, value);
    }

    public static void AddHatredInfo(CharacterBattleCtrl cbc, float value)
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        if (hatController != null)
            hatController.AddHatredInfo(cbc, value);
    }
    //add hate
    public void AddHat(CharacterBattleCtrl cb, double value)
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        if (hatController != null)
            hatController.AddHatredInfo(cb, value);

    }

    public double GetMaxHat()
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        if (hatController == null) return 0;
        return hatController.GetMaxHatredValue();

    }

    public static void ClearHatredInfo(CharacterBattleCtrl cbc)
    {
        var hatController = MonoSingleton<SimBattle>.Instance.Mgr.GetController<HatredSystemController>();
        if (hatController != null)
            hatController.ClearHatredInfo(cbc);
    }

    /// <summary>
    /// Unlike the hatred helpers, this dereferences the listener controller directly, so the battle
    /// system must have created one.
    /// </summary>
    public static AudioListener AudioListener()
    {
        return MonoSingleton<SimBattle>.Instance.Mgr.GetController<BattleAudioLinstenerController>().AudioListener;
    }

    /// <summary>
    /// With no god weapon controller, callers get a new empty dictionary, which they can read like
    /// a real one.
    /// </summary>
    public static Dictionary<EquipData, BattleSkillTimer> GetGodSkillTimers()
    {
        if (MonoSingleton<SimBattle>.Instance.mgr.GetController<GodWeaponStatesController>() == null)
        {
            return new Dictionary<EquipData, BattleSkillTimer>();
        }

        return MonoSingleton<SimBattle>.Instance.Mgr.GetController<GodWeaponStatesController>()
            .GodBattleTimer;
    }

    public void AimTogether()
    {
        FacadeMgr.BoardMessage(Commands.AimTogether, this, CurCtrlPlayer.Value);
    }

    public void FreeAim()
    {
        FacadeMgr.BoardMessage(Commands.FreeAim, this, CurCtrlPlayer.Value);
    }

    /// <summary>
    /// A negative damage value passed to ChangeHp with HitTipType.Heal is how healing is done here.
    /// Example: MAXHP 1000 and percent 0.2 send -200. Dead players are skipped.
    /// </summary>
    public void HealAllHpPercend(float percent)
    {
        foreach (var item in players)
        {
            if (!item.isDead)
                item.ChangeHp(-item.MAXHP * percent, HitTipType.Heal);
        }
    }
    public void HealAllHp(float value)
    {
        foreach (var item in players)
        {
            if (!item.isDead)
                item.ChangeHp(-value, HitTipType.Heal);
        }
    }
    /// <summary>
    /// AP is added to AP.Value directly, without any capping against MAXAP in this method. Dead
    /// players are skipped.
    /// </summary>
    public void HealAllAp(float value)
    {
        foreach (var item in players)
        {
            if (!item.isDead)
                item.AP.Value += value;
        }
    }

    public void HealAllApPercend(float percent)
    {
        foreach (var item in players)
        {
            if (!item.isDead)
                item.AP.Value += item.MAXAP * percent;
        }
    }

    /// <summary>
    /// Gives every player, dead or alive, the controlled player's target. Nothing happens if that
    /// player is dead or has no target.
    /// </summary>
    public void FocusAttack()
    {
        if (CurCtrlPlayer.Value)
        {
            if (CurCtrlPlayer.Value.isDead) return;
            if (CurCtrlPlayer.Value.target == null) return;
            foreach (var cbc in players)
            {
                cbc.SetTarget(CurCtrlPlayer.Value.target);
            }
        }
    }

    public void FreeAttack()
    {
        foreach (var player in players)
        {
            if (player != null)
            {
                player.DoTargetAttack();
            }
        }
    }

    /// <summary>
    /// Stops every non-null player except the one being controlled.
    /// </summary>
    public void Stop()
    {
        foreach (var cbc in players)
        {
            if (cbc != null && cbc != CurCtrlPlayer.Value)
            {
                cbc.Stop();
            }
        }
    }

    public void ActiveGodMode()
    {
        FacadeMgr.BoardMessage(Commands.乌兰迪亚, this);
    }
    /// <summary>
    /// Spawns a player model facing the camera's flattened forward direction. The first entry in
    /// characterDatas becomes the controlled player. The model goes on layer 31, gets a ring marker
    /// 0.2 units up, is tagged "Player", announced, armed and given its start dialog. Dark scenes
    /// add a light, and a search light if prop "657" is owned.
    /// </summary>
    private GameObject CreatePlayerTarget(CharacterData chardata, Vector3 pos)
    {
        GameObject model = ResourceMgr.CreateObj(chardata.characterModelPath, pos);
        if (!chardata.noCombineMesh)
            CombieSkinned.Combine(model);
        
        Vector3 target = Camera.main.transform.forward;
        target.y = 0;
        target = target.normalized;
        model.transform.forward = target;
        var index = characterDatas.IndexOf(chardata);
        CharacterBattleCtrl cb = CreateBattleCtrl(model, chardata, index == 0, GameCampType.Player, false, index);
        
        cb.isPlayer.Value = true;

        Utility.SetLayerWithChildren(model, 31);

       var cycleobj= ResourceMgr.CreateObj("Prefabs/PlayerCycle",model.transform);
       cycleobj.transform.localPosition = Vector3.up * 0.2f;
       cb.cycle = cycleobj;
      
        model.tag = "Player";
        FacadeMgr.BoardMessage(Commands.OnPlayerSpwaned, this, cb);

        CreateWeapon(cb);
     
        cb.ShowStartDialog();

        if (isDark)
        {
            var light = ResourceMgr.CreateObj("Prefabs/PlayerLight", model.transform);
            if (FacadeMgr.gameData.ContainProp("657", 1))
            {
                var sl = ResourceMgr.CreateObj("Prefabs/SearchLight", model.transform);
            }
        }

        EffectMgr.CreateEffectDirectionIsChild("Effects/CreatePlayer", Vector3.zero, model.transform, 2);
        return model;
    }

    /// <summary>
    /// Iterates players, enemies and NPCs, so all three lists must exist when the battle starts.
    /// </summary>
    public void ActiveAllAI()
    {
        foreach (var cbc in players)
        {
            cbc.ActiveAllFunctional(true);
        }

        foreach (var cbc in enemys)
        {
            cbc.ActiveAllFunctional(true);
        }

        foreach (var cbc in npcs)
        {
            cbc.ActiveAllFunctional(true);
        }
    }

    /// <summary>
    /// The old players and character data are removed first, so reloading does not append
    /// duplicates to characterDatas.
    /// </summary>
    public void ReCreateRealBattle()
    {
        RemoveLastCreate();
        GetOnFightCharaDatas();
        CreatePlayerObjs();
    }

    /// <summary>
    /// Enemies are spawned before players. Defend, MemoryDefend, TrapDefend and Dungous spawn no
    /// enemies here because their monsters come later. Trap, Guide and Memory create no NPCs. Every
    /// listed branch ends by broadcasting OnSimBattleFirstInit, and other scene types do nothing.
    /// </summary>
    public void CreateRealBattle()
    {
        if (monsterConfig != null && monsterConfig.MonsterDatas != null && monsterConfig.MonsterDatas.Count > 0)
        {
            maxMonsterGroup = monsterConfig.MonsterDatas.Max(x => x.GroupId);
        }

        if (BattleSceneType == BattleSceneType.Battle || BattleSceneType == BattleSceneType.Training)
        {
            CreateEnemyObjs();
            CreatePlayerObjs();
            GetHallowDatas();
            CreateNPC();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        } 
        else  if (BattleSceneType == BattleSceneType.Trap)
        {
            CreateEnemyObjs();
            CreatePlayerObjs();
            GetHallowDatas();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
        else if (BattleSceneType == BattleSceneType.TrapDefend )
        {
            CreatePlayerObjs();
            GetHallowDatas();
            CreateNPC();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
        else if (BattleSceneType == BattleSceneType.Defend||
                 BattleSceneType == BattleSceneType.MemoryDefend)
        {
            CreatePlayerObjs();
            GetHallowDatas();
            CreateNPC();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
        else if (BattleSceneType == BattleSceneType.RoundBattle)
        {
            CreateEnemyObjs();
            CreatePlayerObjs();
            GetHallowDatas();
            CreateNPC();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }


        else if (BattleSceneType == global::BattleSceneType.Guide)
        {
            CreateEnemyObjs();
            CreatePlayerObjs();
            GetHallowDatas();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
        else if (BattleSceneType == BattleSceneType.Memory)
        {
            CreateEnemyObjs();
            CreatePlayerObjs();
            GetHallowDatas();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
        else if (BattleSceneType == BattleSceneType.Dungous)
        {
            CreatePlayerObjs();
            GetHallowDatas();
            CreateNPC();
            FacadeMgr.BoardMessage(Commands.OnSimBattleFirstInit, this);
        }
    }

    public List<int> simnpcs = new List<int>();
    List<CharacterBattleCtrl> npcs = new List<CharacterBattleCtrl>();

    /// <summary>
    /// NPCs come from three sources: config friends whose condition passes, NPCs saved as on-fight
    /// in game data, and in EditorMode the ids in simnpcs.
    /// </summary>
    public void CreateNPC()
    {
        var point = Utility.GetScreenCenterPointOnGround();

        if (monsterConfig != null && monsterConfig.npcFriend != null)
        {
            foreach (var npc in monsterConfig.npcFriend)
            {
                if (ConditionMgr.CheckCondition(npc.luacondition))
                {
                    CreateNPC(npc.monsterId);
                }
            }
        }

        if (FacadeMgr.gameData.onfightNPC != null)
        {
            foreach (var npc in FacadeMgr.gameData.onfightNPC)
            {
                CreateNPC(npc);
            }
        }

        if (MonoSingleton<SimBattle>.Instance.EditorMode)
        {
            if (simnpcs.Count > 0)
            {
                foreach (var id in simnpcs)
                {
                    CreateNPC(id);
                }
            }
        }
    }
    
    /// <summary>
    /// Wave index, created on first use and disposed with this component. It starts at 0 and is
    /// reset to 0 by Dispose and ResetAllBattleValue.
    /// </summary>
    public IntReactiveProperty currentGroup
    {
        get
        {
            if (incurrentGroup == null)
            {
                incurrentGroup = new IntReactiveProperty().AddTo(this);
            }
        
            return incurrentGroup;
        }
    }
    private IntReactiveProperty incurrentGroup;
    public int maxMonsterGroup;

    /// <summary>
    /// Destroys any existing players, then spawns one character per characterDatas entry through
    /// FrequenceFrameDoStatic with a 0.2 argument. A fresh spawn point is random within 12 units of
    /// the ground under the screen centre, but an already cached Cid reuses its first position. The
    /// first spawned player becomes controlled, and Trap modes move everyone to the CreateArea
    /// position.
    /// </summary>
    private void CreatePlayerObjs()
    {
        if (players != null)
            foreach (var player in players)
            {
                Destroy(player.gameObject);
            }

        players = new List<CharacterBattleCtrl>();
        var point = Utility.GetScreenCenterPointOnGround();
        creator?.Dispose();
        creator = Utility.FrequenceFrameDoStatic(0.2f, characterDatas.Count, (index) =>
        {
            var data = characterDatas[index];
            var circle = Random.insideUnitCircle * 12f;
            Vector3 circleOffset = new Vector3(circle.x, 0f, circle.y);
            Vector3 pos = point + circleOffset;
            pos = GetPos(data.Cid, pos, false);
            var player = CreatePlayerTarget(data, pos).GetComponent<CharacterBattleCtrl>();
            players.Add(player);
            if (index == 0)
            {
                ChangePlayer(player);
            }

            if (BattleSceneType == BattleSceneType.Trap||BattleSceneType == BattleSceneType.TrapDefend)
            {
                players[index].transform.position = AreaMgr.CreateArea.transform.position;
            }
        }).AddTo(this);
    }

    public CharacterBattleCtrl CreateSinglePlayer(CharacterData charData, Vector3 pos)
    {
        return CreatePlayerTarget(charData, pos).GetComponent<CharacterBattleCtrl>();
    }

    #region 生成战斗场景

    /// <summary>
    /// Expects players to be non-null. characterDatas is cleared too, so GetOnFightCharaDatas
    /// refills it from scratch.
    /// </summary>
    void RemoveLastCreate()
    {
        foreach (var player in players)
        {
            Destroy(player.gameObject);
        }

        characterDatas?.Clear();
        players?.Clear();
    }

    /// <summary>
    /// In EditorMode, characters come from testDatas entries marked fight, each with the job's
    /// first skill put in front of its skill names. Otherwise the level's monster group decides:
    /// TeamBattle loads every on-fight slot, and SigleBattle loads only the selected character,
    /// returning early if it is missing.
    /// </summary>
    public void GetOnFightCharaDatas()
    {
        if (characterDatas == null)
        {
            characterDatas = new List<CharacterData>();
        }

        if (EditorMode)
        {
            if (enemyGroup > 0)
                monsterConfig = MonsterConfig.GetGroup(enemyGroup);
            testDatas.ForEach(player => //开始构建角色出战背景
            {
                if (player.fight)
                {
                    CharacterData charData = CharacterData.GetCharacter(player.角色id);
                    charData.Cid = charData.tempId;
                    characterDatas.Add(charData);
                    //description： 添加通用技能职业技能
                    player.技能名.Insert(0, chain.GetALLSkill(charData.battleInfo.job)[0]);
                    charData.battleInfo.SetEquipSkills(CharacterData.SpeicalSkillConditions.ConvertToList(player.技能名));
                    charData.behaviours.AddRange(player.特性);
                }
            });
        }
        else
        {
            enemyGroup = FacadeMgr.gameData.LevelGroupId;
            if (enemyGroup > 0)
            {
                monsterConfig = MonsterConfig.GetGroup(enemyGroup);
                if (monsterConfig.battleControllerType == BattleControllerType.TeamBattle) //多人模式
                {
                    for (int i = 0; i < FacadeMgr.gameData.onfightDatas.Count; i++)
                    {
                        CharacterData data = FacadeMgr.gameData.GetOnFightCharacterData(i);
                        if (data != null)
                        {
                            new AttributeMgr(data);
                            SetBattleSkills(data);
                            characterDatas.Add(data);
                        }
                    }

                }
                else if (monsterConfig.battleControllerType == BattleControllerType.SigleBattle) //单人模式
                {
                    var data = FacadeMgr.gameData.GetCharacterData(FacadeMgr.gameData.sigleFight.Value);
                    if (data == null)
                        return;
                    new AttributeMgr(data);
                    SetBattleSkills(data);
                    characterDatas.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Skill data from the save is loaded first, then the job's first skill is inserted at index 0,
    /// with an empty string and 0 as its other arguments.
    /// </summary>
    private void SetBattleSkills(CharacterData data)
    {
        if (data.battleInfo.EquipsSkills == null)
            data.battleInfo.EquipsSkills = new List<CharacterData.SpeicalSkillConditions>();
        FacadeMgr.gameData.SetSkillData(data);
        data.battleInfo.EquipsSkills.Insert(0,
            new CharacterData.SpeicalSkillConditions(chain.GetALLSkill(data.battleInfo.job)[0], "", 0));
    }

    void CreateWeapon(CharacterBattleCtrl cbc)
    {
        WeaponMgr.GetWeapon(cbc.charData, cbc.gameObject);
    }

    /// <summary>
    /// Builds a friendly NPC from its character config. RandJob picks a job from 0 to 3. Config
    /// skill conditions, when present, override the skill list built here.
    /// </summary>
    private GameObject CreateNPC(long mid)
    {
        var gd = CharacterData.GetCharacter(mid);
        List<string> speicalSkills = new List<string>();
        if (gd.RandJob)
        {
            gd.battleInfo.job = (GameTypes.JobType) Random.Range(0, 4);
        }

        if (gd.RandSkill)
        {
            int skillNum = Random.Range(gd.minSkillNum, gd.maxSkillNum + 1);
            var allSkills = chain.GetALLSkill(gd.battleInfo.job);
            // The candidate pool skips index 0, the job's base skill, and keeps only skills whose
            // quality does not exceed ownerSkillType. Example: a pool of 5 with skillNum 2 draws 2
            // distinct skills, while skillNum 5 or more takes the whole pool. The base skill is
            // then put first.
            var skills = allSkills.GetRange(1, allSkills.Count - 1);
            skills = skills.Where(x =>
                {
                    return (int) SkillGroupConfig.GetConfig(x).quality <= (int) gd.ownerSkillType;
                })
                .ToList();
            string[] array = new string[skills.Count];
            skills.CopyTo(array, 0);
            skills = array.ToList();
            if (skillNum >= skills.Count)
            {
                speicalSkills = skills;
            }
            else
            {
                while (skillNum != 0)
                {
                    var index = Random.Range(0, skills.Count);
                    speicalSkills.Add(skills[index]);
                    skills.RemoveAt(index);
                    skillNum--;
                }
            }

            speicalSkills.Insert(0, allSkills[0]);
        }

        bool isAlly = false;
        // LawfulGood characters add the skills granted by their skill-type props, get the base
        // skill put first, and receive the ally stat boost further down.
        if (gd.camp == GameTypes.GameCampType.LawfulGood)
        {
            var allSkills = chain.GetALLSkill(gd.battleInfo.job);
            if (gd.addProp != null)
            {
                foreach (var item in gd.addProp)
                {
                    var cost= ConfigInfo.GetProp(item.propId);
                    if (cost.propfuc == GameTypes.PropFuc.技能)
                    {
                        speicalSkills.Add(cost.skillname);
                    }
                }
            }
            speicalSkills.Insert(0, allSkills[0]);
            isAlly = true;
        }

        if (gd.SpeicalSkillConditionses.Count > 0)
        {
            gd.battleInfo.SetEquipSkills(gd.SpeicalSkillConditionses);
        }
        else
        {
            gd.battleInfo.SetEquipSkills(CharacterData.SpeicalSkillConditions.ConvertToList(speicalSkills));
        }

        Vector3 pos=Utility.GetRandomPosInArea(AreaMgr.EnemyArea);

        GameObject model = ResourceMgr.CreateObj(gd.characterModelPath, pos);
        model.transform.forward = -model.transform.forward;
        if (!(bool) model.GetComponent<NavMeshAgent>() && !gd.noNav)
            model.AddComponent<NavMeshAgent>();
        if (!gd.noCombineMesh)
            CombieSkinned.Combine(model);
        CharacterBattleCtrl cbc = model.AddComponent<CharacterBattleCtrl>();
        cbc.charData = gd;
        cbc.index = -1;
        cbc.isBoss = false;
        // NPCs get index -1. Their Lua AI defaults to "AI/NPCAI" and is added only if the model
        // lacks one, and their FSM is loaded but disabled. ActiveAllFunctional(false) keeps them
        // idle until ActiveAllAI runs.
        cbc.Init(GameCampType.NPC);
        string luaAI = "AI/NPCAI";
        if (!string.IsNullOrEmpty(gd.luaAIPath))
        {
            luaAI = gd.luaAIPath;
        }
        if (!(bool) model.GetComponent<LuaStateMachine>())
        {
            LuaStateMachine luaAIFsm = model.AddComponent<LuaStateMachine>();
            luaAIFsm.LuaScriptPath = luaAI;
            luaAIFsm.Init();
        }

        cbc.fsm.enabled = false;


        if (string.IsNullOrEmpty(gd.fsmpath))
        {
            cbc.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/AILevel1"));
        }
        else
        {
            cbc.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>(gd.fsmpath));
        }

        cbc.ActiveAllFunctional(false);
        if (!gd.changeCC)
        {
            cbc.cc.radius = 0.6f;
            cbc.cc.center = Vector3.up;
            cbc.cc.height = 2;
        }

        cbc.cc.enabled = true;

        if (cbc.nav)
            cbc.nav.baseOffset = -0.028f;
        Utility.SetLayerWithChildren(model, 31);

        var cycleobj = ResourceMgr.CreateObj("Prefabs/NPCCycle", model.transform);
        cycleobj.transform.localPosition = Vector3.up * 0.05f;
        cbc.cycle = cycleobj;

        CreateWeapon(cbc);
        // Allies get four times MAXHP, MAXAP, ATK and MAG, double RDM and RST, and start at full
        // HP and AP. Example: MAXHP 500 becomes 2000. Their shown level copies the controlled
        // player's level, using 5 when that is 0 and 1 when there is no controlled player.
        if (isAlly)
        {
            cbc.MAXHP *= 4;
            cbc.MAXAP *= 4;
            cbc.APR = 20;
            cbc.Hp.Value = cbc.MAXHP;
            cbc.AP.Value = cbc.MAXAP;

            cbc.ATK *= 4;
            cbc.MAG *= 4;
            cbc.RDM *= 2;
            cbc.RST *= 2;
            cbc.HIT = 400;
            cbc.SPD.Value += 0.5f;
            cbc.MOV.Value += 1f;
            if (CurCtrlPlayer.Value != null)
            {
                cbc.charData.ShowLevel = CurCtrlPlayer.Value.info.level;
                if (cbc.charData.ShowLevel == 0)
                {
                    cbc.charData.ShowLevel=5;
                }
            }
            else
            {
                cbc.charData.ShowLevel = 1;
            }
        }

        model.transform.localScale = Vector3.one * cbc.charData.localScaler;
        npcs.Add(cbc);
        return model;
    }
    
    /// <summary>
    /// The MonsterData entries of the current group, as spawned by CreateEnemyObjs or
    /// CreateNextEnemyObjs.
    /// </summary>
    public List<MonsterData> currentEnemyConfigs=new List<MonsterData>();
    /// <summary>
    /// Defend-mode waves, built in OnStartBattle. currentGroup.Value indexes this list by position.
    /// </summary>
    public List<IGrouping<int, MonsterData>> currentDefendMonsters;

    /// <summary>
    /// Builds an enemy the same way CreateNPC builds an NPC, including the random job and skills.
    /// Boss status comes from monsterData.MonsterLvType, replacing the config's isBoss, so
    /// monsterData is needed here.
    /// </summary>
    private GameObject CreateMonsters(long mid,MonsterData monsterData)
    {
        var gd = CharacterData.GetCharacter(mid);
        List<string> speicalSkills = new List<string>();
        if (gd.RandJob)
        {
            gd.battleInfo.job = (GameTypes.JobType) Random.Range(0, 4);
        }

        if (gd.RandSkill)
        {
            int skillNum = Random.Range(gd.minSkillNum, gd.maxSkillNum + 1);
            var allSkills = chain.GetALLSkill(gd.battleInfo.job);
            var skills = allSkills.GetRange(1, allSkills.Count - 1);
            skills = skills.Where(x =>
                {
                    return (int) SkillGroupConfig.GetConfig(x).quality <= (int) gd.ownerSkillType;
                })
                .ToList();
            string[] array = new string[skills.Count];
            skills.CopyTo(array, 0);
            skills = array.ToList();
            if (skillNum >= skills.Count)
            {
                speicalSkills = skills;
            }
            else
            {
                while (skillNum != 0)
                {
                    var index = Random.Range(0, skills.Count);
                    speicalSkills.Add(skills[index]);
                    skills.RemoveAt(index);
                    skillNum--;
                }
            }

            speicalSkills.Insert(0, allSkills[0]);
        }

        bool isBoss = gd.battleInfo.isBoss;
        isBoss = monsterData.MonsterLvType==MonsterLvType.Boss;
        bool isAlly = false;
        if (gd.camp == GameTypes.GameCampType.LawfulGood)
        {
            var allSkills = chain.GetALLSkill(gd.battleInfo.job);
            foreach (var item in gd.addProp)
            {
                var cost= ConfigInfo.GetProp(item.propId);
                if (cost.propfuc == GameTypes.PropFuc.技能)
                {
                    speicalSkills.Add(cost.skillname);
                }
            }
            speicalSkills.Insert(0, allSkills[0]);
            isAlly = true;
        }

        if (gd.SpeicalSkillConditionses.Count > 0)
        {
            gd.battleInfo.SetEquipSkills(gd.SpeicalSkillConditionses);
        }
        else
        {
            gd.battleInfo.SetEquipSkills(CharacterData.SpeicalSkillConditions.ConvertToList(speicalSkills));
        }

        Vector3 pos;
        GameObject model;
        // A boss spawns at the "BossPoint" object facing opposite to it, or at the CreateArea
        // centre if that object is absent. Other enemies spawn at a random point in EnemyArea
        // facing reversed.
        if (isBoss)
        {
            GameObject go = GameObject.Find("BossPoint");
            if (go)
            {
                pos = go.transform.position;
            }
            else
            {
                pos =AreaMgr.CreateArea.transform.position;
            }
            model = ResourceMgr.CreateObj(gd.characterModelPath, pos);
            if (go)
            {
                model.transform.forward = -go.transform.forward;
            }
            else
            {
                model.transform.forward = -model.transform.forward;
            }
        }
        else
        {
            pos = Utility.GetRandomPosInArea(AreaMgr.EnemyArea);
            model = ResourceMgr.CreateObj(gd.characterModelPath, pos);
            model.transform.forward = -model.transform.forward;
        }

        if (!(bool) model.GetComponent<NavMeshAgent>() && !gd.noNav)
            model.AddComponent<NavMeshAgent>();
        if (!gd.noCombineMesh)
            CombieSkinned.Combine(model);
        // The character is added to enemys, gets its group drop list, goes on layer 30 and is
        // tagged "Enemy".
        CharacterBattleCtrl cbc = CreateBattleCtrl(model, gd, false, GameCampType.Enemy, isBoss, -1, monsterData);
        enemys.Add(cbc);

        cbc.MonsterGroupDropConfigs = monsterData?.monsterDrops;

        cbc.isPlayer.Value = false;
        Utility.SetLayerWithChildren(model, 30);
        var cycleobj= ResourceMgr.CreateObj("Prefabs/EnemyCycle",model.transform);
        cycleobj.transform.localPosition =  Vector3.up * 0.05f;
        cbc.cycle = cycleobj;
        model.tag = "Enemy";

        CreateWeapon(cbc);
        if (isAlly)
        {
            cbc.MAXHP *= 4;
            cbc.MAXAP *= 4;
            cbc.APR = 20;
            cbc.Hp.Value = cbc.MAXHP;
            cbc.AP.Value = cbc.MAXAP;

            cbc.ATK *= 4;
            cbc.MAG *= 4;
            cbc.RDM *= 2;
            cbc.RST *= 2;
            cbc.HIT = 400;
            cbc.SPD.Value += 0.5f;
            cbc.MOV.Value += 1f;
            if (CurCtrlPlayer.Value != null)
            {
                cbc.charData.ShowLevel = CurCtrlPlayer.Value.info.level;
                if (cbc.charData.ShowLevel == 0)
                {
                    cbc.charData.ShowLevel=5;
                }
            }
            else
            {
                cbc.charData.ShowLevel = 1;
            }
           
        }

        model.transform.localScale = Vector3.one * cbc.charData.localScaler;
        return model;
    }


    /// <summary>
    /// Spawns only the monsters of the current group and replaces the enemys list. When enemyGroup
    /// is 0 or less, enemys is left as it was.
    /// </summary>
    void CreateEnemyObjs()
    {
        if (enemyGroup <= 0)
        {
            return;
        }

        enemys = new List<CharacterBattleCtrl>();

        if (monsterConfig.MonsterDatas.Count != 0)
        {
            currentEnemyConfigs =
                monsterConfig.MonsterDatas.Where(x => x.GroupId == currentGroup.Value).ToList();
            maxMonsterGroup = monsterConfig.MonsterDatas.Max(x => x.GroupId);
            for (int i = 0; i < currentEnemyConfigs.Count; i++)
            {
                var data = currentEnemyConfigs[i];
                var obj=CreateMonsters(data.monsterId,data);
            }
        }

    }
    
    /// <summary>
    /// Spawns the current group's monsters without resetting enemys. Each new enemy immediately
    /// receives every enemy hallow buff.
    /// </summary>
    public void CreateNextEnemyObjs()
    {
        
        currentEnemyConfigs =  monsterConfig.MonsterDatas.Where(x => x.GroupId == currentGroup.Value).ToList();
        if (ShowStates)
        {
            enemysShow = new bool[currentEnemyConfigs.Count];
        }
        for (int i = 0; i < currentEnemyConfigs.Count; i++)
        {
            var data = currentEnemyConfigs[i];
            GameObject go= CreateMonsters(data.monsterId,data);

            if (enemysBuff != null && enemysBuff.Count > 0)
            {
                foreach (SkillConfig skill in enemysBuff)
                {
                    CreateHallowBuffToTarget(go.GetComponent<CharacterBattleCtrl>(), skill.SkillModelId);
                }  
            }
        }
        
    }

    
    /// <summary>
    /// 增加怪物数据
    /// </summary>
    /// <param name="data"></param>
    public void AddIntoleftTimes(MonsterData data)
    {
        if (!leftTimes.ContainsKey(data))
        {
            leftTimes.Add(data, new IntReactiveProperty(data.spwanCount).AddTo(this));
        }
    }
    
    /// <summary>
    /// 定时生成素材
    /// </summary>
    /// <param name="monsterData"></param>
    public IDisposable CreateEnemyObjsByTime(MonsterData monsterData)
    {
        AddIntoleftTimes(monsterData);
        if (monsterData.startSwapn)
        {
            Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(_ =>
            {
                CreateMonsterInline(monsterData);
                if (leftTimes.ContainsKey(monsterData)) leftTimes[monsterData].Value--;
            }).AddTo(this);
        }

        var rem = monsterData.spwanCount-(monsterData.startSwapn?1:0);
        return Observable.Interval(TimeSpan.FromSeconds(monsterData.spwanDelayTime)).Take(rem).Subscribe(_ =>
        {
            CreateMonsterInline(monsterData);
            if (leftTimes.ContainsKey(monsterData))
            {
                leftTimes[monsterData].Value--;
                if (leftTimes[monsterData].Value < 0)
                {
                    leftTimes[monsterData].Value = 0;
                }
            }
            
        }).AddTo(this);
    }
    
    /// <summary>
    /// 每波怪物数
    /// </summary>
    public Dictionary<MonsterData,IntReactiveProperty> leftTimes=new Dictionary<MonsterData, IntReactiveProperty>();

    /// <summary>
    /// The level is taken from the highest player level in EditorMode, or from the game data's
    /// MaxLevel otherwise. The spawned enemy gets the enemy hallow buffs and its own OnStartBattle
    /// call, since it missed the broadcast. It is moved to a randomly chosen "RoundPos" object, so
    /// at least one must exist, and then activated.
    /// </summary>
    private void CreateMonsterInline(MonsterData monsterData)
    {
        if (EditorMode)
        {
            avageLevel = players.Max(x => x.info.level);
        }
        else
        {
            avageLevel= FacadeMgr.gameData.MaxLevel();
        }
        Debug.Log("Swpan Enmey");
        GameObject go=CreateMonsters(monsterData.monsterId, monsterData);
        roundPos = GameObject.FindGameObjectsWithTag("RoundPos");
        CharacterBattleCtrl cbc = go.GetComponent<CharacterBattleCtrl>();
        if (enemysBuff != null && enemysBuff.Count > 0)
        {
            foreach (SkillConfig skill in enemysBuff)
            {
                CreateHallowBuffToTarget(cbc, skill.SkillModelId);
            }
        }

        cbc.OnStartBattle(null);
        cbc.transform.position = roundPos[Utility.RollRound(0, roundPos.Length)].transform.position;
        cbc.ActiveAllFunctional(true);
    }
    
    private GameObject[] roundPos;
  
    /// <summary>
    /// Attaches and initialises the battle controller. Non-player characters get Lua AI and a
    /// disabled FSM. Players instead follow isCtrl: when true they run the PlayerCtl FSM, and when
    /// false they run the behaviour tree if configured, Lua AI and the AILevel1 FSM. Dead
    /// characters ignore the switch.
    /// </summary>
    private CharacterBattleCtrl CreateBattleCtrl(GameObject player, CharacterData data, bool isCtrl,GameCampType gameCampType, bool isBoss = false,int index =0
        , MonsterData monsterData = null)
    {
        CharacterBattleCtrl cb = player.AddComponent<CharacterBattleCtrl>();
        cb.charData = data;
        cb.index = index;
        cb.isBoss = isBoss;
        cb.Init(gameCampType, monsterData);
        cb.behaviourType = PlayerBehaviourType.MoveToEnemy;
        string luascriptes = "AI/AI1";
        
        if (!string.IsNullOrEmpty(data.luaAIPath))
        {
            luascriptes = data.luaAIPath;
        }
        if (gameCampType != GameCampType.Player)
        {
            if (!(bool) player.GetComponent<LuaStateMachine>())
            {
                LuaStateMachine luaAIFsm = player.AddComponent<LuaStateMachine>();
                luaAIFsm.LuaScriptPath = luascriptes;
                luaAIFsm.Init();
            }

            cb.fsm.enabled = false;
            if (string.IsNullOrEmpty(data.fsmpath))
            {
                cb.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/AILevel1"));
            }
            else
            {
                cb.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>(data.fsmpath));
            }
        }
        else 
        {
            cb.isCtrl.Subscribe(value =>
            {
                if (cb.isDead)
                    return;

                if (value)
                    //fsm模式
                {
                    if (data.useBehaivourTree)
                        cb.bt.enabled = false;
                    // The FSM is disabled before its template is swapped and enabled afterwards,
                    // so it restarts on the new template.
                    cb.fsm.enabled = false;

                    cb.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/PlayerCtl"));
                    cb.fsm.enabled = true;
                  
                }
                else //bt
                {
                    if (data.useBehaivourTree)
                    {
                        cb.bt.ExternalBehavior =
                            ResourceMgr.Load<ExternalBehavior>(data.btpath);
                        cb.bt.enabled = true;
                    }
                    if (!(bool) player.GetComponent<LuaStateMachine>())
                    {
                        LuaStateMachine luaAIFsm = player.AddComponent<LuaStateMachine>();
                        luaAIFsm.LuaScriptPath = luascriptes;
                        luaAIFsm.Init();
                    }

                    cb.fsm.enabled = false;
                    cb.fsm.SetFsmTemplate(ResourceMgr.Load<FsmTemplate>("FSMTemplate/PlayerAI/AILevel1"));
                    cb.fsm.enabled = true;
                }
                cb.OnShowBattleLine(value);
            });
        }

        cb.ActiveAllFunctional(false);

        if (!data.changeCC)
        {
            cb.cc.radius = 0.6f;
            cb.cc.center = Vector3.up;
            cb.cc.height = 2;
        }

        cb.cc.enabled = true;
        // isCtrl is assigned only when the character has a NavMeshAgent, so without one it keeps
        // its default value.
        if (cb.nav)
        {
            cb.nav.baseOffset = -0.028f;
            cb.isCtrl.Value = isCtrl;
        }

        return cb;
    }

    #endregion
}
