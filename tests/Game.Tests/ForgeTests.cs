/*
 * Tests for the crafting screens: smith, kitchen, alchemist and enchanter, each driven through its
 * own buttons. Each test fills a bag with NewGame or a town parcel, then opens the screen. It
 * picks a tab and a recipe from the screen's Interators and presses the action button. It then
 * checks bag amounts before and after. A second attempt, made once the materials are short, must
 * leave every amount unchanged. Click steps one frame after each press so the screen refreshes
 * before the next lookup. Errors logged along the way must stay empty.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ForgeTests
{
    [Fact]
    public void The_smith_forges_a_sword_from_ore_and_refuses_when_ore_is_short()
    {
        try
        {
            // Four ore; one sword costs three (4 - 3 = 1 left), so the second forge below is
            // short.
            var errors = NewGame(("5101", 4));
            var forge = OpenForge();
            Click(forge, "Tabs/1201");
            PickRecipe(forge.Interators, "5102");
            Click(forge, "Forge");

            Assert.Equal(1, Amount("5101"));
            Assert.Equal(1, Amount("5102"));
            Assert.Equal(1, FacadeMgr.gameData.ForgeTime);

            // One ore left, so this attempt must change nothing and ForgeTime stays at 1.
            PickRecipe(forge.Interators, "5102");
            Click(forge, "Forge");
            Assert.Equal(1, Amount("5101"));
            Assert.Equal(1, Amount("5102"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Forging_with_an_enhanced_material_warns_naming_it_and_on_confirm_uses_the_plain_and_the_enhanced_one()
    {
        try
        {
            var errors = NewGame(("5102", 2));
            // Setting Exp on one of the two swords makes it an enhanced material.
            FacadeMgr.gameData.props.Values.First(x => x.propId == "5102").Exp = 5;
            var forge = OpenForge();
            Click(forge, "Tabs/1201");
            PickRecipe(forge.Interators, "5109");
            Click(forge, "Forge");

            // Nothing is spent yet: the forge waits on the alert before using an enhanced sword.
            Assert.Equal(2, Amount("5102"));
            var alert = UnityEngine.Object.FindObjectOfType<MUIAlert>();
            // The alert names the material by its display name, ending its colour tag.
            Assert.Contains("Iron Sword</color>", alert.content.text);
            alert.oneButton.onClick.Invoke();
            // One step lets the confirmed forge finish before amounts are read.
            EngineLoop.Step();

            // Both swords, the plain and the enhanced one, are used, and one 5109 is made.
            Assert.Equal(0, Amount("5102"));
            Assert.Equal(1, Amount("5109"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The fish are the town parcel's three.
    [Fact]
    public void The_kitchen_cooks_fish_and_salvages_a_fish_and_refuses_either_when_the_fish_is_short()
    {
        try
        {
            var errors = HallowAndSourcesTests.TakeParcel();
            var cooking = (CookingSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CookingSystem);
            EngineLoop.Step();
            Click(cooking, "Tabs/71");
            PickRecipe(cooking.Interators, "5104");
            Click(cooking, "Cook");
            // Three fish in, one left: the dish uses two, so the next cook is short.
            Assert.Equal(1, Amount("5103"));
            Assert.Equal(1, Amount("5104"));
            Assert.Equal(1, FacadeMgr.gameData.CookingTime);
            Click(cooking, "Cook");
            Assert.Equal(1, Amount("5103"));
            Assert.Equal(1, Amount("5104"));

            // Tab 72 salvages: one 5103 gives two 5105, and with no fish left the second press
            // changes nothing.
            Click(cooking, "Tabs/72");
            PickRecipe(cooking.Interators, "5103");
            Click(cooking, "Cook");
            Assert.Equal(0, Amount("5103"));
            Assert.Equal(2, Amount("5105"));
            Click(cooking, "Cook");
            Assert.Equal(2, Amount("5105"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_alchemist_brews_a_potion_from_herbs_and_refuses_when_herbs_are_short()
    {
        try
        {
            var errors = NewGame(("5106", 3));
            var medical = (MedicalSystem)FacadeMgr.uiMgr.OpenUI(SystemType.MedicalSystem);
            // Three herbs, two per potion, so one is left and the second brew is refused.
            PickRecipe(medical.Interators, "5107");
            Click(medical, "Brew");
            Assert.Equal(1, Amount("5106"));
            Assert.Equal(1, Amount("5107"));
            Click(medical, "Brew");
            Assert.Equal(1, Amount("5106"));
            Assert.Equal(1, Amount("5107"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Unstacked materials are one bag entry each: brewing two takes two entries, no more.
    [Fact]
    public void Brewing_two_with_three_unstacked_horns_in_the_bag_uses_the_two_the_recipe_needs()
    {
        try
        {
            var errors = NewGame(("5110", 3));
            var medical = (MedicalSystem)FacadeMgr.uiMgr.OpenUI(SystemType.MedicalSystem);
            PickRecipe(medical.Interators, "5111");
            // The count field asks for two potions; 3 - 2 = 1 horn left shows one bag entry was
            // taken per potion.
            medical.NumberPicker.InputField.text = "2";
            Click(medical, "Brew");
            Assert.Equal(1, Amount("5110"));
            Assert.Equal(2, Amount("5111"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The dust is the town parcel's three, the sword the new game's.
    [Fact]
    public void The_enchanter_enchants_a_sword_with_dust_and_leaves_it_plain_when_dust_is_short()
    {
        try
        {
            var errors = HallowAndSourcesTests.TakeParcel();
            var sword = FacadeMgr.gameData.props.Values.First(x => x.propId == "5102");
            var enchant = (EnchantSystem)FacadeMgr.uiMgr.OpenUI(SystemType.EnchantSystem);
            EngineLoop.Step();
            Click(enchant, "Tabs/1201");
            // The sword is picked by its own bag entry, then enchant 5105, which uses two of the
            // three dust (3 - 2 = 1).
            enchant.transform.Find("Equips").GetComponentsInChildren<EnchantPropInterator>().First(x => x.data.Value == sword).onClick();
            enchant.transform.Find("Enchants").GetComponentsInChildren<EnchantInterator>().First(x => x.currentForge.id == 5105).onClick();
            Click(enchant, "Enchant");
            Assert.Equal(5105, sword.enchantId);
            Assert.Equal(1, Amount("5108"));

            // Clearing the enchant lets the second try show whether it applied; with one dust left
            // it must not.
            sword.enchantId = 0;
            enchant.transform.Find("Equips").GetComponentsInChildren<EnchantPropInterator>().First(x => x.data.Value == sword).onClick();
            enchant.transform.Find("Enchants").GetComponentsInChildren<EnchantInterator>().First(x => x.currentForge.id == 5105).onClick();
            Click(enchant, "Enchant");
            Assert.Equal(0, sword.enchantId);
            Assert.Equal(1, Amount("5108"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static ForgeSystem OpenForge()
    {
        // A PlayMaker FSM whose single state runs OpenForgeUI stands in for talking to the smith;
        // the next step runs that action.
        var smith = new GameObject("Smith").AddComponent<PlayMakerFSM>();
        smith.Fsm = new Fsm { States = new[] { new FsmState("Forge") { Actions = new FsmStateAction[] { new OpenForgeUI() } } } };
        EngineLoop.Step();
        var forge = FacadeMgr.uiMgr.GetUI<ForgeSystem>(SystemType.ForgeSystem);
        Assert.True(forge.gameObject.activeSelf);
        // A second step lets the opened screen fill its recipe lists before the test reads them.
        EngineLoop.Step();
        return forge;
    }

    static void PickRecipe<T>(List<T> items, string product) where T : ForgeInterator
    {
        // Only active entries are considered; First throws if no visible entry makes the product,
        // failing the test.
        items.First(x => x.gameObject.activeSelf && x.propConfig.Id == product).onClick();
    }

    internal static void Click(Component screen, string path)
    {
        // A path that does not exist under the screen makes Find return null and the call throw.
        screen.transform.Find(path).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
    }

    /// <summary>
    /// Counts across all bag entries of the prop, so unstacked items are summed.
    /// </summary>
    internal static int Amount(string propId) => FacadeMgr.gameData.GetPropAmount(propId);

    // A game in progress as the program makes one: the start button's new game data, then the created
    // character's map list (CharacterCreatorSystem.CreateCharacterData), then the given props in the bag.
    internal static List<string> NewGame(params (string id, int num)[] props)
    {
        GameHost.BootToLogin();
        // Any earlier game data is disposed before fresh data is loaded.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        FacadeMgr.gameData.SimulatorData(new List<CharacterData>());
        foreach (var (id, num) in props)
        {
            FacadeMgr.gameData.AddEquipByConfig(id, num, true, false);
        }
        var errors = new List<string>();
        // The list fills as errors are logged after this point, so callers check it at the end of
        // the test.
        Application.logMessageReceivedThreaded += (msg, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(msg);
        };
        return errors;
    }
}
