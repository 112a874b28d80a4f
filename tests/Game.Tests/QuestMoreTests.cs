using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The quest tracker and log, books and the Moon altar, opened as the program opens them.
public class QuestMoreTests
{
    [Fact]
    public void The_tracker_shows_at_most_three_traced_quests_and_the_logs_toggle_untraces_one()
    {
        try
        {
            QuestTests.StartGame();
            var gd = FacadeMgr.gameData;
            foreach (var q in new[] { "Test Errand", "Test Rumour", "Test Chore A", "Test Chore B" }) gd.AddOrChangeQuestStatus(q, 0);
            var tracker = (QuestSystem)FacadeMgr.uiMgr.OpenUI(SystemType.QuestSystem);
            Assert.Equal(3, Shown(tracker).Count);
            Assert.Contains("Bring two Iron Ore", Shown(tracker)[0]);

            tracker.layout.GetChild(0).GetComponent<Button>().onClick.Invoke();
            var log = FacadeMgr.uiMgr.GetUI<TaskSystem>(SystemType.TaskSystem);
            Assert.Equal("Test Errand", log.lastPick.name);
            Assert.Equal(4, log.taskRoot.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Assert.Contains("Bring two Iron Ore", log.contents.GetComponentsInChildren<Text>().Last().text);
            Assert.True(log.objectiveLayout.gameObject.activeSelf);

            log.taskRoot.GetChild(0).Find("Toggle").GetComponent<Toggle>().isOn = false;
            Assert.False(gd.GetTaskTraceState("Test Errand"));
            Assert.Equal(3, Shown(tracker).Count);
            Assert.DoesNotContain(Shown(tracker), t => t.Contains("Iron Ore"));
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
            // The game's Lua that defines the command the prop names is not shipped, so one is defined here.
            FacadeMgr.luaMgr.DoLuaString("function OpenBook(id, target, prop) CS.FacadeMgr.uiMgr:OpenUI(CS.SystemType.BookSystem, id) end");
            var book = new EquipData { id = FacadeMgr.gameData.GetPropId(), propId = "9203", num = 1 };
            FacadeMgr.gameData.AddEquip(book);
            BagItemInterator.TriggerButtonLogical(book);

            var reader = FacadeMgr.uiMgr.GetUI<BookSystem>(SystemType.BookSystem);
            Assert.Equal("Old Diary", reader.title.text);
            Assert.Equal("Book text", reader.content.text);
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
            CardEventTests.StartOnCard("Test Altar", new FsmState("开始")
            {
                Actions = new FsmStateAction[] { new OpenUI { uiName = SystemType.MoonHallowSystem } }, Transitions = new FsmTransition[0]
            });
            var gd = FacadeMgr.gameData;
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.MoonHallowSystem).gameObject.activeSelf);
            Assert.True(gd.ContainProp("9201", 1));
            Assert.Equal(CardEventType.Moon, gd.currentPickHallowType);
            Assert.Equal("9201", gd.GetCurrentNodeHallow());

            var bag = (BagEquipHallowSystem)FacadeMgr.uiMgr.OpenUI(SystemType.BagEquipHallowSystem);
            EngineLoop.Run(20);
            Assert.Equal(new[] { "9201" }, bag.baglayout.GetComponentsInChildren<HallowBagInterator>().Select(i => i.data.Value.propId));
            bag.baglayout.GetComponentInChildren<HallowBagInterator>().btn.onClick.Invoke();
            Assert.False(bag.gameObject.activeSelf);
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    static List<string> Shown(QuestSystem tracker) =>
        tracker.layout.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToList();
}
