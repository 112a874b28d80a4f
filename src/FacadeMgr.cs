/*
 * Builds the game's managers in a fixed order when the singleton initializes, keeps them in static
 * fields, and offers static helpers that pass message registration and broadcasts on to the
 * message center. Each frame it updates the network manager if one was created and pops the top UI
 * on Escape or right click when allowed. In debug modes it grants cheat resources or saves
 * screenshots. Achievement calls return without effect unless Steam use is enabled and the Steam
 * manager is initialized.
 */
using System;
using UnityEngine;

using BehaviorDesigner.Runtime;
using UniRx;
using DG.Tweening;

using UnityEngine.SceneManagement;

using Steamworks;

public class FacadeMgr : MonoSingleton<FacadeMgr>
{
    public bool UseLocalAssets = true;
    public bool UseNetWorking = false;
    public bool UseXlua = false;

    //下面都是单例
   
    public static MessageCenter messageMgr;
    public static ConnectServer netMgr;
    public static MUIMgr uiMgr;
    public static ResourceMgr resMgr;
    public static ConfigInfo configMgr;
    public static SceneMgr sceneMgr;
    public static LunaMessage netMessageMgr;
    public static LuaSumlator luaMgr;
    public static EffectMgr effectMgr;
    public static Utility utilityMgr;
    public static GameDataMgr gameData;
    public static InputManager inputMgr;
    public static SystemNames systemNames;
    public static QuestTriggerMgr questTriggerMgr;

    private static PlayMakerFSM fsm;
    /// <summary>
    /// Looks for the FSM on the object tagged GUIDE and caches it; if there is none, it creates an
    /// object named EventMgr to host a new one, so the getter always yields a component.
    /// </summary>
    public static PlayMakerFSM eventMgr
    {
        get
        {
            if (fsm == null)
            {
                fsm = GameObject.FindWithTag("GUIDE")?.GetComponent<PlayMakerFSM>();
                if (fsm == null)
                {
                    fsm = new GameObject() { name = "EventMgr" }.AddComponent<PlayMakerFSM>();
                }
            }
            return fsm;
        }
    }
    public static DataTransition dt;
    public static ExpDataCtrl expMgr;
    private static PlayMakerFSM guidefsm;
    /// <summary>
    /// Shares the fsm cache with eventMgr, so it returns whatever eventMgr found or created, and
    /// null only when nothing is cached and no GUIDE-tagged object exists.
    /// </summary>
    public static PlayMakerFSM guideFsm
    {
        get
        {
            if (fsm == null)
            {
                var un = GameObject.FindWithTag("GUIDE");
                if (un != null)
                {
                    fsm = un.GetComponent<PlayMakerFSM>();
                }
            }
            return fsm;
        }
    }


    //功能模块设置
    public bool QuickTest;//直接从中间scene跳过去,用于测试
    public bool Debug;//调试模式允许展示一些debug信息
    public bool ShowOtherInfo;//设置后显示展示一些debug信息，在onGUI展示
    public bool DebugSkills;
    public bool GM;
    public bool isTrail;
    public bool testMap;
    public bool testLocalization;
    public bool useOutputImage;
    public  bool Capture;
    public bool useSteam;

    /// <summary>
    /// canExit gates both the Escape close and the right-click close in Update; cantrightClose
    /// blocks only the right-click close.
    /// </summary>
    public static bool cantrightClose=false;
    public static bool canExit=true;

    protected override void Initialize()
    {

        // Order matters: the message center must exist before StartInit is broadcast, because
        // BoardMessage does nothing while messageMgr is null. InitCompleted goes out only after
        // every manager has been created.
        base.Initialize();
        systemNames = ManagerFactory.CreateManager<SystemNames>();
        systemNames.Initialize();
        messageMgr = ManagerFactory.CreateManager<MessageCenter>();
        messageMgr.Initialize();
        expMgr = ManagerFactory.CreateManager<ExpDataCtrl>();
        expMgr.Initialize();
        BoardMessage(Commands.StartInit, this);
        //创建communitacate管理端口
        if (UseNetWorking)
        {
            netMgr = ManagerFactory.CreateManager<ConnectServer>();
            netMgr.Initialize();
            netMessageMgr = ManagerFactory.CreateManager<LunaMessage>();
            netMessageMgr.Initialize();

        }


        //read configs for ui...
        configMgr = ManagerFactory.CreateManager<ConfigInfo>();
        configMgr.Initialize();
        InitializeAllConfigs();

        //ui管理器
        uiMgr = ManagerFactory.CreateManager<MUIMgr>();
        uiMgr.Initialize();
        resMgr = ManagerFactory.CreateMonoManager<ResourceMgr>(false);
        // The flag is copied once here, so changing UseLocalAssets afterwards does not affect
        // resMgr.
        resMgr.IsLoadLocal = UseLocalAssets;


        effectMgr = ManagerFactory.CreateMonoManager<EffectMgr>(false);

        sceneMgr = MonoSingleton<SceneMgr>.Instance;
        //管理lua
        if (UseXlua)
        {
            luaMgr = ManagerFactory.CreateMonoManager<LuaSumlator>(false);
            ResourceMgr.CreateObj("Prefabs/CoreLua");
        }

        utilityMgr = ManagerFactory.CreateMonoManager<Utility>(false);

        inputMgr = ManagerFactory.CreateManager<InputManager>();
        inputMgr.Initialize();

        BoardMessage(Commands.InitCompleted, this);
    }

