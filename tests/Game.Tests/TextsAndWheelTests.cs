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

    // The enchanter's list and its pick name the enchant (SKILLS Keen Edge, its nameId).
    [Fact]
    public void The_enchanter_names_the_enchant_in_its_list_and_when_picked()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5108", 2), ("5102", 1));
            var enchant = (EnchantSystem)FacadeMgr.uiMgr.OpenUI(SystemType.EnchantSystem);
            EngineLoop.Step();
            ForgeTests.Click(enchant, "Tabs/1201");
            enchant.transform.Find("Equips").GetComponentsInChildren<EnchantPropInterator>().First(x => x.data.Value.propId == "5102").onClick();
            var keenEdge = enchant.transform.Find("Enchants").GetComponentsInChildren<EnchantInterator>().First(x => x.currentForge.id == 5105);
            keenEdge.onClick();
            Assert.Equal("Keen Edge", keenEdge.nameText.text);
            Assert.StartsWith("Keen Edge [", enchant.enchantText.text);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
