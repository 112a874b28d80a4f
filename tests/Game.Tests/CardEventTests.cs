/*
 * Builds a one-card InGame board standing on a given event's card and runs the card's event
 * through DoCardEvent. Each test then steers the event with clicks and frame steps and checks the
 * event machine's active state and the game data. StartEvent does the setup, and the other
 * card-event test classes share it along with errors, WaitForCard and Click. errors collects
 * exceptions and errors logged through a handler StartEvent adds, so each test ends by asserting
 * it is empty. Until turns a frame-bounded wait into an assertion whose message lists those
 * errors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Card events run from CardPointEvent.DoCardEvent on the event machine (FacadeMgr.eventMgr), each test through a row
// of EVENTS.es3 and its shipped template (Assets/Resources/FSMTemplate/Events/<name>.asset): states with the game's
// own actions, moved on by the events the actions send from OnEnter and the screens send from their tween callbacks.
public class CardEventTests
{
    /// <summary>
    /// Map names the map config the board and game data use; Prop is the prop id that several of
    /// these events give, take or expect.
    /// </summary>
    const string Map = "Test Cave", Prop = "5102";

    [Fact]
    public void An_option_grants_its_prop_one_whose_lua_condition_fails_is_hidden_and_the_card_is_marked_finished()
    {
        try
        {
            var card = StartEvent("Test Gift");
            var panel = FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent);
            Assert.True(panel.gameObject.activeSelf);
            // The panel lists just these two options, in this order.
            Assert.Equal(new[] { "1. Open it.", "2. Leave." }, panel.selects.Select(o => o.GetComponentInChildren<Text>().text));

            panel.selects[0].GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Take", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Single(FacadeMgr.gameData.props.Values, p => p.propId == Prop);
            // The panel hides only after its closing animation, so frames are run until it is
            // inactive, up to 500.
            Until(() => !panel.gameObject.activeSelf, 500);
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.AwardsSystem).gameObject.activeSelf);
            // The finish record is keyed by map, depth, node index and event id, matching what
            // StartEvent set: depth 1 and node realIndex 0.
            Assert.True(FacadeMgr.gameData.GetFinishEvent(new FinishInfo { mapName = Map, depth = 1, nodeIndex = 0, eventId = "Test Gift" }));
            Assert.False(card.core.gameObject.activeSelf);

            // Running the event again on the finished card must open no panel and give no second
            // prop.
            card.cardEvent.DoCardEvent(InGameMgr.Board, card);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Single(FacadeMgr.gameData.props.Values, p => p.propId == Prop);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_pick_a_way_draw_sends_its_result_event()
    {
        try
        {
            StartEvent("Test Way");
            // Gold is read after StartEvent, so the 50 checked below comes from the draw alone.
            long money = FacadeMgr.gameData.money.Value;

            Click(WaitForCard<WayCard>());
            Until(() => FacadeMgr.eventMgr.ActiveStateName == "Lucky", 500);
            Assert.Equal(money + 50, FacadeMgr.gameData.money.Value);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_face_down_card_gives_its_prop_and_a_loss_card_takes_one()
    {
        try
        {
            StartEvent("Test Chest");

            Click(WaitForCard<PropCard>());
            // The first card leads to the Loss state; the prop check confirms the face-down card
            // gave 5102.
            Until(() => FacadeMgr.eventMgr.ActiveStateName == "Loss", 1000);
            Assert.Single(FacadeMgr.gameData.props.Values, p => p.propId == Prop);

            EngineLoop.Step();
            Click(WaitForCard<PropCard>());
            Until(() => FacadeMgr.eventMgr.ActiveStateName == "End", 1000);
            // The loss card takes the single 5102 back, leaving none.
            Assert.DoesNotContain(FacadeMgr.gameData.props.Values, p => p.propId == Prop);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_compare_branches_on_gold_and_the_paid_branch_costs_stamina_saves_the_path_and_enters_the_maps_battle()
    {
        try
        {
            var card = StartEvent("Test Toll");
            var gd = FacadeMgr.gameData;
            // With StartEvent's gold the compare takes the Poor branch; stamina reads 4 here, down
            // from the 9 StartEvent set.
            Assert.Equal("Poor", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Equal(4, gd.stima.Value);

            // With 100 gold the second run takes Pay: gold goes from 100 to 0 and stamina from 4
            // to 2.
            gd.money.Value = 100;
            card.cardEvent.DoCardEvent(InGameMgr.Board, card);
            Assert.Equal("Pay", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Equal(0, gd.money.Value);
            Assert.Equal(2, gd.stima.Value);
            Until(() => SceneManager.GetActiveScene().name == "Battle1", 500);
            // Entering the battle records level group 7, the flipping-card flag and Fight as the
            // last active state in the game data.
            Assert.Equal(7, gd.LevelGroupId);
            Assert.True(gd.isFlipingEventCard);
            Assert.Equal("Fight", gd.lastActiveState);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_enemy_preview_rolls_the_groups_monsters_and_a_key_after_the_deal_closes_it_for_the_battle()
    {
        try
        {
            var card = StartEvent("Test Ambush");
            // The rolled enemy group holds only monster 1001.
            Assert.Equal(new[] { 1001 }, FacadeMgr.gameData.confirmedMonster);
            var preview = FacadeMgr.uiMgr.GetUI<ShowMonsterInfoSystem>(SystemType.ShowMonsterInfoSystem);
            // A dismiss during the deal must not close the preview.
            HeroControlTests.Dismiss(); // during the deal: the preview stays open
            Assert.True(preview.gameObject.activeSelf);
            Until(() => preview.canExit, 500);
            // The monster card's amount label shows the rolled count.
            Assert.Equal("X2", Object.FindObjectOfType<MonsterCard>().amountText.text);

            // a key taken while the machine waits elsewhere; the preview met again in the same scene takes its key too
            FacadeMgr.eventMgr.SetState("Lost");
            // This key press arrives while the machine is in Lost, away from the preview; the next
            // DoCardEvent then meets the preview in the same scene.
            Input.QueueKeyDown(KeyCode.Space);
            EngineLoop.Run(2);
            card.cardEvent.DoCardEvent(InGameMgr.Board, card);
            // The second run starts in 开始 and reopens the preview.
            Assert.Equal("开始", FacadeMgr.eventMgr.ActiveStateName);
            Until(() => preview.canExit, 500);
            Input.QueueKeyDown(KeyCode.Space);
            // Within 10 frames of the second key press the machine reaches Fight.
            Until(() => FacadeMgr.eventMgr.ActiveStateName == "Fight", 10);
            Until(() => SceneManager.GetActiveScene().name == "Battle1", 500);
            // Unity's null check makes a destroyed preview count as closed as well as an inactive
            // one.
            Assert.False(preview != null && preview.gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Quest_items_handed_over_in_the_pick_screen_take_the_given_branch_and_are_removed()
    {
        try
        {
            // Two props are given, but only one of them must show up in the pick screen's bag.
            StartEvent("Test Courier", gd => { gd.AddEquipByConfig("9202"); gd.AddEquipByConfig(Prop); });
            var pick = FacadeMgr.uiMgr.GetUI<PickPropSystem>(SystemType.PickPropSystem);
            PickPropInterator item = null;
            // The bag fills only after frames run, so it is polled for up to 50 frames.
            Until(() => (item = pick.baglayout.GetComponentInChildren<PickPropInterator>()) != null, 50);
            Assert.Single(pick.baglayout.GetComponentsInChildren<PickPropInterator>());

            Click(item);
            // withDraw hands over the clicked item: the state becomes Hand and 9202 leaves the
            // inventory.
            pick.withDraw.onClick.Invoke();
            Assert.Equal("Hand", FacadeMgr.eventMgr.ActiveStateName);
            Assert.False(FacadeMgr.gameData.ContainProp("9202", 1));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void An_event_flag_set_by_the_event_steers_its_lua_dispatch()
    {
        try
        {
            StartEvent("Test Bridge");
            Assert.Equal("Cross", FacadeMgr.eventMgr.ActiveStateName);
            // The event's Processed mark on itself is what the flag check reads.
            Assert.True(FacadeMgr.gameData.EventFinished("Test Bridge", EventProcessingType.Processed));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_spring_restores_stamina_once_per_map()
    {
        try
        {
            var card = StartEvent("Test Spring");
            var gd = FacadeMgr.gameData;
            Assert.Equal("Bathe", FacadeMgr.eventMgr.ActiveStateName);
            // Bathing brings stamina from StartEvent's 9 up to the maximum.
            Assert.Equal(gd.MaxStima, gd.stima.Value);

            // A second run on the same map takes Dry instead of Bathe.
            card.cardEvent.DoCardEvent(InGameMgr.Board, card);
            Assert.Equal("Dry", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The quest tests' altar runs the states they give in place of its shipped template.
    internal static MCSCard StartOnCard(string eventId, params FsmState[] states) => StartEvent(eventId, null, states);

    // A game in progress on a one-card board of the InGame scene, standing on the event's card, then DoCardEvent.
    // gives: what the player carries when stepping on the card.
    internal static MCSCard StartEvent(string eventId, System.Action<GameDataMgr> gives = null, FsmState[] states = null)
    {
        // Each call boots afresh; every caller resets the host in its finally block.
        GameHost.BootToLogin();
        errors.Clear();
        // Only exceptions and errors are kept, each with its stack trace appended after a newline.
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + stack);
        };
        // Any previous game data is disposed before LoadGameData makes a new one, so each event
        // starts from fresh props, gold and flags.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        var gd = FacadeMgr.gameData;
        gd.currentMapRootName.Value = Map;
        gd.orignalMapName = Map;
        // Stamina starts at 9; the stamina figures in these tests are measured from this.
        gd.stima = new ReactiveProperty<int>(9);
        // Map and depth 1 match the FinishInfo the gift test looks up.
        gd.CurrentDepth = 1;

        var config = EventConfig.GetEvent(eventId);
        if (states != null)
            Resources.Load<FsmTemplate>(config.EventTemplatePath).fsm = new Fsm { States = states.Prepend(new FsmState("State 1")).ToArray() };

        var boardObject = new GameObject("MCS");
        // Kept inactive, so Awake of components added to it does not run while the fields are
        // filled; it is not activated here.
        boardObject.SetActive(false);
        var board = boardObject.AddComponent<MCS>();
        board.currentMapConfig = ConfigInfo.GetMapConfig(Map);
        var card = new GameObject("1").AddComponent<MCSCard>();
        card.index = 1;
        card.eventConfig = config;
        // Node, save data and the reactive flags mark the card as flipped and seen, with the event
        // as the node's special event.
        card.nodeInfo = new NodeInfo { realIndex = 0, events = { new GameEvent { sepcaleventId = eventId } } };
        card.saveData = new NodeSaveData { index = 1, eventId = eventId, flipd = true, seeked = true };
        card.flip = new ReactiveProperty<bool>(true);
        card.seeked = new ReactiveProperty<bool>(true);
        card.stimaValue = card.gameObject.AddComponent<StimaValue>();
        card.cardEvent = CardEventMgr.CreateCardEvent();
        var core = new GameObject("CardCore");
        core.transform.SetParent(card.transform);
        card.core = core.AddComponent<MCSCardCore>();
        card.core.core = core.AddComponent<Image>();
        var text = new GameObject("Text");
        text.transform.SetParent(core.transform);
        card.core.text = text.AddComponent<Text>();
        // The single card is the only entry in every card list and is both the start point and the
        // current point.
        board.allcards = new List<MCSCard> { card };
        board.cardsCache = new List<MCSCard> { card };
        board.markedCards = new List<MCSCard> { card };
        board.startPoint = card;
        board.curretPoint = new ReactiveProperty<MCSCard>(card);
        InGameMgr.Board = board;
        // These saves are created only after InGameMgr.Board points at the new board.
        board.CreateSave();
        gd.InitAllHallows();
        gd.TryCreateNewMapHallowSave();
        // Standing on a card shows its "enter" button (MCS.CreateLoginButton, run on a step).
        typeof(MCS).GetMethod("CreateLoginButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(board, new object[] { card });

        // gives runs after the game data and board exist but before the event, so what it adds is
        // seen by the event's checks.
        gives?.Invoke(gd);
        card.cardEvent.DoCardEvent(board, card);
        return card;
    }

    // Exceptions and errors the game logs (callbacks log them instead of throwing).
    internal static readonly List<string> errors = new List<string>();

    /// <summary>
    /// On timeout the assertion message is every logged error, joined by newlines.
    /// </summary>
    static void Until(System.Func<bool> done, int frames) => Assert.True(EngineLoop.RunUntil(done, frames), string.Join("\n", errors));

    // The first card of the screen once its deal animation lets it be clicked.
    internal static T WaitForCard<T>() where T : Component
    {
        T card = null;
        // A card counts once its CanvasGroup blocks raycasts; every found component needs a
        // CanvasGroup for this check.
        Until(() => (card = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.GetComponent<CanvasGroup>().blocksRaycasts)) != null, 1000);
        return card;
    }

    /// <summary>
    /// Calls OnPointerClick directly with a fresh event for the current EventSystem; the cast
    /// throws if the component does not handle clicks.
    /// </summary>
    internal static void Click(Component c) => ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current));
}
