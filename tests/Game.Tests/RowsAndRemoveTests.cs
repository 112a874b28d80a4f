using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// The creator's award row and the Test Cache's removal of one item, by play.
public class RowsAndRemoveTests
{
    [Fact]
    public void The_creators_award_tile_shows_its_name_and_its_tip_its_description()
    {
        try
        {
            GameHost.BootToLogin();
            FacadeMgr.Instance.LoadGameData();
            World.Load("CharacterCreator");
            new GameObject("ViewPort");
            var view = Resources.Load<GameObject>("GUIs/CharacterCreatorSystem/CharacterCreatorSystem");
            var creator = Object.Instantiate(view, FacadeMgr.uiMgr.Canvas).GetComponent<CharacterCreatorSystem>();
            EngineLoop.Step();

            var award = creator.grid.GetComponentsInChildren<EventListener>().Single();
            Assert.Equal("Starting Purse", Utility.FindChild<Text>(award.transform, "name").text);
            award.onEnter(new PointerEventData(EventSystem.current));
            Assert.Contains("Start with 100 gold.", FacadeMgr.uiMgr.GetUI<ContentTip>(SystemType.ContentTip).content.text);
        }
        finally { GameHost.Reset(); }
    }

    // Test Cache lies on the Forest's depth 4, the third card from its start; a new game wears one Iron Sword
    // and carries a second. Entered again (the card's enter button), the cache is done and takes nothing more.
    [Fact]
    public void Test_Cache_on_the_forest_board_takes_one_iron_sword_once()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
            var data = FacadeMgr.gameData;
            data.AddEquipByConfig("5102", 1, true, false);
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); };
            data.currentMapRootName.Value = World.Forest;
            data.GetMapSave(World.Forest);
            data.AddMapSave(new MapSaveData { MapName = World.Forest, currentDepth = 4 });
            var board = World.EnterBoard();
            foreach (var card in board.cardsCache.Skip(1).Take(3))
            {
                data.stima.Value = 30;
                World.Click(card);
            }

            Assert.Equal("Test Cache", data.currentPassEvent.EventName);
            Assert.Equal(1, ForgeTests.Amount("5102"));
            HallowAndSourcesTests.Enter();
            Assert.Equal(1, ForgeTests.Amount("5102"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
