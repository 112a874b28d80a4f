/*
 * Opens quest, book, codex, pointer, message and altar screens through the same paths the game
 * uses: UI manager calls, FSM actions run by QuestTests and CardEventTests helpers, and prop use.
 * It then reads their visible Text, Toggle and UIEffect state. Each test starts from
 * QuestTests.StartGame or CardEventTests.StartOnCard and asserts on that helper's error list.
 * Shown, Listed and Item read only the active children of the tracker and log layouts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Coffee.UIEffects;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The quest tracker and log, books, the codex, pointers, messages and bubbles, and the Moon altar, opened as the program opens them.
public class QuestMoreTests
{
    [Fact]
    public void The_tracker_shows_at_most_three_traced_quests_and_the_logs_toggle_untraces_one()
    {
        try
        {
            QuestTests.StartGame();
            var gd = FacadeMgr.gameData;
            // Each quest is added at stage 0. All four start traced, since the tracker still shows
            // three after one is untraced.
            foreach (var q in new[] { "Test Errand", "Test Rumour", "Test Chore A", "Test Chore B" }) gd.AddOrChangeQuestStatus(q, 0);
            var tracker = (QuestSystem)FacadeMgr.uiMgr.OpenUI(SystemType.QuestSystem);
            // Four traced quests give three lines, and the first is Test Errand's Iron Ore
            // objective.
            Assert.Equal(3, Shown(tracker).Count);
            Assert.Contains("Bring two Iron Ore", Shown(tracker)[0]);

            // Clicking the first tracker entry opens the log with that quest picked.
            tracker.layout.GetChild(0).GetComponent<Button>().onClick.Invoke();
            var log = FacadeMgr.uiMgr.GetUI<TaskSystem>(SystemType.TaskSystem);
            Assert.Equal("Test Errand", log.lastPick.name);
            Assert.Equal(4, log.taskRoot.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Assert.Contains("Bring two Iron Ore", log.contents.GetComponentsInChildren<Text>().Last().text);
            Assert.True(log.objectiveLayout.gameObject.activeSelf);

            // Turning off the first log item's toggle untraces Test Errand, and the fourth traced
            // quest fills the tracker back to three.
            log.taskRoot.GetChild(0).Find("Toggle").GetComponent<Toggle>().isOn = false;
            Assert.False(gd.GetTaskTraceState("Test Errand"));
            Assert.Equal(3, Shown(tracker).Count);
            Assert.DoesNotContain(Shown(tracker), t => t.Contains("Iron Ore"));
            // Removing a quest through the event action drops the tracker to two.
            ShopTests.RunAction(new RemoveEventQuest { questId = "Test Chore A" });
            Assert.Equal(2, Shown(tracker).Count);
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Reading_a_book_prop_runs_its_lua_command_which_opens_the_book_with_its_title_and_text()
    {
        try
        {
            QuestTests.StartGame();
            // Using prop 9203 runs its Lua command, which opens BookSystem with the title and
            // text.
            var book = new EquipData { id = FacadeMgr.gameData.GetPropId(), propId = "9203", num = 1 };
            FacadeMgr.gameData.AddEquip(book);
            BagItemInterator.TriggerButtonLogical(book);

            var reader = FacadeMgr.uiMgr.GetUI<BookSystem>(SystemType.BookSystem);
            Assert.Equal("Old Diary", reader.title.text);
            Assert.Equal("Book text", reader.content.text);
            // Frames run before Close is pressed, and the reader must be inactive within the next
            // 200.
            EngineLoop.Run(50);
            reader.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => !reader.gameObject.activeSelf, 200));
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_moon_altar_gives_its_hallow_on_the_first_visit_and_the_hallow_bag_lists_it()
    {
        try
        {
            // The card's start state only opens MoonHallowSystem, yet 9201 is owned afterwards, so
            // opening that screen is what grants the hallow.
            CardEventTests.StartOnCard("Test Altar", new FsmState("开始")
            {
                Actions = new FsmStateAction[] { new OpenUI { uiName = SystemType.MoonHallowSystem } }, Transitions = new FsmTransition[0]
            });
            var gd = FacadeMgr.gameData;
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.MoonHallowSystem).gameObject.activeSelf);
            Assert.True(gd.ContainProp("9201", 1));
            Assert.Equal(CardEventType.Moon, gd.currentPickHallowType);
            Assert.Equal("9201", gd.GetCurrentNodeHallow());

            // The hallow bag lists only 9201, and pressing its entry closes the bag.
            var bag = (BagEquipHallowSystem)FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipHallowSystem);
            EngineLoop.Run(20);
            Assert.Equal(new[] { "9201" }, bag.baglayout.GetComponentsInChildren<HallowBagInterator>().Select(i => i.data.Value.propId));
            bag.baglayout.GetComponentInChildren<HallowBagInterator>().btn.onClick.Invoke();
            Assert.False(bag.gameObject.activeSelf);
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_logs_finished_and_failed_tabs_list_those_quests_and_show_the_picked_ones_stage()
    {
        try
        {
            QuestTests.StartGame();
            var gd = FacadeMgr.gameData;
            // Going by the tabs they later appear under, stage 1 counts as finished and -1 as
            // failed. Test Rumour at 0 stays in progress.
            foreach (var (q, s) in new[] { ("Test Rumour", 0), ("Test Chore A", 0), ("Test Chore A", 1), ("Test Chore B", 0), ("Test Chore B", -1) })
                gd.AddOrChangeQuestStatus(q, s);
            var log = (TaskSystem)FacadeMgr.uiMgr.OpenUI(SystemType.TaskSystem);
            Assert.Equal(new[] { "Test Rumour" }, Listed(log));

            log.transform.Find("Finished").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { "Test Chore A" }, Listed(log));
            // Finished quests hide their trace toggle.
            Assert.False(Item(log, "Test Chore A").Find("Toggle").gameObject.activeSelf);
            Assert.EndsWith("Done\n", log.contents.GetComponentsInChildren<Text>().Last().text);
            // Each tab label carries its count of one quest.
            Assert.Equal(new[] { "In progress (1)", "Finished (1)", "Failed (1)" },
                new[] { "Processing", "Finished", "Failed" }.Select(n => log.transform.Find(n).GetComponent<Text>().text));

            log.transform.Find("Failed").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { "Test Chore B" }, Listed(log));
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_codex_pages_list_books_enemies_with_their_drops_heroes_and_hallows_those_owned_in_colour()
    {
        try
        {
            QuestTests.StartGame();
            var gd = FacadeMgr.gameData;
            gd.AddEquipByConfig("9203", 1);
            gd.AddEquipByConfig("9201", 1);
            gd.AddCharacter(2001);
            var codex = (GuideBookSystem)FacadeMgr.uiMgr.OpenUI(SystemType.GuideBookSystem);
            // Page opens a codex page, runs three frames for it to fill, and returns the UIEffect
            // items that also carry a Button, which are the entries.
            UIEffect[] Page(int i)
            {
                codex.OpenPage(i);
                EngineLoop.Run(3);
                return codex.systemPage[i].GetComponentsInChildren<UIEffect>().Where(e => e.GetComponent<Button>() != null).ToArray();
            }
            string Name(UIEffect item) => item.transform.Find("Name").GetComponent<Text>().text;
            var books = Page(1);
            // The owned book has effect mode None, that is, it is shown in colour.
            Assert.Equal(new[] { ("Old Diary", EffectMode.None) }, books.Select(b => (Name(b), b.effectMode)));
            Assert.Empty(Page(2));
            // The enemy page has one entry for each character that is neither LawfulGood nor
            // hidden from the book.
            Assert.Equal(CharacterData.characters.Values.Count(c => c.camp != GameTypes.CharacterCamp.LawfulGood && !c.notshowInBook), Page(3).Length);
            var enemies = (EnemySystemPage)codex.systemPage[3];
            // The selected enemy's drop list shows 5101 at 40%.
            Assert.Equal("Hired Knight", enemies.named.text);
            var drop = enemies.Droplayout.GetComponentInChildren<ShowDropRateItem>();
            Assert.Equal("5101", drop.data.Value.Id);
            Assert.Contains("40%", drop.showrate.text);
            Assert.Equal(EffectMode.None, Assert.Single(Page(4)).effectMode);
            // Only the owned 9201 is in colour; 5501 and 9204 are grayscale.
            Assert.Equal(new[] { (ConfigInfo.GetProp("5501").ShowName, EffectMode.Grayscale), (ConfigInfo.GetProp("9201").ShowName, EffectMode.None),
                (ConfigInfo.GetProp("9204").ShowName, EffectMode.Grayscale) },
                Page(5).Select(h => (Name(h), h.effectMode)));
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_pointer_step_points_at_its_tips_target_and_shows_its_hint_for_the_tips_time()
    {
        try
        {
            QuestTests.StartGame();
            // A screen holds the tip (its target button and a hint to show), registered when the screen wakes.
            var screen = new GameObject("Screen");
            screen.SetActive(false);
            var target = new GameObject("Weapon").AddComponent<Button>().transform;
            target.SetParent(screen.transform);
            target.position = new Vector3(40, 20, 0);
            var hint = new GameObject("Hint");
            hint.SetActive(false);
            var tip = screen.AddComponent<PointerTip>();
            (tip.tipName, tip.target, tip.showObj) = (PointerTipType.EquipWeapon, target, hint);
            screen.SetActive(true);

            // Runs a quest state whose only action is ShowPointer for EquipWeapon.
            QuestTests.Run(QuestTests.State("开始", new FsmStateAction[] { new ShowPointer { PointerTipType = PointerTipType.EquipWeapon } }));
            EngineLoop.Run(3);
            // The pointer is spawned under the target at its position, and the hint is switched
            // on.
            var pointer = target.Find("Pointer(Clone)");
            Assert.Equal(target.position, pointer.position);
            Assert.True(hint.activeSelf);
            // Runs the frames that tip.time takes, plus two. Unity's == null is then true for both
            // the pointer and the hint, so both were destroyed.
            EngineLoop.Run((int)(tip.time / EngineLoop.FrameDeltaTime) + 2);
            Assert.True(pointer == null && hint == null);
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_board_message_is_typed_on_the_board_and_head_triggers_bubble_their_line_over_who_enters_a_trap_only_once()
    {
        try
        {
            QuestTests.StartGame();
            // The board the game's screen holds types the message the step sends.
            var board = new GameObject("Board").AddComponent<Text>().gameObject.AddComponent<MessageBoard>();
            QuestTests.Run(QuestTests.State("开始", new FsmStateAction[] { new ShowMessage { messageId = new FsmInt { Value = 930101 } } }));
            Assert.True(EngineLoop.RunUntil(() => board.message.text == Localization.Get(930101), 150));

            // hitLayer is a mask with only the Player layer's bit set.
            var sign = new GameObject("Sign").AddComponent<ShowHeadMessage>();
            (sign.messageId, sign.hitLayer) = (930105, 1 << LayerMask.NameToLayer("Player"));
            var walker = new GameObject("Walker") { layer = LayerMask.NameToLayer("Player") };
            var head = new GameObject("Head").transform;
            head.SetParent(walker.transform);
            // OnTriggerEnter is non-public, so it is called through reflection. The Enemy-layer
            // collider adds nothing, and the Player-layer walker adds the one bubble.
            var enter = typeof(ShowHeadMessage).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
            enter.Invoke(sign, new object[] { new GameObject("Enemy") { layer = LayerMask.NameToLayer("Enemy") }.AddComponent<BoxCollider>() });
            enter.Invoke(sign, new object[] { walker.AddComponent<CapsuleCollider>() });
            var bubble = Assert.Single(Bubbles());
            Assert.Equal(Localization.Get(930105), bubble.Find("Message").GetComponent<Text>().text);
            // The bubble follows the walker's Head child.
            Assert.Same(head, bubble.GetComponent<UIFollow>().target);

            // The one-time trap is bound to the walker. Two triggers add only one bubble, for two
            // in all.
            var trap = new GameObject("Trap").AddComponent<TrapActiveDialog>();
            (trap.message, trap.onetime, trap.bindtarget) = (930101, true, walker.transform);
            trap.OnTrapTriggerEnter(null);
            trap.OnTrapTriggerEnter(null);
            Assert.Equal(2, Bubbles().Count);
            // Runs frames for disappearTime plus 3.5 s, with a margin of five, after which every
            // bubble is gone.
            EngineLoop.Run((int)((trap.disappearTime + 3.5f) / EngineLoop.FrameDeltaTime) + 5);
            Assert.Empty(Bubbles());
            Assert.Empty(QuestTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    /// <summary>
    /// Bubbles are DialogCanvas's direct children named Dialog(Clone).
    /// </summary>
    static List<Transform> Bubbles() => FacadeMgr.uiMgr.DialogCanvas.Cast<Transform>().Where(t => t.name == "Dialog(Clone)").ToList();

    static Transform Item(TaskSystem log, string quest) =>
        log.taskRoot.Cast<Transform>().First(t => t.Find("title").GetComponent<Text>().text.Contains(quest));

    /// <summary>
    /// Listed maps each active log item to the quest name its title contains. A title that matches
    /// none of the three makes First throw.
    /// </summary>
    static List<string> Listed(TaskSystem log) => log.taskRoot.Cast<Transform>().Where(t => t.gameObject.activeSelf)
        .Select(t => new[] { "Test Rumour", "Test Chore A", "Test Chore B" }.First(q => t.Find("title").GetComponent<Text>().text.Contains(q))).ToList();

    /// <summary>
    /// Shown reads the Text of each active tracker line, in layout order.
    /// </summary>
    static List<string> Shown(QuestSystem tracker) =>
        tracker.layout.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToList();
}
