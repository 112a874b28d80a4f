/*
 * Drives quests, dialogue, talk, guides, the guide codex, the system wheel and a sun altar through
 * the game's own state-machine actions and UI buttons, then checks the game data and screens they
 * leave behind. Most tests first call StartGame, which reloads the game data, hallows and quests
 * and routes logged errors into the static errors list. They then call Run with machines built by
 * State, and Run must come after StartGame because it loads onto FacadeMgr.eventMgr. The altar
 * test starts through CardEventTests instead and reads that class's error list. Each test ends in
 * GameHost.Reset inside a finally block, so the reset happens even when an assertion throws.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Quests, dialogue and the system wheel, opened as the program opens them: the quest and dialogue actions run in a
// machine on the event/guide FSM (FacadeMgr.eventMgr, which guideFsm shares), built here as its template holds it.
public class QuestTests
{
    [Fact]
    public void A_quest_stage_takes_the_collected_items_and_gives_its_award()
    {
        try
        {
            StartGame();
            var gd = FacadeMgr.gameData;
            // Two of item 5101 are given first, and the asserts after the "1" event expect none of
            // them left and a 5102 in their place.
            gd.AddEquipByConfig("5101", 2);
            // 开始 adds both quests at stage 0, and its "1" transition leads to Done, whose
            // AddEventQuest moves Test Errand to stage 1. That stage change is what the later
            // asserts tie to the item swap and the trace flag.
            Run(State("开始", new FsmStateAction[] { new AddEventQuest { questId = "Test Errand", state = 0 }, new AddEventQuest { questId = "主要任务", state = 0 } }, ("1", "Done")),
                State("Done", new FsmStateAction[] { new AddEventQuest { questId = "Test Errand", state = 1 } }));
            Assert.Equal(0, gd.questStatus["Test Errand"].currentState);
            Assert.True(gd.GetTaskTraceState("Test Errand"));
            Assert.Equal(0, gd.questStatus["主要任务"].currentState);

            // Entering Done runs its AddEventQuest with state 1; the quest's trace state is
            // expected to turn off with it.
            FacadeMgr.eventMgr.SendEvent("1");
            Assert.Equal(1, gd.questStatus["Test Errand"].currentState);
            Assert.False(gd.ContainProp("5101", 1));
            Assert.True(gd.ContainProp("5102", 1));
            Assert.False(gd.GetTaskTraceState("Test Errand"));
            // 300 frames pass before the error check, so callbacks scheduled by the stage change
            // can still log.
            EngineLoop.Run(300);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_quest_whose_condition_an_event_flag_meets_starts_when_the_flag_is_added_and_stays_advanced_on_later_flags()
    {
        try
        {
            StartGame();
            // Only a flag is added here and no AddEventQuest runs, so the quest at stage 0 shows
            // that the flag meeting its condition started it.
            Run(State("开始", new FsmStateAction[] { new AddEvent { EventName = "Test Rumour" } }));
            Assert.Equal(0, FacadeMgr.gameData.questStatus["Test Rumour"].currentState);
            // A later flag, with the condition still met, leaves the advanced quest where it is.
            FacadeMgr.gameData.AddOrChangeQuestStatus("Test Rumour", 1);
            FacadeMgr.gameData.AddEvent("Test Other");
            Assert.Equal(1, FacadeMgr.gameData.questStatus["Test Rumour"].currentState);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_click_on_a_dialogue_line_completes_its_text_and_the_next_moves_the_guide_machine()
    {
        try
        {
            StartGame();
            // Each of the first two states shows a dialogue line with a default FsmInt message id.
            // The clicks on the background are what send Next, moving the machine 开始 → Second →
            // Third.
            Run(State("开始", new FsmStateAction[] { new ShowDialogSystem { messageId = new FsmInt(), hideView = true } }, ("Next", "Second")),
                State("Second", new FsmStateAction[] { new ShowDialogSystem { messageId = new FsmInt(), hideView = true } }, ("Next", "Third")),
                State("Third", new FsmStateAction[0]));
            var dialog = FacadeMgr.uiMgr.GetUI<DialogSystem>(SystemType.DialogSystem);
            // The dialogue's events go to guideFsm, and because it is the same object as eventMgr,
            // eventMgr's active state shows where the clicks led.
            Assert.Same(FacadeMgr.eventMgr, FacadeMgr.guideFsm);
            var bg = EventListener.Get(dialog.Bg.gameObject);
            EngineLoop.Step();

            // The first click only completes the typing of the first line, so the machine stays on
            // 开始; the second click sends Next.
            bg.onClick(new PointerEventData(EventSystem.current));
            Assert.Equal("开始", FacadeMgr.eventMgr.ActiveStateName);
            bg.onClick(new PointerEventData(EventSystem.current));
            Assert.Equal("Second", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Equal(2, FacadeMgr.eventMgr.Fsm.GetFsmInt("AudioName").Value);
            // Once a line has shown in full, one click moves on.
            EngineLoop.Run(500);
            // The text has been fully typed during the 500 frames, so one click is enough to move
            // on to Third.
            bg.onClick(new PointerEventData(EventSystem.current));
            Assert.Equal("Third", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_talk_shows_the_speakers_name_and_the_message_in_their_places()
    {
        try
        {
            StartGame();
            Run(State("开始", new FsmStateAction[] { new OpenTalk { name = "Guard", message = "Halt" } }));
            // The talk screen puts its line in a child named Talk(Clone), whose Name and Content
            // texts carry the speaker and the message.
            var talk = FacadeMgr.uiMgr.GetUI<TalkSystem>(SystemType.Talk).transform.Find("Talk(Clone)");
            Assert.Equal("Guard", talk.Find("Name").GetComponent<Text>().text);
            Assert.Equal("Halt", talk.Find("Content").GetComponent<Text>().text);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_guide_shows_only_when_its_condition_holds_and_types_its_message()
    {
        try
        {
            StartGame();
            // 开始 shows guide 90700 only if the condition string holds. The null assert below
            // relies on GoodDegree being under 5 after StartGame. Guide shows the same message
            // with no condition and opens the tip for system 901.
            Run(State("开始", new FsmStateAction[] { new ShowGuid { messageId = 90700, condition = "CS.FacadeMgr.gameData.GoodDegree >= 5" } }, ("Next", "Guide")),
                State("Guide", new FsmStateAction[] { new ShowGuid { messageId = 90700 }, new OpenSystemTip { systemId = 901 } }));
            Assert.Null(FacadeMgr.uiMgr.GetUI(SystemType.GuideSystem));

            FacadeMgr.eventMgr.SendEvent("Next");
            var guide = FacadeMgr.uiMgr.GetUI<GuideSystem>(SystemType.GuideSystem);
            // The message is typed out over frames, so this waits up to 200 frames for it to equal
            // the configured dialogue text.
            Until(() => guide.message.text == DialogConfig.GetDialog(90700).Message, 200);
            var opened = FacadeMgr.uiMgr.GetUI<NewSystemOpen>(SystemType.OpenSystem);
            Assert.True(opened.gameObject.activeSelf);
            Assert.Equal("Quest Log", opened.name.text);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_guide_tip_opens_the_codex_at_its_guide()
    {
        try
        {
            StartGame();
            Run(State("开始", new FsmStateAction[] { new ShowGuideTip { key = 9903 } }));
            var codex = FacadeMgr.uiMgr.GetUI<GuideBookSystem>(SystemType.GuideBookSystem);
            // The codex's first page is expected to show the guide for key 9903, with two layout
            // buttons.
            var page = (GuideSystemPage)codex.systemPage[0];
            Assert.Equal(2, page.layoutbtns.Count);
            Assert.Equal(new[] { "Hallows", "Altars hold hallows." },
                page.caches.Where(c => c != null).Select(c => c.GetComponent<Text>().text));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_system_wheel_lists_only_entries_whose_condition_holds_and_opens_the_picked_system()
    {
        try
        {
            StartGame();
            FacadeMgr.gameData.AddOrChangeQuestStatus("Test Rumour", 0); // a new game starts with its first quest
            // OpenUI returns the wheel, whose buttonText keeps entries in display order. With
            // GoodDegree still low, Forge's condition fails and it is left out.
            var wheel = (SystemWheelPicker)FacadeMgr.uiMgr.OpenUI(SystemType.SystemWheelPicker);
            Assert.Equal(new[] { "Quest Log", "Training", "Hallows" }, wheel.buttonText.Select(c => c.name));

            EngineLoop.Run(50);
            wheel.create[0].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.TaskSystem).gameObject.activeSelf);
            // The picked system opens at once, while the wheel takes up to 200 frames to close
            // itself.
            Until(() => !wheel.gameObject.activeSelf, 200);

            // At GoodDegree 5, Forge's condition holds, so reopening the wheel lists it second and
            // index 1 now picks Forge.
            FacadeMgr.gameData.GoodDegree = 5;
            wheel = (SystemWheelPicker)FacadeMgr.uiMgr.OpenUI(SystemType.SystemWheelPicker);
            Assert.Equal(new[] { "Quest Log", "Forge", "Training", "Hallows" }, wheel.buttonText.Select(c => c.name));
            EngineLoop.Run(50);
            wheel.create[1].GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.ForgeSystem).gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_sun_altar_gives_its_hallow_on_the_first_visit_and_the_hallow_is_equipped_on_the_node_and_released()
    {
        try
        {
            // The altar is a card event whose machine opens the altar screen; the map's node holds the hallow.
            CardEventTests.StartOnCard("Test Altar", State("开始", new FsmStateAction[] { new OpenUI { uiName = SystemType.SunHallowSystem } }));
            var gd = FacadeMgr.gameData;
            var altar = FacadeMgr.uiMgr.GetUI<SunHallowSystem>(SystemType.SunHallowSystem);
            Assert.True(altar.gameObject.activeSelf);
            // Entering the altar already gave hallow 9201, set the pick type to Sun and placed
            // 9201 on the current node.
            Assert.True(gd.ContainProp("9201", 1));
            Assert.Equal(CardEventType.Sun, gd.currentPickHallowType);
            Assert.Equal("9201", gd.GetCurrentNodeHallow());
            Assert.Null(Resources.Load<Material>("Materials/HallowGlow").GetTexture("_MainTex"));

            // PickHallow toggles the hallow: the first pick takes 9201 off the node (empty
            // string), and the second, 50 frames later, puts it back.
            PickHallow(altar);
            Assert.Equal("", gd.GetCurrentNodeHallow());
            EngineLoop.Run(50);
            PickHallow(altar);
            Assert.Equal("9201", gd.GetCurrentNodeHallow());

            // With 5 skill points, pressing the card's mark and confirming the alert releases
            // 9201. The drop from 5 to 2 shows the release cost 3 points.
            gd.skillPoint.Value = 5;
            altar.hallowSlot.GetComponent<Button>().onClick.Invoke();
            FacadeMgr.uiMgr.GetUI<HallowSystem>(SystemType.HallowSystem).GetComponentInChildren<HallowCard>().mark.GetComponent<Button>().onClick.Invoke();
            FacadeMgr.uiMgr.alert.oneButton.onClick.Invoke();
            Assert.True(gd.IsReleaseHallow("9201"));
            Assert.Equal(2, gd.skillPoint.Value);
            // StartOnCard sets up CardEventTests' log list, so that is the list checked here and
            // not this class's.
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    // Opens the hallow list from the altar's slot and clicks the hallow's card (puts it on the node or takes it off).
    static void PickHallow(SunHallowSystem altar)
    {
        altar.hallowSlot.GetComponent<Button>().onClick.Invoke();
        var list = FacadeMgr.uiMgr.GetUI<HallowSystem>(SystemType.HallowSystem);
        // Five frames run before the list's card is looked up and clicked.
        EngineLoop.Run(5);
        list.GetComponentInChildren<HallowCard>().btn.onClick.Invoke();
        // The list is expected to close itself once a card is picked.
        Assert.False(list.gameObject.activeSelf);
    }

    // A game in progress (as a new game leaves it), with a log watch for exceptions and errors.
    internal static void StartGame()
    {
        GameHost.BootToLogin();
        // errors is static and shared by every test in this class, so it is emptied at each start;
        // otherwise one test's logged errors would fail the next.
        errors.Clear();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            // Only exceptions and errors are kept, with their stack traces, so warnings do not
            // fail a test.
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text + "\n" + stack);
        };
        // Game data from an earlier boot is disposed before the fresh load; the ?. covers the case
        // where there is none.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        // InitAllHallows works on the game data just loaded, so it must follow LoadGameData.
        FacadeMgr.gameData.InitAllHallows();
        QuestConfigInfo.LoadQuests();
        // The game gets a single character, Cid 1, and stamina 9.
        FacadeMgr.gameData.SimulatorData(new List<CharacterData> { new CharacterData { Cid = 1 } });
        FacadeMgr.gameData.stima = new ReactiveProperty<int>(9);
    }

    // Loads the machine onto the event FSM and enters "开始", as an event or a guide is started.
    internal static void Run(params FsmState[] states)
    {
        // A placeholder "State 1" with no actions is the start state, so Fsm.Start runs nothing.
        // SetState then enters 开始 and runs its actions, so every machine passed in needs a state
        // named 开始.
        var template = new FsmTemplate { fsm = new Fsm { States = new[] { new FsmState("State 1") }.Concat(states).ToArray(), StartState = "State 1" } };
        FacadeMgr.eventMgr.SetFsmTemplate(template);
        FacadeMgr.eventMgr.Fsm.Start();
        FacadeMgr.eventMgr.SetState("开始");
    }

    // Exceptions and errors the game logs (callbacks log them instead of throwing).
    internal static readonly List<string> errors = new List<string>();

    /// <summary>
    /// Fails with the logged errors as its message if the condition is not met within the given
    /// number of frames.
    /// </summary>
    static void Until(System.Func<bool> done, int frames) => Assert.True(EngineLoop.RunUntil(done, frames), string.Join("\n", errors));

    /// <summary>
    /// Each (event, target) pair becomes a transition; when no pairs are given, the state has an
    /// empty transition array.
    /// </summary>
    internal static FsmState State(string name, FsmStateAction[] actions, params (string ev, string to)[] transitions) =>
        new FsmState(name) { Actions = actions, Transitions = transitions.Select(t => new FsmTransition(t.ev, t.to)).ToArray() };
}
