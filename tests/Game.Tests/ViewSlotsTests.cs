using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// The hero sheet's potion and god slots with their pointer tips, and the buttons of the codex, the hero picker and the smith.
public class ViewSlotsTests
{
    // Food clicked in the sheet's bag goes to the potion slot through its tip (EquipPotion), which opens the bag in
    // potion mode; every stat text left on the sheet is filled.
    [Fact]
    public void Food_in_the_sheets_bag_clicks_the_potion_slot_which_opens_the_potion_bag()
    {
        try
        {
            TeamTests.NewGame();
            TeamTests.Add("5103");
            var errors = TeamTests.Errors();
            var team = TeamTests.OpenFromHud();
            EngineLoop.Run(5);
            Assert.All(team.transform.Find("Info").GetComponentsInChildren<Text>().Where(t => t.name.EndsWith("des")), t => Assert.NotEmpty(t.text));

            team.allProps.onClick.Invoke();
            var bag = FacadeMgr.uiMgr.GetUI<BagInteratorSystem>(SystemType.BagInteratorSystem);
            ShopTests.Click(bag.btnLayout.Find("7").GetComponent<Button>());
            ShopTests.Click(bag.baglayout.GetComponentsInChildren<BagItemBase>().Single(r => r.data.Value.propId == "5103"));
            EngineLoop.Run(2);

            var potions = FacadeMgr.uiMgr.GetUI<BagEquipChangeSystem>(SystemType.BagEquipChangeSystem);
            Assert.True(potions.gameObject.activeSelf);
            Assert.Equal(PropFuc.道具, potions.currentType.Value);
            Assert.Equal(InteratorShowType.EquipByPoition, typeof(GameDataMgr).GetField("BagShowType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(FacadeMgr.gameData));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The guide's pointer for the god weapon points at the sheet's god slot; the slot opens the god bag.
    [Fact]
    public void The_sheets_god_slot_takes_its_pointer_and_opens_the_god_bag()
    {
        try
        {
            TeamTests.NewGame();
            TeamTests.Add("5140");
            var errors = TeamTests.Errors();
            var team = TeamTests.OpenFromHud();
            var slot = team.transform.Find("God/0");
            ShopTests.RunAction(new ShowPointer { PointerTipType = PointerTipType.EquipGodWeapon });
            EngineLoop.Run(2);
            Assert.NotNull(slot.Find("Pointer(Clone)"));

            ShopTests.Click(slot.GetComponent<GodInteratorSlot>());
            var godBag = FacadeMgr.uiMgr.GetUI(SystemType.GodInteratorSystem);
            EngineLoop.Run(5);
            Assert.True(godBag.gameObject.activeSelf);
            Assert.Equal("5140", godBag.GetComponentsInChildren<GodItemInterator>().Single().data.Value.propId);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
