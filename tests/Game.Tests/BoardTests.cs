/*
 * Tests the Forest's card board (MCS): building a depth, restoring it from the save, the rules and
 * stamina cost of a step, events that move the hero, finish the map or bring darkness, hallows on
 * nodes, and moving between depths. World starts a new game, maps event templates to the actions a
 * test wants, and enters or waits for the board. Forest() is the usual setup. Snapshot turns a
 * board into one comparable string, so a board rebuilt from the save can be checked card by card.
 * Every test resets GameHost in a finally block and requires World.Exceptions to be empty.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BoardTests
{
    // The Forest's first depth (MAP.es3): a fixed row of cards 4-5-6 on the 3x3 grid and card 2 above 5, shown only
    // when its condition ("false") holds; a step onto 5 costs 2, onto 6 costs 1. Its second depth is a random walk.
    const int PathCost = 2, PathEventCost = 1;

    static MCS Forest()
    {
        // The new game starts in the Forest, with the City passed as the second map.
        World.NewGame(World.Forest, World.City, World.Forest);
        // Only the ForestPath template charges stamina, one point on top of the step's own cost.
        // The dark event stands in for what a step that empties the stamina runs.
        World.Template("FSMTemplate/Events/ForestStart", new LeaveStartPoint());
        World.Template("FSMTemplate/Events/ForestPath", new CostStima { sub = PathEventCost });
        World.Template("FSMTemplate/Events/ForestExit", new LeaveEndPoint());
        World.Template(AppConst.darkeventPath, new DarknessComming());
        return World.EnterBoard();
    }

    static string Snapshot(MCS board)
    {
        // The string is the current card's index followed by each card's index, event, flip, seen
        // and active state, in cardsCache order. Two boards match only when the cards and their
        // order agree.
        return board.curretPoint.Value.index + ":" + string.Join(",", board.cardsCache.Select(c =>
            $"{c.index}/{c.saveData.eventId}/{c.flip.Value}/{c.seeked.Value}/{c.gameObject.activeSelf}"));
    }

    [Fact]
    public void A_built_depth_has_its_cards_and_comes_back_from_the_save_with_the_same_events_and_flips()
    {
        try
        {
            var board = Forest();
            // allcards is zero-based while card indices count from 1, so allcards[4] is card 5.
            Assert.Equal(new[] { 4, 5, 6, 2 }, board.cardsCache.Select(c => c.index));
            Assert.Equal(new[] { "ForestStart", "ForestPath", "ForestExit", "ForestPath" }, board.cardsCache.Select(c => c.saveData.eventId));
            World.Click(board.allcards[4]);
            var before = Snapshot(board);

            var again = World.EnterBoard();
            Assert.NotSame(board, again);
            Assert.Equal(before, Snapshot(again));
            // The save records the step onto card 5 as currentStep 5 of depth 1.
            Assert.Equal(5, FacadeMgr.gameData.GetMapSave(World.Forest).GetDepthInfo(1).currentStep);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_step_must_be_to_a_neighbour_costs_the_card_and_event_stamina_and_opens_only_neighbours_whose_condition_holds()
    {
        try
        {
            var board = Forest();
            var data = FacadeMgr.gameData;
            var start = board.curretPoint.Value;

            // Card 6 is not next to the start card 4, so the click is ignored, and the stamina
            // stays at its starting 9.
            World.Click(board.allcards[5]);
            Assert.Same(start, board.curretPoint.Value);
            Assert.Equal(9, data.stima.Value);

            World.Click(board.allcards[4]);
            Assert.Equal(5, board.curretPoint.Value.index);
            // A step onto card 5 costs PathCost plus the event's 1, so 9 - 2 - 1 = 6.
            Assert.Equal(9 - PathCost - PathEventCost, data.stima.Value);
            Assert.True(board.allcards[4].seeked.Value && board.allcards[4].flip.Value);
            // Card 6 is opened as a neighbour, while card 2 stays hidden because its condition
            // does not hold.
            Assert.True(board.allcards[5].gameObject.activeSelf);
            Assert.False(board.allcards[1].gameObject.activeSelf);

            // The Left button moves back to the start card, and the stamina stays at 6.
            Input.QueueButtonDown("Left");
            EngineLoop.Run(60);
            Assert.Same(start, board.curretPoint.Value);
            Assert.Equal(9 - PathCost - PathEventCost, data.stima.Value);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_transport_event_moves_to_its_other_end_card_and_charges_it_as_a_step()
    {
        try
        {
            var board = Forest();
            // The start card's template is replaced after the board is built, so it takes effect
            // when the start card's event runs.
            World.Template("FSMTemplate/Events/ForestStart", new Transport { A = 3, B = 1 });
            var start = board.curretPoint.Value;
            World.Click(board.allcards[4]);
            World.Click(start);

            FacadeMgr.uiMgr.Canvas.GetComponentInChildren<DoCardLogin>().loginBtn.onClick.Invoke();
            EngineLoop.Run(60);
            // The transport lands on card 2 (allcards[1]), which is shown and marked seen.
            Assert.Equal(2, board.curretPoint.Value.index);
            Assert.True(board.allcards[1].gameObject.activeSelf && board.allcards[1].seeked.Value);
            // Two charges of 3 each: the step onto card 5, and the transport, which is charged
            // like a step. So 9 - 6 = 3.
            Assert.Equal(9 - 2 * (PathCost + PathEventCost), FacadeMgr.gameData.stima.Value);
            Assert.Equal(2, FacadeMgr.gameData.GetMapSave(World.Forest).GetDepthInfo(1).currentStep);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void An_event_that_finishes_the_map_opens_another_and_returns_to_the_world_map_at_the_original_city()
    {
        try
        {
            var board = Forest();
            // The three actions open the Cave, finish the Forest and return to the world map.
            World.Template("FSMTemplate/Events/ForestStart", new OpenMap { MapName = World.Cave }, new OverMap(), new MoveToMain());
            var start = board.curretPoint.Value;
            World.Click(board.allcards[4]);
            World.Click(start);
            FacadeMgr.uiMgr.Canvas.GetComponentInChildren<DoCardLogin>().loginBtn.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            EngineLoop.Run(50);

            var data = FacadeMgr.gameData;
            Assert.Contains(World.Cave, data.movedMapsCahce);
            Assert.Contains(World.Forest, data.overedMapsCaches);
            // The root map is the City again, and the Forest counts as over both in the save and
            // in MapManager.
            Assert.Equal(World.City, data.currentMapRootName.Value);
            Assert.True(MapManager.Instance.GetMap(World.Forest).isOver.Value);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static GameObject HallowView(MCSCard card)
    {
        // Returns the card's first child whose name begins with HallowView, or null if there is
        // none.
        var view = card.transform.Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("HallowView"));
        return view == null ? null : view.gameObject;
    }

    [Fact]
    public void A_hallow_lying_on_a_node_shows_when_its_card_flips_and_moves_with_ChangeCurrentNodeHallow()
    {
        try
        {
            var board = Forest();
            var data = FacadeMgr.gameData;
            var start = board.curretPoint.Value;
            // The view does not exist before the card is flipped.
            Assert.Null(HallowView(board.allcards[4]));

            World.Click(board.allcards[4]);
            Assert.True(HallowView(board.allcards[4]).activeSelf);
            Assert.Equal("ForestHallow", HallowView(board.allcards[4]).GetComponent<UnityEngine.UI.Image>().sprite.name);

            // Clearing the hallow on the current node hides the view again.
            data.ChangeCurrentNodeHallow("", CardEventType.Fool);
            Assert.False(HallowView(board.allcards[4]).activeSelf);
            World.Click(start);
            // The hallow is placed on the start node once the hero stands there again.
            data.ChangeCurrentNodeHallow("ForestHallow", CardEventType.Moon);
            Assert.True(HallowView(start).activeSelf);
            Assert.True(data.IsHallowEffectsTeamInCurrentMap("ForestHallow"));
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_step_that_empties_the_stamina_brings_the_darkness_instead_of_the_card_event()
    {
        try
        {
            var board = Forest();
            var data = FacadeMgr.gameData;
            // Leaves exactly one step's cost of stamina.
            data.stima.Value = PathCost;
            EngineLoop.Run(1);

            World.Click(board.allcards[4]);
            // The step takes the stamina from 2 to 0. The event's extra point is not taken, and
            // darkness and the special battle state are set instead.
            Assert.Equal(0, data.stima.Value);
            Assert.Equal(1, data.darknessComing);
            Assert.Equal(1, data.BattleSpeicalState);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Leaving_by_the_end_card_builds_the_next_depth_and_leaving_by_its_start_card_returns_to_the_saved_one()
    {
        try
        {
            var board = Forest();
            World.Click(board.allcards[4]);
            // Card 6 is the exit. Leaving through it asks for confirmation.
            World.Click(board.allcards[5]);
            World.ConfirmAlert();

            var deeper = World.WaitBoard();
            Assert.Equal(2, FacadeMgr.gameData.CurrentDepth);
            Assert.Equal(4, deeper.cardsCache.Count);
            Assert.Equal(new[] { "ForestStart", "ForestPath", "ForestPath", "ForestExit" }, deeper.cardsCache.Select(c => c.saveData.eventId));
            // Every card after the first is a neighbour of some earlier card, so the random walk's
            // cards are connected in order.
            Assert.True(deeper.cardsCache.Skip(1).All(c => deeper.cardsCache.Take(deeper.cardsCache.IndexOf(c)).Any(p => p.neibourdCards.Contains(c))));

            var start = deeper.curretPoint.Value;
            World.Click(deeper.cardsCache[1]);
            World.Click(start);
            FacadeMgr.uiMgr.Canvas.GetComponentInChildren<DoCardLogin>().loginBtn.onClick.Invoke();
            World.ConfirmAlert();
            var back = World.WaitBoard();
            Assert.Equal(1, FacadeMgr.gameData.CurrentDepth);
            // Depth 1 comes back with the hero on card 6, where it was left.
            Assert.Equal(6, back.curretPoint.Value.index);

            World.Click(back.allcards[4]);
            // Stepping back through card 5 to the start card 4 and running its event leaves for
            // the world map without finishing the Forest.
            World.Click(back.allcards[3]);
            FacadeMgr.uiMgr.Canvas.GetComponentInChildren<DoCardLogin>().loginBtn.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            Assert.DoesNotContain(World.Forest, FacadeMgr.gameData.overedMapsCaches);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // A new game with its hero come to the Forest from the start city's board (which made the city's hallow save),
    // standing at the start of the given depth as its map save holds it.
    static MCS ForestDepth(int depth)
    {
        World.NewGame(World.Forest, World.City, World.Forest);
        CardEventMoreTests.Hero();
        // The City's hallow save is added as its own board would have made it.
        FacadeMgr.gameData.hallowMapSaves.Add(World.City, new HallowMapSave(World.City));
        FacadeMgr.gameData.GetMapSave(World.Forest);
        // The map save places the Forest at the given depth, so the board is built at that depth.
        FacadeMgr.gameData.AddMapSave(new MapSaveData { MapName = World.Forest, currentDepth = depth });
        var board = World.EnterBoard();
        Assert.Equal(depth, FacadeMgr.gameData.CurrentDepth);
        return board;
    }

    // Steps onto each card after the start, in order, and returns the events the steps ran.
    static string[] Walk(MCS board, int count)
    {
        // Stamina is topped up to 30 before each click, so no step empties it and brings the
        // darkness. ToArray runs the clicks in card order.
        return board.cardsCache.Skip(1).Take(count).Select(card =>
        {
            FacadeMgr.gameData.stima.Value = 30;
            World.Click(card);
            return FacadeMgr.gameData.currentPassEvent.EventName;
        }).ToArray();
    }

    [Fact]
    public void The_test_events_lie_on_the_forests_deeper_depths_and_each_runs_when_its_card_is_stepped_on()
    {
        try
        {
            Assert.Equal(new[] { "Test Gift", "Test Way", "Test Chest", "Test Courier", "Test Hoard" }, Walk(ForestDepth(3), 5));
            // Each depth needs a fresh game, so the state is reset between the two walks.
            GameHost.Reset();
            Assert.Equal(new[] { "Test Camp", "Test Shrine", "Test Cache", "Test Fork", "Test Bridge" }, Walk(ForestDepth(4), 5));
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The last depth: the toll is paid once, its battle won returns to the board at the toll's result, the portal
    // leaves for the world map, and the last card ends the Forest.
    [Fact]
    public void On_the_forests_last_depth_the_tolls_battle_returns_to_the_board_once_charged_and_the_last_card_ends_the_map()
    {
        try
        {
            var board = ForestDepth(5);
            var data = FacadeMgr.gameData;
            Assert.Equal(new[] { "Test Spring", "Test Altar", "Test Ambush" }, Walk(board, 3));
            // With 500 money, the toll's battle leaves 400, so the toll costs 100.
            data.money.Value = 500;
            World.Click(board.cardsCache[4]);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Battle1", 2000));
            Assert.Equal(400, data.money.Value);

            // A BattleResult of 0 stands in for a won battle before the board is entered again.
            data.BattleResult = 0;
            var back = World.EnterBoard();
            Assert.Equal("Won", FacadeMgr.eventMgr.ActiveStateName);
            // The toll is not charged again on return, and the board stays in InGame.
            Assert.Equal(400, data.money.Value);
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);

            World.Click(back.cardsCache[5]);
            Assert.Equal("Test Portal", data.currentPassEvent.EventName);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            back = World.EnterBoard();
            World.Click(back.cardsCache[4]);
            // Card 6 is the last card, and stepping on it marks the Forest as over.
            World.Click(back.cardsCache[6]);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000));
            Assert.Contains(World.Forest, data.overedMapsCaches);
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // A new process reads the map table afresh: the group events' ids are empty again (generation fills them).
    [Fact]
    public void A_random_depth_with_group_events_comes_back_from_the_save_in_a_new_process()
    {
        try
        {
            var board = Forest();
            World.Click(board.allcards[4]);
            World.Click(board.allcards[5]);
            World.ConfirmAlert();
            var before = Snapshot(World.WaitBoard());
            // The group events' ids are cleared in the loaded map table. The board must therefore
            // take its events from the save, not from the table.
            foreach (var e in ConfigInfo.GetMapConfig(World.Forest).depths[1].infos.SelectMany(n => n.events).Where(e => e.UseGroupEvent))
                e.sepcaleventId = "";

            Assert.Equal(before, Snapshot(World.EnterBoard()));
            Assert.Empty(World.Exceptions);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
