using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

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
}
