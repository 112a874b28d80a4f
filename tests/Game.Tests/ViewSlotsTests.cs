using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// The hero sheet's potion and god slots with their pointer tips, and the buttons of the codex and the hero picker.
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

    // The guide's pointer for the god weapon points at the sheet's god slot; the slot opens the god bag, where a click
    // makes that weapon the active one, which the slot then shows, and the goddess quest takes its step.
    [Fact]
    public void The_sheets_god_slot_takes_its_pointer_and_its_bag_picks_the_active_god_weapon()
    {
        try
        {
            TeamTests.NewGame();
            TeamTests.Add("5140");
            TeamTests.Add("5141");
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
            var bow = godBag.GetComponentsInChildren<GodItemInterator>().Single(x => x.data.Value.propId == "5141");
            Assert.Null(slot.GetComponent<GodInteratorSlot>().GetEquipData());
            bow.onClick();
            Assert.Same(bow.data.Value, FacadeMgr.gameData.godBattleData.equipGodWeapon);
            Assert.Same(bow.data.Value, slot.GetComponent<GodInteratorSlot>().GetEquipData());
            Assert.Equal(1, FacadeMgr.gameData.questStatus[MessageEnum.女神之力.ToString()].currentState);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_codexs_Books_tab_opens_the_Books_page()
    {
        try
        {
            QuestTests.StartGame();
            FacadeMgr.gameData.AddEquipByConfig("9203", 1);
            var codex = (GuideBookSystem)FacadeMgr.uiMgr.OpenUI(SystemType.GuideBookSystem);
            ForgeTests.Click(codex, "Tabs/1");
            EngineLoop.Run(3);

            Assert.True(codex.systemPage[1].gameObject.activeSelf);
            Assert.False(codex.systemPage[0].gameObject.activeSelf);
            Assert.Equal("Old Diary", codex.systemPage[1].GetComponentInChildren<Button>().transform.Find("Name").GetComponent<Text>().text);
            Assert.Empty(QuestTests.errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The sheet's fight slot opens the picker; its knight button leaves only the knight, its All button shows both again.
    [Fact]
    public void The_pickers_job_button_narrows_the_list_to_that_job()
    {
        try
        {
            TeamTests.NewGame();
            var knight = FacadeMgr.gameData.AddCharacter(2001);
            var errors = TeamTests.Errors();
            var team = TeamTests.OpenFromHud();
            team.onfightSlots[1].GetComponent<Button>().onClick.Invoke();
            var picker = FacadeMgr.uiMgr.GetUI<CharacterSelector>(SystemType.CharacterSelector);
            Assert.Equal(2, picker.cards.Values.Count(c => c.gameObject.activeSelf));

            ForgeTests.Click(picker, "Types/" + (int)CharacterSelector.CharacterPickType.Knight);
            Assert.Equal(knight, picker.cards.Values.Single(c => c.gameObject.activeSelf).data);
            ForgeTests.Click(picker, "Types/" + (int)CharacterSelector.CharacterPickType.All);
            Assert.Equal(2, picker.cards.Values.Count(c => c.gameObject.activeSelf));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
