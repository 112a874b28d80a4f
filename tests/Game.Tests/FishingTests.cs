using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// Fishing in a 3-D search area. No Animator controller runs on the stand-in engine, so the tests play the
// fishing states as the controller would: each state behaviour's OnStateEnter, OnStateUpdate each frame, then
// OnStateExit, moving on when the FishingState parameter the behaviours set says so.
public class FishingTests
{
    static readonly int FishingState = Animator.StringToHash("FishingState");

    // A game in progress entered into a search area scene with the objects the scene holds: the camera rig,
    // the start point and the area's HUD (NormalSearchSystem, dark or not), which spawns the player and its controllers;
    // carrying: a prop the player owns on entering.
    internal static (List<string> errors, NormalSearchSystem area) EnterSearchArea(bool dark = false, string carrying = null)
    {
        var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        if (carrying != null)
        {
            FacadeMgr.gameData.AddEquipByConfig(carrying, 1, true, false);
        }
        FacadeMgr.gameData.AddSingleFightCharacter(FacadeMgr.gameData.mapCharacterInfos.Values.First());
        FacadeMgr.sceneMgr.LoadSceneAsync("SearchArea");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SearchArea", 1000));
        var rig = new GameObject("CameraRig");
        rig.SetActive(false);
        rig.AddComponent<FinshCameraFollow>();
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.SetParent(rig.transform);
        cam.AddComponent<Camera>();
        cam.AddComponent<PostProcessingBehaviour>();
        rig.SetActive(true);
        new GameObject("StartPoint") { tag = "StartPoint" };
        var hud = new GameObject("NormalSearchSystem");
        hud.SetActive(false);
        var area = hud.AddComponent<NormalSearchSystem>();
        area.icon = new GameObject("Icon").AddComponent<Image>();
        area.name = new GameObject("Name").AddComponent<Text>();
        area.exp = new GameObject("Exp").AddComponent<Image>();
        area.lv = new GameObject("Lv").AddComponent<Text>();
        area.expText = new GameObject("ExpText").AddComponent<Text>();
        area.leaveButton = new GameObject("Leave").AddComponent<Button>();
        area.isDarkArea = dark;
        hud.SetActive(true);
        EngineLoop.Step();
        return (errors, area);
    }

    static int Amount(string propId)
    {
        return FacadeMgr.gameData.props.Values.Where(p => p.propId == propId).Sum(p => p.num);
    }

