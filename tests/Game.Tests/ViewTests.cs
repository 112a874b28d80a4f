using System.Linq;
using UnityEngine;
using Xunit;
using static GameTypes;

// Views that a job opens and looks into: the hero sheet's weapons, buttons and guide pointers.
public class ViewTests
{
    // A knight's sheet shows the created hero's shield and sword; the all-props button opens the bag; the guide's
    // ShowPointer points at the sheet's weapon slot.
    [Fact]
    public void The_hero_sheet_shows_the_jobs_weapons_opens_the_bag_and_takes_the_guides_pointer()
    {
        try
        {
            TeamTests.NewGame();
            var errors = TeamTests.Errors();
            TeamTests.Hero.battleInfo.job = JobType.骑士;
            TeamTests.Hero.useCreated = true;
            var team = (TeamSystem)FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            EngineLoop.Run(2);
            Assert.NotNull(GameObject.Find("SM_Prop_Shield_Decor_03(Clone)"));
            Assert.NotNull(GameObject.Find("SM_Wep_Shortsword_01(Clone)"));

            team.allProps.onClick.Invoke();
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.BagInteratorSystem).gameObject.activeSelf);

            ShopTests.RunAction(new ShowPointer { PointerTipType = PointerTipType.EquipWeapon });
            EngineLoop.Run(3);
            Assert.NotNull(team.transform.Find("Weapons/1201/Pointer(Clone)"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // In the all-props bag, clicking a sword opens the sheet's weapon slot's bag; picking the sword there equips it.
    [Fact]
    public void Clicking_a_sword_in_the_all_props_bag_opens_its_slot_and_it_can_be_equipped()
    {
        try
        {
            TeamTests.NewGame();
            var sword = TeamTests.Add("5612");
            var errors = TeamTests.Errors();
            var team = (TeamSystem)FacadeMgr.uiMgr.OpenUI(SystemType.Team);
            EngineLoop.Run(2);
            ShopTests.Click(team.allProps);
            var bag = FacadeMgr.uiMgr.GetUI<BagInteratorSystem>(SystemType.BagInteratorSystem);
            ShopTests.Click(bag.btnLayout.Find("1201").GetComponent<UnityEngine.UI.Button>());
            ShopTests.Click(bag.baglayout.GetComponentsInChildren<BagItemBase>().Single(r => r.data.Value == sword));
            EngineLoop.Run(2);

            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.BagEquipChangeSystem).gameObject.activeSelf);
            ShopTests.Click(TeamTests.Row("5612"));
            Assert.Equal(sword.id, TeamTests.Hero.weapons[0]);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The options' speak menu lists each voice command; the words typed for one are kept when it is saved and closed.
    [Fact]
    public void The_speak_menu_lists_the_commands_and_saving_keeps_the_typed_words()
    {
        try
        {
            GameHost.BootToLogin();
            GameOptions.Instance.OpenSpeakMenu();
            var menu = VoiceInCanvas.Instance;
            var items = menu.GetComponentsInChildren<VoiceItem>().Where(i => i.gameObject.activeSelf).ToArray();
            Assert.Equal(ConfigInfo.Speaks.Count, items.Length);
            items[0].instruction.text = "strike+smite";
            ShopTests.Click(menu.transform.Find("Save").GetComponent<UnityEngine.UI.Button>());
            Assert.False(menu.gameObject.activeSelf);

            var saved = ES3.Load<System.Collections.Generic.Dictionary<int, VoiceInCanvas.CustomerIns>>(AppConst.speakSaveDic, AppConst.speakPath + "/speak.es3");
            Assert.Equal(new[] { "strike", "smite" }, saved[items[0].currentSpeechInfo.id].ins);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
