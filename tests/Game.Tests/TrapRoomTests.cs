using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameTypes;

// The trap room, reached by play: a new game made through the menus steps from the start town's board onto the
// trap room's card (Test Trap), whose event loads the trap room scene; the scene's start objects (its SimBattle of
// type Trap) are created as the scene would. There the battle keys after the normal attack (Q, W, E) cast the trap
// skills. Where a skill's animator state runs its behaviours (the dodge's effect, the dig's BattleExcavateProp), the
// test calls them for the state the hero's animator plays, as the engine would.
public class TrapRoomTests
{
    static List<string> errors;

    // A new game on the start town's board (its InGame scene built as the board tests build it).
    static MCS TownBoard()
    {
        errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); };
        return World.EnterBoard();
    }

    // Steps onto the trap room's card; in the room the placement screen's start button is pressed.
    internal static SimBattle EnterTrapRoom(MCS board)
    {
        World.Click(board.allcards[3]);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Trap1", 2000));
        var room = BattleTests.BattleScene(BattleSceneType.Trap);
        Assert.True(EngineLoop.RunUntil(() => room.players != null && room.players.Count == 1, 200));
        BattleTests.StartBattle(room);
        return room;
    }

    static void Press(KeyCode key)
    {
        Input.QueueKeyDown(key);
        EngineLoop.Step();
    }

    // The engine's contact: what enters a trap's trigger (TrapBase.OnTriggerEnter, a private callback).
    static void Touch(TrapBase trap, Collider other)
    {
        typeof(TrapBase).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trap, new object[] { other });
    }

    // Q turns the hero to the mouse and casts the photon (its animator state spawns it along the hero's facing);
    // the room's end point wins the room, and leaving it ends the card's event won.
    [Fact]
    public void The_towns_trap_room_card_leads_into_the_room_where_Q_casts_the_photon_at_the_mouse_and_its_end_returns_to_the_card_won()
    {
        try
        {
            var room = EnterTrapRoom(TownBoard());
            var hero = room.players[0];
            Assert.Empty(room.enemys);
            Assert.Equal(new[] { "Slash", "光子反射", "陷阱躲避" }, hero.skills.Select(s => s.config.Name));
            // the room's camera looks down on it; the mouse points to the hero's right
            Camera.main.transform.position = hero.transform.position + Vector3.up * 20;
            Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
            Input.mousePosition = Camera.main.WorldToScreenPoint(hero.transform.position + Vector3.right * 5);
            Press(KeyCode.Q);
            Assert.True(hero.ani.GetCurrentAnimatorStateInfo(0).IsName("光子反射"));
            Assert.True(Vector3.Distance(Vector3.right, hero.transform.forward) < 0.01f);
            Assert.False(hero.skills[1].canActive);

            new GameObject("EndPoint").AddComponent<TrapEndPoint>().Trigger();
            Assert.True(room.gameIsFinish);
            GameObject.Find("LeftEvent(Clone)").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            World.ConfirmAlert();
            World.WaitBoard();
            Assert.Equal("Won", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // W's dodge: its effect on the hero keeps the room's spikes (a trap giving what it touches a skill config every
    // 1.5 s) from hurting for a second; the next prick hurts, and the dodge is not ready again yet.
    [Fact]
    public void W_dodges_the_spikes_of_a_trap_room_for_a_second()
    {
        try
        {
            var hero = EnterTrapRoom(TownBoard()).players[0];
            var spikes = new GameObject("Spikes").AddComponent<TrapUseSkillConfig>();
            (spikes.skillConfigId, spikes.skipTime) = (new List<string> { "Trap Spikes" }, 1.5f);
            Press(KeyCode.W);
            BattleTests.SkillStateHits(hero, "陷阱躲避", hero);
            EngineLoop.Step();
            Touch(spikes, hero.cc);
            EngineLoop.Step();
            Assert.Equal(hero.MAXHP, hero.Hp.Value);
            EngineLoop.Run((int)(1.6f / EngineLoop.FrameDeltaTime));
            Assert.Equal(hero.MAXHP * 0.9, hero.Hp.Value, 3);
            Assert.False(hero.skills[2].canActive);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The town's glove card gives the dig; in the trap room E digs up the treasure at the hero's feet: ore and wild roots.
    [Fact]
    public void After_the_glove_card_E_digs_up_a_trap_rooms_treasure()
    {
        try
        {
            var board = TownBoard();
            World.Click(board.allcards[7]);
            World.Click(board.allcards[4]);
            var hero = EnterTrapRoom(board).players[0];
            Assert.Equal("探索挖掘", hero.skills[3].config.Name);
            var treasure = new GameObject("Treasure").AddComponent<TrapTreasure>();
            (treasure.DropGroupName, treasure.DropGroupSubName) = ("挖掘", "A");
            treasure.gameObject.AddComponent<SphereCollider>();
            treasure.transform.position = hero.transform.position;
            var ore = FacadeMgr.gameData.GetPropAmount("5101");
            Press(KeyCode.E);
            var state = hero.ani.GetCurrentAnimatorStateInfo(0);
            Assert.True(state.IsName("探索挖掘"));
            new BattleExcavateProp().OnStateEnter(hero.ani, state, 0);
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.GetPropAmount("5101") > ore, 300));
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.GetPropAmount("5113") == 2, 300));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
