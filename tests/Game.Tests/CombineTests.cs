/*
 * Starts a game holding given props through ForgeTests.NewGame and opens one forge screen: the
 * soul ring, upgrade smith, combine box or goddess wheel. Each test clicks the screen's buttons
 * and checks souls, prop counts, experience and rates. Souls are the game data's skillPoint
 * currency. Put fills a combine slot by clicking the slot and then a matching bag item not already
 * in a slot. Rate reads the box's private dropRate by reflection, so the rate tests check the
 * number the box computed before any combine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CombineTests
{
    [Fact]
    public void The_soul_ring_extracts_a_skill_book_into_souls_and_spends_souls_on_another_book()
    {
        try
        {
            // NewGame gives two copies of book 5120 and returns the list of errors logged during
            // the test.
            var errors = ForgeTests.NewGame(("5120", 2));
            var books = FacadeMgr.gameData.props.Values.Where(x => x.propId == "5120").ToList();
            // Both books start at Exp 1, so extraction and upgrade are measured from the same
            // point.
            books.ForEach(x => x.Exp = 1);
            var ring = (MagicalRingSystem)FacadeMgr.uiMgr.OpenUI(SystemType.MagicalRingSystem);
            ring.extractBtn.isOn = true;
            ring.Interators.First(x => x.data.Value == books[0]).extract.onClick.Invoke();
            ForgeTests.Click(ring, "Extract");
            // Extracting one book yields 10 souls and leaves one copy.
            Assert.Equal(10, Souls);
            Assert.Equal(1, ForgeTests.Amount("5120"));

            ring.upgrateBtn.isOn = true;
            Assert.False(ring.extractBtn.isOn); // the tabs share one group
            ring.Interators.First(x => x.data.Value == books[1]).extract.onClick.Invoke();
            for (int i = 0; i < 4; i++) ForgeTests.Click(ring, "Charge");
            // The four charges spend their souls at once, 10 down to 6; Upgrade then adds them to
            // the book's Exp, 1 + 4 = 5, and spends no more.
            Assert.Equal(6, Souls);
            ForgeTests.Click(ring, "Upgrade");
            Assert.Equal(5, books[1].Exp);
            Assert.Equal(6, Souls);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_upgrade_smith_spends_the_charged_souls_on_a_sword_once()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5102", 1));
            // The game starts with 10 souls.
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 10, false);
            var sword = FacadeMgr.gameData.props.Values.First(x => x.propId == "5102");
            var bramst = (BramstSystem)FacadeMgr.uiMgr.OpenUI(SystemType.BramstSystem);
            EngineLoop.Step();
            ForgeTests.Click(bramst, "Tabs/1201");
            bramst.Interators.First(x => x.data.Value == sword).extract.onClick.Invoke();
            for (int i = 0; i < 3; i++) ForgeTests.Click(bramst, "Charge");
            // Three charges take souls from 10 to 7; Upgrade brings the sword's Exp to 3 and
            // spends nothing further.
            Assert.Equal(7, Souls);
            ForgeTests.Click(bramst, "Upgrade");
            Assert.Equal(3, sword.Exp);
            Assert.Equal(7, Souls);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_box_combines_five_blades_into_the_next_tier_blade()
    {
        try
        {
            // 972 is the luck book from the rate test: with it, five level-1 blades give 0.8
            // doubled to 1.6 and capped at 1, so the combine cannot fail.
            var errors = ForgeTests.NewGame(("5130", 5), ("972", 1));
            var box = (CombineSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CombineSystem);
            EngineLoop.Step();
            for (int i = 0; i < 5; i++) Put(box, i, "5130");
            ForgeTests.Click(box, "Combine");
            box.Comined();   // the button started the combine clip; its animation event (not raised by the plain Animator) calls this

            Assert.Equal(0, ForgeTests.Amount("5130"));
            // All five 5130 are used up and one 5132 is made.
            Assert.Equal(1, ForgeTests.Amount("5132"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_stack_goes_into_a_box_slot_with_the_count_picked_in_the_number_alert()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5101", 3));
            var ore = FacadeMgr.gameData.props.Values.First(x => x.propId == "5101");
            var box = (CombineSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CombineSystem);
            EngineLoop.Step();
            ForgeTests.Click(box, "Tabs/5");
            Put(box, 0, "5101");
            var alert = FacadeMgr.uiMgr.GetUI(SystemType.NumberAlert);
            // After one add the confirmed count is 2.
            ForgeTests.Click(alert, "add");
            ForgeTests.Click(alert, "confirm");

            Assert.Equal(ore.id, box.combineSlots[0].GetData().id);
            Assert.Equal(2, box.combineSlots[0].GetData().num);
            // Filling a slot moves nothing out of the bag; the stack still counts 3 until a
            // combine.
            Assert.Equal(3, ForgeTests.Amount("5101"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Five blades of level 1 make a rate of 0.8; one level-200 blade among them 0.0008, held up to 0.005;
    // the book of luck doubles the rate up to 1; a material at the box's top level makes it sure.
    [Fact]
    public void The_box_rate_has_a_floor_the_luck_book_doubles_it_up_to_one_and_top_level_material_makes_it_sure()
    {
        try
        {
            ForgeTests.NewGame(("5130", 5), ("5133", 1), ("5134", 1));
            var box = (CombineSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CombineSystem);
            EngineLoop.Step();
            for (int i = 0; i < 4; i++) Put(box, i, "5130");
            Put(box, 4, "5133");
            Assert.Equal(0.005, Rate(box), 6);
            // Each Put into slot 4 makes the box recompute its rate from the five slots.
            Put(box, 4, "5130");
            Assert.Equal(0.8, Rate(box), 6);

            // The luck book is added straight to the game data while the box is open; the next Put
            // recomputes with it.
            FacadeMgr.gameData.AddEquipByConfig("972", 1, true, false);
            Put(box, 4, "5133");
            // The 0.005 floor doubled is 0.01.
            Assert.Equal(0.01, Rate(box), 6);
            Put(box, 4, "5130");
            // 0.8 doubled is 1.6, capped at 1.
            Assert.Equal(1, Rate(box), 6);
            FacadeMgr.gameData.RemoveEquipByConfigId("972", 1, true);
            Put(box, 4, "5134");
            // With the book removed, the top-level 5134 alone keeps the rate at 1.
            Assert.Equal(1, Rate(box), 6);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Five god weapons (level 1, as the other weapons) combine at a real rate, 0.8, and the box shows it.
    [Fact]
    public void Five_god_weapons_show_a_real_rate()
    {
        try
        {
            ForgeTests.NewGame(("5140", 3), ("5141", 2));
            var box = (CombineSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CombineSystem);
            EngineLoop.Step();
            for (int i = 0; i < 5; i++) Put(box, i, i < 3 ? "5140" : "5141");
            // Three 5140 and two 5141, all level 1, give 0.8 like five level-1 blades, and the
            // label shows it as 80%.
            Assert.Equal(0.8, Rate(box), 6);
            Assert.Contains("80%", box.combineRate.text);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_goddess_wheel_levels_a_skill_and_a_god_weapon_with_souls_and_reset_returns_the_skill_souls()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5140", 1));
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 10, false);
            var god = FacadeMgr.gameData.godBattleData;
            var wheel = (GodSkillWheelSystem)FacadeMgr.uiMgr.OpenUI(SystemType.GodSkillSystem);
            EngineLoop.Run(3);
            // Pointer enter on the wheel's first GodSkillTips comes before the click on
            // GodSkillTips.LevelUpButton, which is static.
            wheel.GetComponentInChildren<GodSkillTips>().OnPointerEnter(new PointerEventData(EventSystem.current));
            GodSkillTips.LevelUpButton.onClick.Invoke();
            // One skill level costs 2 souls, 10 down to 8, and sets the damage factor to 0.1.
            Assert.Equal(8, Souls);
            Assert.Equal(1, god.SkillDamageFactorLevel);
            Assert.Equal(0.1f, god.SkillDamageFactor, 5);

            var spear = FacadeMgr.gameData.props.Values.First(x => x.propId == "5140");
            wheel.transform.Find("GodEquips").GetComponentInChildren<GodEquipInterator>().add.onClick.Invoke();
            // Leveling the spear costs 1 soul, 8 down to 7, and gives it Exp 1.
            Assert.Equal(7, Souls);
            Assert.Equal(1, spear.Exp);

            ForgeTests.Click(wheel, "Reset");
            // Reset gives back the 2 skill souls, 7 up to 9, but not the spear's, and zeroes the
            // skill level and factor.
            Assert.Equal(9, Souls);
            Assert.Equal(0, god.SkillDamageFactorLevel);
            Assert.Equal(0f, god.SkillDamageFactor);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Picks the slot with a click, then a bag item of that prop not sitting in another slot.
    internal static void Put(CombineSystem box, int slot, string propId)
    {
        ((IPointerClickHandler)box.combineSlots[slot]).OnPointerClick(new PointerEventData(EventSystem.current));
        // The bag item must not already be the data of any slot, so repeated Puts of one prop use
        // different items; First throws when none is left.
        box.transform.Find("Bag").GetComponentsInChildren<CombineItemInterator>()
            .First(x => x.data.Value.propId == propId && box.combineSlots.All(s => s.GetData() != x.data.Value)).onClick();
    }

    /// <summary>
    /// dropRate is private, so it is read by reflection and unboxed as a double.
    /// </summary>
    internal static double Rate(CombineSystem box) =>
        (double)typeof(CombineSystem).GetField("dropRate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);

    /// <summary>
    /// Souls are the current value of the game data's skillPoint currency.
    /// </summary>
    static long Souls => FacadeMgr.gameData.skillPoint.Value;
}
