using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// Reached by play from a new game made through the menus: the start town's Moon altar and its hallow, the town's
// parcel card (the letter, the diary and the duel cards), the Forest's fork, and the names on the card faces.
public class HallowAndSourcesTests
{
    static List<string> errors;

    // A new game on the start town's board, or, given a depth, come to the Forest at the start of that depth as its
    // map save holds it (the board's InGame scene built as the board tests build it).
    static MCS Board(int forestDepth = 0)
    {
        errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); };
        if (forestDepth > 0)
        {
            FacadeMgr.gameData.currentMapRootName.Value = World.Forest;
            FacadeMgr.gameData.GetMapSave(World.Forest);
            FacadeMgr.gameData.AddMapSave(new MapSaveData { MapName = World.Forest, currentDepth = forestDepth });
        }
        return World.EnterBoard();
    }

    // The hallows the hallow bag lists, opened by its system entry (the pause wheel's Hallows).
    static string[] HallowBag()
    {
        ConfigInfo.SystemConfigInfo[904].Do();
        var bag = FacadeMgr.uiMgr.GetUI<BagEquipHallowSystem>(SystemType.BagEquipHallowSystem);
        EngineLoop.Run(20);
        var shown = bag.baglayout.GetComponentsInChildren<HallowBagInterator>().Select(i => i.data.Value.propId).ToArray();
        bag.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        return shown;
    }

    // The altar (beside the glove card) tells of and gives the hallow lying on its node; on its own map the hallow
    // bag lists it; the hallow list names it and releases it for its cost; the town's trap room, a battle on the
    // town's board, carries the relic's buff.
    [Fact]
    public void The_towns_moon_altar_gives_its_hallow_which_the_bag_lists_the_list_releases_and_the_towns_battles_carry()
    {
        try
        {
            var board = Board();
            var gd = FacadeMgr.gameData;
            World.Click(board.allcards[7]);
            World.Click(board.allcards[6]);
            var altar = FacadeMgr.uiMgr.GetUI<MoonHallowSystem>(SystemType.MoonHallowSystem);
            Assert.True(altar.gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => NewGameTests.PopShown("Found: Raises each hero's attack by 10 in the battles of its map."), 1000));
            Assert.True(gd.ContainProp("9204", 1));
            Assert.Equal(new[] { "9204" }, HallowBag());

            long souls = gd.skillPoint.Value;
            altar.hallowSlot.GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(5);
            var card = FacadeMgr.uiMgr.GetUI<HallowSystem>(SystemType.HallowSystem).GetComponentsInChildren<HallowCard>().Single();
            Assert.Equal("Moon Relic", card.text.text);
            card.mark.GetComponent<Button>().onClick.Invoke();
            World.ConfirmAlert();
            Assert.True(gd.IsReleaseHallow("9204"));
            Assert.Equal(souls - 3, gd.skillPoint.Value);

            FacadeMgr.uiMgr.CloseUI(SystemType.HallowSystem);
            altar.Close();
            World.Click(board.allcards[3]);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Trap1", 2000));
            var room = BattleTests.BattleScene(BattleSceneType.Trap);
            Assert.True(EngineLoop.RunUntil(() => room.players != null && room.players.Count == 1, 200));
            BattleTests.StartBattle(room);
            Assert.True(room.players[0].ContainBuff("9204"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The parcel card gives the courier's letter, the book and the six duel cards; each card face shows its event's name.
    [Fact]
    public void The_towns_parcel_gives_the_letter_the_diary_and_the_duel_cards_and_the_card_faces_show_their_names()
    {
        try
        {
            var board = Board();
            World.Click(board.allcards[7]);
            World.Click(board.allcards[8]);
            foreach (var id in new[] { "9202", "9203", "5701", "5702", "5703", "5704", "5705", "5706" })
                Assert.True(FacadeMgr.gameData.ContainProp(id, 1), id);
            Assert.Equal(new[] { "Square", "Test Glove", "Test Parcel" }, new[] { 4, 7, 8 }.Select(i => board.allcards[i].core.text.text));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // Armed (an Iron Sword), tired and with a hero in the party, the fork (past the bridge beside the start) takes
    // the Forest's branch.
    [Fact]
    public void The_fork_on_the_forest_takes_the_forests_branch()
    {
        try
        {
            var board = Board(4);
            FacadeMgr.gameData.AddEquipByConfig("5102", 1, true, false);
            FacadeMgr.gameData.stima.Value = 9;
            World.Click(board.allcards[3]);
            World.Click(board.allcards[4]);
            Assert.Equal("Test Fork", FacadeMgr.gameData.currentPassEvent.EventName);
            Assert.Equal("Field", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
