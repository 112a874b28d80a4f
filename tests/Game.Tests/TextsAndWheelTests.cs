using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextsAndWheelTests
{
    // The wheel, opened again, shows its first potion at once and the next a tick later; the first used up
    // before then leaves one entry to show.
    [Fact]
    public void A_potion_used_up_while_the_pause_wheel_fills_leaves_the_rest_listed()
    {
        try
        {
            var battle = BattleTests.EnterBattle();
            BattleTests.StartBattle(battle);
            FacadeMgr.gameData.AddEquipByConfig("5751", 2, true, false);
            var menu = FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu);
            EngineLoop.Run(5);
            GameObject.Find("PropUseMenu(Clone)/Close").GetComponent<Button>().onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => !menu.gameObject.activeSelf, 200));

            FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu);
            Object.FindObjectsOfType<PropUseItem>().First(i => i.gameObject.activeSelf).GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(5);
            Assert.Single(Object.FindObjectsOfType<PropUseItem>(), i => i.gameObject.activeSelf);
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally { GameHost.Reset(); }
    }

    // The enchanter's list and its pick name and describe the enchant (SKILLS Keen Edge); enchanting the new hero's
    // sword adds the enchant's attack to the hero.
    [Fact]
    public void The_enchanter_names_and_describes_the_enchant_and_an_enchanted_sword_adds_its_attack()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(GameTypes.JobType.战士, "Tester");
            var gd = FacadeMgr.gameData;
            gd.AddEquipByConfig("5108", 2, true, false);
            var hero = gd.GetSingleFight();
            double atk = new AttributeMgr(hero).GetAttributes().ATK;
            var enchant = (EnchantSystem)FacadeMgr.uiMgr.OpenUI(SystemType.EnchantSystem);
            EngineLoop.Step();
            ForgeTests.Click(enchant, "Tabs/1201");
            enchant.transform.Find("Equips").GetComponentsInChildren<EnchantPropInterator>().First(x => x.data.Value.propId == "5102").onClick();
            var keenEdge = enchant.transform.Find("Enchants").GetComponentsInChildren<EnchantInterator>().First(x => x.currentForge.id == 5105);
            keenEdge.onClick();
            Assert.Equal("Keen Edge", keenEdge.nameText.text);
            Assert.Equal("Keen Edge [Common]", enchant.enchantText.text);
            Assert.Contains("10", enchant.enchantSkillDes.text);
            enchant.forgeBtn.onClick.Invoke();
            Assert.Equal(5105, gd.props.Values.Single(p => p.propId == "5102").enchantId);
            Assert.Equal(atk + 10, new AttributeMgr(hero).GetAttributes().ATK);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
