/*
 * Drives three shipped test events through CardEventTests.StartEvent and the engine loop, then
 * checks what each leaves in the game data. For the cache that is props, gold, stamina and job
 * coins; for the fork it is the final state name; for the treasure it is the props and state after
 * one card click. Each test asserts that no error was logged and resets the host in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Further kinds of card-event action, each through a shipped event from DoCardEvent (setup: CardEventTests.StartEvent).
public class CardEventActionsTests
{
    [Fact]
    public void Inventory_and_purse_actions_add_and_remove_props_halve_the_gold_raise_stamina_and_pay_job_coins()
    {
        try
        {
            // Both values are filled inside the gives callback, which StartEvent runs on fresh
            // game data just before DoCardEvent, so they are the values the event starts from.
            CharacterData hero = null;
            int maxStima = 0;
            CardEventTests.StartEvent("Test Cache", gd =>
            {
                hero = CardEventMoreTests.Hero();
                gd.AddEquipByConfig("5102");
                gd.money.Value = 1000;
                maxStima = gd.MaxStima;
            });
            EngineLoop.Run(30); // the cache opens after a moment
            var data = FacadeMgr.gameData;
            // The given 5102 must be gone, and these two ids, sorted, must be the only props left.
            Assert.Equal(new[] { "5101", "5150" }, data.props.Values.Select(p => p.propId).OrderBy(id => id));
            Assert.True(data.ContainProp("5101", 3));
            // Gold set to 1000 in gives, halved to 500.
            Assert.Equal(500, data.money.Value);
            Assert.Equal(maxStima + 2, data.MaxStima);
            // StartEvent starts stamina at 9; 11 is checked against that start.
            Assert.Equal(11, data.stima.Value);
            Assert.Equal(5, data.GetCoin(hero.battleInfo.job));
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Compare_and_check_actions_branch_on_props_stamina_the_party_the_map_and_goodwill_and_a_delayed_draw_goes_on()
    {
        try
        {
            CardEventTests.StartEvent("Test Fork", gd =>
            {
                gd.AddEquipByConfig("5102");
                gd.AddFightCharacter(0, CardEventMoreTests.Hero());
            });
            // No frame has run since StartEvent returned, so the compare and check branches have
            // already settled inside DoCardEvent.
            Assert.Equal("Plain", FacadeMgr.eventMgr.ActiveStateName);
            // The last branch draws its way after a delay.
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.eventMgr.ActiveStateName == "End", 100));
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_treasure_shows_its_events_drop_group_face_up_and_one_click_takes_every_card()
    {
        try
        {
            CardEventTests.StartEvent("Test Hoard");

            CardEventTests.Click(CardEventTests.WaitForCard<PropCard>());
            // The taken cards reach the inventory only after frames pass, so this polls for up to
            // 500 frames.
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.gameData.ContainProp("5106", 2), 500));
            Assert.True(FacadeMgr.gameData.ContainProp("5101", 1));
            Assert.Equal("Taken", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }
}