    private void InitializeAllConfigs()
    {
        //尽量不和其他任务重叠否则会有问题
        var actions = new Action[]
        {
            ConfigInfo.Instance.ReloadPriceConfigs,
            ConfigInfo.Instance.ReloadSkillConfigs,
            SkillGroupConfig.ReloadSkillGroupConfig,
            ConfigInfo.Instance.ReloadPropConfigs
        };
        int count = 0;
        // count advances by one on each callback: callbacks one to four run the price, skill,
        // skill group and prop reloads in that order, and every later callback returns at once.
        Utility.FrequenceFrameDoStatic(2, 30, this, (x) =>
        {
            if (count >= actions.Length) return;
            actions[count].Invoke();
            count++;
        }).AddTo(this);
    }

    public void LoadGameData()
    {
        gameData = ManagerFactory.CreateManager<GameDataMgr>();
        gameData.Initialize();
    }

    public void LoadSaveData()
    {

        GameSaveMgr.LoadAllGameData(SaveMgrSystem.fileInfo.Value.FullName);
    }
    // Update is called once per frame
    void Update()
    {
        // netMgr is set only when UseNetWorking was on during Initialize, so otherwise nothing is
        // updated here.
        if (netMgr != null)
        {
            netMgr.Update();
        }
        if (uiMgr != null)
        {
            // Escape pops the top UI whenever canExit is true; a right click also requires
            // cantrightClose to be false.
            if (InputManager.GetKeyDown(KeyCode.Escape))
            {
                if (canExit)
                {
                    uiMgr.PopUI();

                }
            }
            if (InputManager.GetMouseButtonDown(1))
            {
                if (canExit && !cantrightClose)
                    uiMgr.PopUI();
            }
        }
        if (GM)
        {
            // Pressing L adds coin, an equipment item, and 100000 money and skill points. It adds
            // energy only while a god battle charge is active, and calls ChangeStima with -999.
            if (InputManager.GetKeyDown(KeyCode.L))
            {
                gameData.ChangeCoin(GameTypes.JobType.战士, 100);
                gameData.AddEquipByConfig("1386", 1000);

                gameData.ChangeCurrency(GameTypes.CurrencyType.Money, 100000);
                gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 100000);
                if (gameData.godBattleData != null && gameData.godBattleData.currentCharging != null)
                {
                    gameData.godBattleData.ChangeEnergy(600);

                }
                gameData.ChangeStima(-999);
            }
        }
        if (Capture)
        {
            if (InputManager.GetKeyDown(KeyCode.P))
            {
                // The name has one-second resolution, so two presses within the same second
                // produce the same file name.
                ScreenCapture.CaptureScreenshot("Screenshot_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");

            }
        }
    }
    //////////////////////////////////Event显示Invoke
    public static void AddMessage(Commands str, object go, DoSomething callback)
    {
        // All four helpers use a null-conditional call, so anything sent before messageMgr is
        // created in Initialize is dropped without notice.
        messageMgr?.RegiseterMessage(str, go, callback);
    }

    public static void AddMessageWhenSceneRemove(Commands str, object go, DoSomething callback)
    {
        messageMgr?.RegiseterMessageOnlyCurrentScene(str, go, callback);
    }

    public static void BoardMessage(Commands str, object go, params object[] prams)
    {
        messageMgr?.BoradCastMessage(str, go, prams);
    }

    public static void RemoveMessage(Commands str, object go)
    {
        messageMgr?.RemoveMessageByTarget(str, go);
    }

    void OnGUI()
    {
        // The statistics labels appear only once gameData exists; the two buttons try unlocking
        // Level_1 and resetting all stats through the methods below.
        if (ShowOtherInfo)
        {
            if (gameData != null)
            {
                GUILayout.Label(gameData?.GameTime.ToString());
                GUILayout.Label(gameData?.KillNum.ToString());
                GUILayout.Label(gameData?.DeadNum.ToString());
                GUILayout.Label(gameData?.BattleWin.ToString());
                GUILayout.Label(gameData?.BattleFail.ToString());
            }
            if (GUILayout.Button("测试成就"))
            {
                UnLockAchievements("Level_1");
            }
            if (GUILayout.Button("重新设置成就"))
            {
                ResetAllStatus();
            }
        }
    }

    public static void ResetAllStatus()
    {
        // Instance is read first, so these static methods need the singleton to exist before they
        // are called.
        if (!Instance.useSteam)
            return;
        if (!SteamManager.Initialized) return;
        // Passing true also clears achievements, and StoreStats sends the reset to Steam.
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.StoreStats();
    }
    public static void UnLockAchievements(string achievementId)
    {
        if (!Instance.useSteam)
            return;
        if (!SteamManager.Initialized) return;
        bool b;
        // Nothing happens when the lookup returns false, and StoreStats runs only if the
        // achievement was still locked, so repeat unlocks make no store call.
        if (SteamUserStats.GetAchievement(achievementId, out b))
        {
            if (!b)
            {
                SteamUserStats.SetAchievement(achievementId);
                SteamUserStats.StoreStats();

            }
        }

    }
}
