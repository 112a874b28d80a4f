/*
 * World prepares a game in progress and hooks the log and the scene loads, so that whenever the
 * game loads "InGame" or "Main" their objects are built in code, and records the last board it
 * built. Its helpers load scenes, wait for a freshly built board, install event FSM templates,
 * click components and confirm the shared alert. NewGame must run first in each test, since it
 * installs the hooks and clears the board and the exceptions. Templates have to be set before the
 * board that uses them loads. WorldMapTests uses these helpers for leaving a finished city,
 * picking a region on the map and choosing the start city.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The world layer's scenes as the editor left them: "Main" (the world map) and "InGame" (the card board), built
// when the game loads them; a game in progress made as the new-game path makes it; the event FSM templates
// (editor assets) built in code and served where the game loads them.
static class World
{
    /// <summary>
    /// City is used as the game's original map and as the name of the first map marker.
    /// </summary>
    public const string City = "梅特拉蒂", Forest = "Forest", Cave = "Cave";

    /// <summary>
    /// Collects every exception logged on any thread since the last NewGame; the tests assert that
    /// it stays empty.
    /// </summary>
    public static readonly List<string> Exceptions = new List<string>();
    /// <summary>
    /// The board made by the most recent BuildInGame; WaitBoard compares against it to notice a new
    /// one.
    /// </summary>
    static MCS built;

    public static void NewGame(string mapRoot, params string[] openedMaps)
    {
        GameHost.BootToLogin();
        // Clearing the board keeps a board from an earlier test from counting as already built.
        built = null;
        Exceptions.Clear();
        Application.logMessageReceivedThreaded += (text, trace, type) =>
        {
            if (type == LogType.Exception) Exceptions.Add(text + trace);
        };
        FacadeMgr.Instance.LoadGameData();
        var data = FacadeMgr.gameData;
        data.InitAllHallows();
        data.SimulatorData(new List<CharacterData>());
        data.stima = new ReactiveProperty<int>(9);
        data.negtive = new ReactiveProperty<int>(0);
        data.orignalMapName = City;
        data.currentMapRootName.Value = mapRoot;
        data.movedMapsCahce.AddRange(openedMaps);
        // The handler runs on every scene load and builds the scene's objects in code each time
        // "InGame" or "Main" becomes loaded.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "InGame") BuildInGame();
            if (scene.name == "Main") BuildMain();
        };
    }

    public static void Load(string scene)
    {
        FacadeMgr.sceneMgr.LoadSceneAsync(scene);
        // Fails the test if the scene has not become active within the limit of 2000 passed to
        // RunUntil.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene, 2000));
    }

    // Loads the board and runs until its depth is built and saved and the flips have played.
    public static MCS EnterBoard()
    {
        FacadeMgr.sceneMgr.LoadSceneAsync("InGame");
        return WaitBoard();
    }

    // Runs until the InGame scene loaded next (already asked for) has built and saved its depth.
    public static MCS WaitBoard()
    {
        var old = built;
        // The board must differ from the one seen before the wait and must have saved its depth,
        // so a board left from an earlier load never satisfies the wait.
        Assert.True(EngineLoop.RunUntil(() => built != old && built.depthSaveData != null, 3000));
        EngineLoop.Run(100);
        // The board built here must also be the one the game registered as current.
        Assert.Same(built, InGameMgr.Board);
        return built;
    }

    // An event template as the editor makes it: an idle start state, the event's actions in "开始".
    public static void Template(string path, params FsmStateAction[] actions)
    {
        // The loaded template asset's fsm is replaced; Idle comes first as the start state, and
        // "开始" is left empty when no actions are passed.
        Resources.Load<FsmTemplate>(path).fsm = new Fsm
        {
            States = new[] { new FsmState("Idle"), new FsmState("开始") { Actions = actions } }
        };
    }

    public static void Click(Component target)
    {
        ((IPointerClickHandler)target).OnPointerClick(new PointerEventData(EventSystem.current));
        EngineLoop.Run(60);
    }

    public static void ConfirmAlert()
    {
        FacadeMgr.uiMgr.alert.oneButton.onClick.Invoke();
    }

    static GameObject Named(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // The child keeps its local transform (worldPositionStays is false).
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        return Named(name, parent).AddComponent<T>();
    }

    static Transform SceneCanvas()
    {
        var canvas = Named("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    // The InGame scene: its canvas with the board (MCS over a 3x3 grid of cards "1".."9", neighbours wired as the
    // editor's FindNeibourd left them), the seeker/position markers, the card and UI cameras and the stamina watcher.
    internal static void BuildInGame()
    {
        var canvas = SceneCanvas();
        Named("Seeker");
        Named("CurrentPos");
        Named("CardCamera").AddComponent<Camera>();
        Named("UICam").AddComponent<Camera>();
        var grid = Named("Grid").transform;

        var go = Named("MCS", canvas);
        // The object stays inactive while components and fields are added, so Unity defers MCS's
        // Awake until the width, height and cards are set.
        go.SetActive(false);
        Child<VerticalLayoutGroup>(go.transform, "TeamHallow");
        Child<Text>(go.transform, "TitleName");
        Child<Text>(go.transform, "CurrentMapName");
        var board = built = go.AddComponent<MCS>();
        board.width = 3;
        board.height = 3;
        for (int i = 1; i <= 9; i++)
        {
            var card = Named(i.ToString(), grid);
            card.SetActive(false);
            // Cards are laid out 100 units apart in rows of three: card 6 has (6-1)%3=2 and
            // -(5)/3=-1, giving (200, -100).
            card.transform.position = new Vector3((i - 1) % 3 * 100, -(i - 1) / 3 * 100, 0);
            card.AddComponent<Image>();
            board.allcards.Add(card.AddComponent<MCSCard>());
        }
        InGameMgr.Board = board;
        // Neighbours are found only once all nine cards exist and the board is registered.
        board.allcards.ForEach(c => c.FindNeibourd());

        var stima = Named("StimaEvent", canvas);
        // The watcher is wired while inactive, for the same reason as the board, and is switched
        // on at the end.
        stima.SetActive(false);
        var watcher = stima.AddComponent<StimaEvent>();
        watcher.warning = Named("Warning", stima.transform);
        watcher.img = Child<Image>(stima.transform, "Image");
        watcher.WarningText = Named("WarningText", stima.transform);

        go.SetActive(true);
        stima.SetActive(true);
    }

    // The Main scene: the map markers (each with its "Sphere" and its editor-found neighbours), the MapManager
    // holding them, the camera rig, the world-map screen, the marker labels and the "MainMapController" FSM.
    internal static void BuildMain()
    {
        var canvas = SceneCanvas();
        var cam = Named("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Named("CamRig");
        Named("Select");

        // Each of the four markers is created inactive with its Sphere child, and is activated
        // only after its neighbours are set.
        var markers = new[] { City, Forest, Cave, "ClosedTown" }.Select(name =>
        {
            var go = Named(name);
            go.SetActive(false);
            Child<MeshRenderer>(go.transform, "Sphere");
            var point = go.AddComponent<MapRootPoint>();
            point.mapName = name;
            return point;
        }).ToList();
        markers[0].isCity = true;
        // Only the city and Forest get neighbour lists: the city reaches Forest, Cave and
        // ClosedTown, and Forest leads back to the city.
        markers[0].nears = new List<MapRootPoint> { markers[1], markers[2], markers[3] };
        markers[1].nears = new List<MapRootPoint> { markers[0] };
        markers.ForEach(m => m.gameObject.SetActive(true));

        Named("MapInfoView", canvas).AddComponent<MapInfoView>();
        var manager = Named("MapManager");
        // The manager is kept inactive until its map and city lists are filled.
        manager.SetActive(false);
        var mm = manager.AddComponent<MapManager>();
        mm.AllMaps.AddRange(markers);
        mm.AllCitys.Add(markers[0]);
        manager.SetActive(true);

        ResourceMgr.CreateUIPrefab("MapSystem/MainMapSystem", canvas);

        var controller = Named("MainMapController");
        controller.SetActive(false);
        // UpdateSelect is the start state; the second test checks that entering a map moves the
        // controller to MapConfirm and that cancelling brings it back.
        controller.AddComponent<PlayMakerFSM>().Fsm = new Fsm
        {
            States = new[] { new FsmState("UpdateSelect"), new FsmState("MapConfirm") { Actions = new FsmStateAction[] { new MapConfirm() } } }
        };
        controller.SetActive(true);
    }
}

public class WorldMapTests
{
    [Fact]
    public void Leaving_the_finished_city_opens_the_neighbour_whose_condition_holds_and_not_the_one_whose_condition_fails()
    {
        try
        {
            // The game starts in the city, and the city is the only map already opened.
            World.NewGame(World.City, World.City);
            World.Template("FSMTemplate/Events/TownSquare");
            // TownSquare has no actions; only TownGate carries the LeaveCity action.
            World.Template("FSMTemplate/Events/TownGate", new LeaveCity());
            var board = World.EnterBoard();

            // allcards[5] is the card named "6", at (200, -100).
            World.Click(board.allcards[5]);
            // Leaving the city ends the board and returns the game to the Main scene.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            EngineLoop.Run(150);

            var data = FacadeMgr.gameData;
            Assert.Contains(World.City, data.overedMapsCaches);
            Assert.Contains(World.Forest, data.movedMapsCahce);
            // Cave is a neighbour of the city too, but it must stay closed.
            Assert.DoesNotContain(World.Cave, data.movedMapsCahce);
            Assert.True(MapManager.Instance.GetMap(World.Forest).isOpen.Value);
            Assert.False(MapManager.Instance.GetMap(World.Cave).isOpen.Value);
            Assert.False(MapManager.Instance.GetMap("ClosedTown").isOpen.Value);
            Assert.True(FacadeMgr.uiMgr.GetUI<ChapterSystem>(SystemType.Charpter).items.ContainsKey(World.Forest));
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Choosing_a_region_and_confirming_loads_its_board_and_cancelling_stays_on_the_map()
    {
        try
        {
            // Both the city and Forest are already opened in this game.
            World.NewGame(World.City, World.City, World.Forest);
            World.Template("FSMTemplate/Events/ForestStart");
            World.Load("Main");
            EngineLoop.Run(50);
            var chapter = FacadeMgr.uiMgr.GetUI<ChapterSystem>(SystemType.Charpter);
            Assert.Equal(2, GameObject.Find("MapInfoView").transform.childCount);

            // Clicking a region's item selects it as the current map root before anything is
            // entered.
            World.Click(chapter.items[World.Forest]);
            Assert.Equal(World.Forest, FacadeMgr.gameData.currentMapRootName.Value);
            chapter.enterBtn.onClick.Invoke();
            EngineLoop.Run(50);
            var content = FacadeMgr.uiMgr.GetUI<ChapterContentSystem>(SystemType.ChapterContentSystem);
            Assert.Equal("Forest", content.MapName.text);

            content.enterMap.onClick.Invoke();
            Assert.Equal("MapConfirm", InGameMgr.MapController.ActiveStateName);
            // The alert's second button cancels, so no board loads.
            FacadeMgr.uiMgr.alert.twoButton.onClick.Invoke();
            EngineLoop.Run(10);
            Assert.Equal("UpdateSelect", InGameMgr.MapController.ActiveStateName);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);

            content.enterMap.onClick.Invoke();
            World.ConfirmAlert();
            // The InGame load has already been requested by the confirm, so WaitBoard is used
            // rather than EnterBoard.
            var board = World.WaitBoard();
            Assert.Equal(World.Forest, board.currentMapConfig.MapName);
            Assert.Equal(World.Forest, FacadeMgr.gameData.currentMapRootName.Value);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_closed_start_city_is_refused_and_an_open_one_starts_the_game_there()
    {
        try
        {
            // With no map root, the game starts from city selection.
            World.NewGame(null);
            // The select screen finds these plain objects and the tagged main camera when it
            // opens.
            new GameObject(World.City);
            new GameObject("ClosedTown");
            var cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            // Entering the city runs this map's active script, the Lua function defined next,
            // which sets the global checked after entering.
            ConfigInfo.GetMapConfig(World.City).ActiveScripts = "StartAtTestCity";
            LuaSumlator.MyLuaEnv.DoString("function StartAtTestCity() startedAt = 'city' end");
            // Cleared so the refused attempt below can be shown to leave it unset.
            FacadeMgr.gameData.orignalMapName = null;

            var ui = (CitySelectSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CitySelect);
            EngineLoop.Run(60);
            var cards = ui.CityRoot.GetComponentsInChildren<EventListener>();
            // Single throws unless exactly one card shows that name.
            EventListener Card(string name) => cards.Single(c => c.transform.Find("Name").GetComponent<Text>().text == name);

            World.Click(Card("ClosedTown"));
            ui.EnterGame.onClick.Invoke();
            World.ConfirmAlert();
            EngineLoop.Run(100);
            // Choosing the closed town keeps the Login scene and shows the localized text with id
            // 90584.
            Assert.Equal("Login", SceneManager.GetActiveScene().name);
            Assert.Null(FacadeMgr.gameData.orignalMapName);
            Assert.Contains(FacadeMgr.uiMgr.DynamiCanvas.GetComponentsInChildren<Text>(), t => t.text == Localization.Get(90584));

            World.Click(Card(World.City));
            ui.EnterGame.onClick.Invoke();
            World.ConfirmAlert();
            Assert.Equal("city", LuaSumlator.MyLuaEnv.Global.Get<string>("startedAt"));
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 2000));
            Assert.Equal(World.City, FacadeMgr.gameData.orignalMapName);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
