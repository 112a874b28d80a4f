using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// A new game's hero in its first battle (the Brute), steered by the mouse or left to its own AI.
public class HeroControlTests
{
    // The steered hero (PlayerCtl): a click on the Brute sends it there and it attacks; once the skill has
    // played (the animator's part, emulated), a click on the ground sends it to that point.
    [Fact]
    public void The_steered_hero_attacks_a_clicked_foe_then_walks_to_a_clicked_point()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var battle = Battle();
            var (hero, brute) = (battle.players[0], battle.enemys[0]);
            Assert.True(hero.isCtrl.Value);
            brute.transform.position = hero.transform.position + Vector3.forward * 12;
            Click(brute.transform.position + Vector3.up * 0.5f);
            Assert.Equal(PlayerBehaviourType.MoveToEnemy, hero.behaviourType);
            EngineLoop.Run(5);
            Assert.True(hero.nav.velocity.magnitude > 0);
            Assert.True(EngineLoop.RunUntil(() => hero.PlayerSkilling, 2000));
            Assert.Equal(brute.gameObject, hero.target);
            Assert.Equal("Attack", hero.fsm.ActiveStateName);

            HallowAndSourcesTests.Played(hero);
            // the battle scene's ground (layer 10)
            var ground = new GameObject("Ground") { layer = 10 }.AddComponent<BoxCollider>();
            ground.size = new Vector3(100, 0.1f, 100);
            ground.transform.position = Vector3.down * 0.05f;
            var point = hero.transform.position + Vector3.right * 6;
            Click(point);
            Assert.Equal(PlayerBehaviourType.MoveToPoint, hero.behaviourType);
            Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(hero.transform.position, point) < 1, 1000));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The battle menu's Auto toggle hands a created hero to its job's AI (AI/DefendAI for the knight and the
    // warrior, MageAI, ArcherAI, HealAI), which finds the Brute, walks to it and casts at it.
    [Theory]
    [InlineData(JobType.骑士)]
    [InlineData(JobType.法师)]
    [InlineData(JobType.游侠)]
    [InlineData(JobType.牧师)]
    public void Auto_hands_a_created_hero_of_each_job_to_its_AI_which_walks_to_the_foe_and_casts(JobType job)
    {
        try
        {
            var errors = NewGameTests.StartNewGame(job, "Tester");
            var battle = Battle();
            var (hero, brute) = (battle.players[0], battle.enemys[0]);
            brute.transform.position = hero.transform.position + Vector3.forward * 12;
            Auto();
            EngineLoop.Run(5);
            Assert.Equal(brute.gameObject, hero.target);
            Assert.True(hero.nav.velocity.magnitude > 0);
            Assert.True(EngineLoop.RunUntil(() => hero.PlayerSkilling, 2000));
            Assert.InRange(Vector3.Distance(hero.transform.position, brute.transform.position), 0, 3);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // A steered hero of a ranged job goes up to a clicked foe until its basic attack (Slash) reaches, and it hits.
    [Theory]
    [InlineData(JobType.法师)]
    [InlineData(JobType.游侠)]
    [InlineData(JobType.牧师)]
    public void A_steered_ranged_hero_closes_to_its_basic_attacks_reach_and_its_Slash_hits(JobType job)
    {
        try
        {
            var errors = NewGameTests.StartNewGame(job, "Tester");
            var battle = Battle();
            var (hero, brute) = (battle.players[0], battle.enemys[0]);
            brute.transform.position = hero.transform.position + Vector3.forward * 12;
            Click(brute.transform.position + Vector3.up * 0.5f);
            Assert.True(EngineLoop.RunUntil(() => hero.PlayerSkilling, 2000));
            Assert.InRange(hero.GetDistanceFromTargetBound(), 0, hero.skills[0].config.prepareDistance);
            BattleTests.SkillStateHits(hero, "Slash", brute);
            Assert.True(brute.Hp.Value < brute.MAXHP);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // Escape on the town's board, right clicks (moves) and Escape in a battle, and Escape on the world map leave
    // their HUDs open; in the battle a hit then adds its aggro entry.
    [Fact]
    public void Escape_and_right_clicks_leave_the_HUDs_open_and_a_hit_adds_its_aggro_entry()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); if (scene.name == "Main") World.BuildMain(); };
            World.EnterBoard();
            Escape(SystemType.QuestSystem);
            var battle = Battle();
            var (hero, brute) = (battle.players[0], battle.enemys[0]);
            Click(hero.transform.position + Vector3.right * 2);
            Click(hero.transform.position + Vector3.left * 2);
            Escape(SystemType.BattleHUDSystem, SystemType.HatredSystem, SystemType.HPGrid);
            BattleTests.CastAndHit(hero, 0, brute);
            EngineLoop.Run(5);
            Assert.NotEmpty(FacadeMgr.uiMgr.GetUI<HatredViewSystem>(SystemType.HatredSystem).items);
            new MoveToMain().OnEnter();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            EngineLoop.Run(60);
            Escape(SystemType.QuestSystem, SystemType.Charpter, SystemType.ShowCurrentPosView);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // Escape pressed twice as often as there are HUDs: every other press opens or shuts the options window
    // (GameOptions.Update), and the HUDs stay open.
    static void Escape(params SystemType[] huds)
    {
        for (int i = 0; i < 2 * huds.Length; i++)
        {
            Input.QueueKeyDown(KeyCode.Escape);
            EngineLoop.Step();
            Assert.Equal(i % 2 == 0, GameOptions.Instance.isOptionsWindowShown);
        }
        Assert.All(huds, hud => Assert.True(FacadeMgr.uiMgr.GetUI(hud).gameObject.activeSelf));
    }

    // Escape over an open screen closes that screen alone and shows no options: the bag (the hero sheet's all-props
    // button), the sheet's own bag panel and the hero sheet (the party HUD's icon) close one a press; then, with only
    // the board's HUDs open, Escape shows the options window and hides it again.
    [Fact]
    public void Escape_closes_the_open_screens_one_a_press_and_shows_the_options_only_over_the_HUDs()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); };
            World.EnterBoard();
            ResourceMgr.CreateUIPrefab("PlayerHuds/PlayerHud", FacadeMgr.uiMgr.Canvas);
            EngineLoop.Step();
            Utility.FindChild<Button>(Object.FindObjectOfType<PlayerHudItem>().transform, "Icon").onClick.Invoke();
            EngineLoop.Run(2);
            var team = FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team);
            team.allProps.onClick.Invoke();
            EngineLoop.Run(2);
            var bag = FacadeMgr.uiMgr.GetUI(SystemType.BagInteratorSystem);
            var panel = FacadeMgr.uiMgr.GetUI(SystemType.BagEquipChangeSystem);
            foreach (var (screen, open) in new[] { (bag, false), (panel, false), (team, false), (null, true), (null, false) })
            {
                Input.QueueKeyDown(KeyCode.Escape);
                EngineLoop.Step();
                if (screen != null) Assert.False(screen.gameObject.activeSelf);
                Assert.Equal(open, GameOptions.Instance.isOptionsWindowShown);
            }
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // A right click, then Escape twice (the options window shown and hidden again).
    internal static void Dismiss()
    {
        Input.QueueMouseButtonDown(1);
        EngineLoop.Step();
        for (int i = 0; i < 2; i++)
        {
            Input.QueueKeyDown(KeyCode.Escape);
            EngineLoop.Step();
        }
    }

    // The Brute's battle (group 2602) for the new hero, started.
    internal static SimBattle Battle()
    {
        var battle = NewGameJobsTests.Battle(2602);
        BattleTests.StartBattle(battle);
        return battle;
    }

    // The battle menu's Auto toggle, switched on.
    internal static void Auto()
    {
        GameObject.Find("OtherCtrlButtonMgr(Clone)").transform.Find("Auto").GetComponent<Toggle>().isOn = true;
    }

    // A right click (InputManager.ClickMove) with the mouse over a point of the world.
    static void Click(Vector3 at)
    {
        var cam = Camera.main;
        cam.transform.position = at + new Vector3(0, 10, -10);
        cam.transform.LookAt(at);
        Input.mousePosition = cam.WorldToScreenPoint(at);
        Input.QueueMouseButtonDown(InputManager.ClickMove);
        EngineLoop.Step();
    }
}