    // One Animator state: enter, update once a frame until the FishingState parameter moves off the value it
    // entered with (or the frames run out), exit. normalizedTime is what the clip's progress would be; eachFrame
    // runs before each frame (the player's input).
    static void Play(Animator ani, StateMachineBehaviour state, int frames = 1, float normalizedTime = 0, System.Action eachFrame = null)
    {
        object info = new AnimatorStateInfo();
        typeof(AnimatorStateInfo).GetField("m_NormalizedTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, normalizedTime);
        var stateInfo = (AnimatorStateInfo)info;
        state.OnStateEnter(ani, stateInfo, 0);
        int entered = ani.GetInteger(FishingState);
        for (int i = 0; i < frames && ani.GetInteger(FishingState) == entered; i++)
        {
            eachFrame?.Invoke();
            EngineLoop.Step();
            state.OnStateUpdate(ani, stateInfo, 0);
        }
        state.OnStateExit(ani, stateInfo, 0);
    }

    static T State<T>(System.Action<T> set = null) where T : StateMachineBehaviour, new()
    {
        var s = new T();
        set?.Invoke(s);
        return s;
    }

    // At the water's edge the trigger's button starts fishing; the rod comes out, a fish bites, a click hooks
    // it, a plain (普通) fish needs no tension game, and the end of the catch drops the fish, which flies
    // into the bag by itself; the catch is counted once.
    [Fact]
    public void A_catch_through_the_fishing_states_adds_the_fish_of_its_quality_and_counts_once()
    {
        try
        {
            var (errors, area) = EnterSearchArea();
            var shore = new GameObject("Shore");
            shore.AddComponent<SetFishDropConfig>().fishSubGroup = "A";
            var water = new GameObject("Water").AddComponent<FishTrigger>();
            EngineLoop.Step();
            var ani = area.player.ani;
            var rod = area.GetCtrl<FishMgrCtrl>().fishRod;
            int fish = Amount("5150");

            water.OnTriggerEnter(area.player.GetComponent<Collider>() ?? area.player.gameObject.AddComponent<CapsuleCollider>());
            area.triggerButton.onClick.Invoke();
            Assert.Equal(1, ani.GetInteger(FishingState));

            Play(ani, State<FishRotationToSea>(), 5);
            Play(ani, State<ShowRod>(s => { s.enter = true; s.active = true; }));
            Assert.True(rod.activeSelf);
            Play(ani, State<FishBite>(s => { s.range = new Vector2(0.1f, 0.2f); s.intName = "FishingState"; s.intvalue = 2; }), 50);
            Assert.Equal(2, ani.GetInteger(FishingState));
            Input.QueueMouseButtonDown(0);
            Play(ani, State<FishBiting>(s => s.timeSplitRange = new Vector2(1, 1)), 50);
            Assert.Equal(3, ani.GetInteger(FishingState));
            Play(ani, State<FishPullAcc>(), 5);
            Assert.Equal(5, ani.GetInteger(FishingState));
            Assert.Equal(QualityType.普通, area.currentDrop.config.quality);
            Assert.Equal("5150", area.currentDrop.config.Id);

            Play(ani, State<FinshFishing>(s => s.addAward = true), 3, 0.95f);
            Play(ani, State<ShowRod>(s => { s.enter = false; s.active = false; }));
            Assert.Equal(0, ani.GetInteger(FishingState));
            Assert.False(rod.activeSelf);
            EngineLoop.Run(300);

            Assert.Equal(fish + 1, Amount("5150"));
            Assert.Equal(1, FacadeMgr.gameData.FishingTime);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The exit's button asks first; confirming collects the drops still lying on their labels and, two
    // seconds later, goes back to the board (InGame).
    [Fact]
    public void Leaving_through_the_exit_credits_the_drops_left_lying_and_returns_to_the_board()
    {
        try
        {
            var (errors, area) = EnterSearchArea();
            int swords = Amount("5102");
            MonoSingleton<PropDropCtrl>.Instance.CreateFishDrop(
                new List<DropConfig.DropPropConfig> { new DropConfig.DropPropConfig("5102", 1) }, area.player.transform);
            EngineLoop.Run(5);
            var exit = new GameObject("Exit").AddComponent<ExitTrigger>();
            exit.OnTriggerEnter(area.player.GetComponent<Collider>() ?? area.player.gameObject.AddComponent<CapsuleCollider>());
            area.triggerButton.onClick.Invoke();
            Assert.Equal(swords, Amount("5102"));

            FacadeMgr.uiMgr.alert.oneButton.onClick.Invoke();
            Assert.Equal(swords + 1, Amount("5102"));
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 1000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // A finer (优秀) fish has to be pulled in: left alone the line slackens and the fish gets away (6); a click
    // each frame raises the tension bar to its target (5), and the catch drops that finer fish.
    [Fact]
    public void A_better_fish_is_caught_only_by_pulling_the_line_taut_in_the_tension_game()
    {
        try
        {
            var (errors, area) = EnterSearchArea();
            new GameObject("Shore").AddComponent<SetFishDropConfig>().fishSubGroup = "B";
            EngineLoop.Step();
            var ani = area.player.ani;
            var bar = Lorsario.Scripts.OtherSystem.FishBiteEnergy.Instance;
            int fish = Amount("5151");
            FishPullAcc Pull() => State<FishPullAcc>(s =>
            {
                s.targetValueRange = new Vector2(100, 0);
                s.tensionRange = new Vector2(40, 40);
                s.decayRange = new Vector2(500, 500);
            });

            ani.SetInteger(FishingState, 3);
            Play(ani, Pull(), 50);
            Assert.Equal(6, ani.GetInteger(FishingState));
            Assert.Equal(QualityType.优秀, area.currentDrop.config.quality);
            EngineLoop.Run(20);

            ani.SetInteger(FishingState, 3);
            Play(ani, Pull(), 50, eachFrame: () => Input.QueueMouseButtonDown(0));
            Assert.Equal(5, ani.GetInteger(FishingState));
            Assert.Equal("100", bar.value.text);
            Play(ani, State<FinshFishing>(s => s.addAward = true), 3, 0.95f);
            EngineLoop.Run(300);
            Assert.Equal(fish + 1, Amount("5151"));
            Assert.False(bar.gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The bait the cast flings from the rod (a FishingBait, started as the cast spawns it) jumps onto what its
    // downward raycast meets (the shore's collider box): on water it floats (its FishState 1); on land the player
    // can't fish there.
    [Fact]
    public void The_cast_bait_floats_on_water_and_on_land_the_player_cannot_fish()
    {
        try
        {
            var (errors, area) = EnterSearchArea();
            var below = new GameObject("Shore") { layer = LayerMask.NameToLayer("Water") }.AddComponent<BoxCollider>();
            below.transform.position = area.player.transform.TransformPoint(new Vector3(0, -1, 5));
            below.size = new Vector3(20, 1, 20);
            FishingBait Cast()
            {
                var go = new GameObject("Bait");
                go.SetActive(false);
                go.AddComponent<Animator>();
                var bait = go.AddComponent<FishingBait>();
                bait.distanceRange = new Vector2(4, 6);
                bait.jumpTime = 0.5f;
                go.SetActive(true);
                EngineLoop.Run(40);
                return bait;
            }

            var floating = Cast();
            Assert.Equal(1, floating.ani.GetInteger("FishState"));
            Assert.Equal(-0.5f, floating.transform.position.y, 3);

            below.gameObject.layer = 0;
            area.player.ani.SetInteger(FishingState, 1);
            Assert.Equal(0, Cast().ani.GetInteger("FishState"));
            Assert.True(area.player.ani.GetCurrentAnimatorStateInfo(0).IsName("CantFish"));
            Assert.Equal(0, area.player.ani.GetInteger(FishingState));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
