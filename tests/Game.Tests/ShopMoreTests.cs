/*
 * Store and item tests that build a game directly, with the current map set and one hero of Cid 1,
 * without going through the menus. The map-driven forge and book store actions run as an NPC's FSM
 * would run them, and the tests check the entries each store shows. One test recycles a book
 * equipped as a skill. Another uses BattleTests to enter a battle and switch god weapons on the
 * pause wheel. The FSM runner, click and error helpers come from ShopTests, and every test resets
 * the host in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopMoreTests
{
    [Fact]
    public void The_enchant_shop_and_the_book_store_open_the_store_with_the_current_maps_entries()
    {
        try
        {
            NewGame();
            var errors = ShopTests.Errors();
            ShopTests.RunAction(new OpenForgeUIByMap());
            var store = FacadeMgr.uiMgr.GetUI<StoreSystem>(SystemType.PropStore);
            Assert.True(store.gameObject.activeSelf);
            // Shown sorts the prop ids, so the comparison does not depend on the order the store
            // lays out its entries.
            Assert.Equal(new[] { "5306", "5307" }, Shown(store));
            // The store is closed before the second action, so the activeSelf check that follows
            // proves the book store reopened it.
            store.Close();

            ShopTests.RunAction(new OpenBookStoreUIByMap());
            Assert.True(store.gameObject.activeSelf);
            Assert.Equal(new[] { "5120" }, Shown(store));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Recycling_a_learned_skill_gives_its_buy_price_in_skill_points_and_removes_it()
    {
        try
        {
            NewGame();
            var book = FacadeMgr.gameData.AddEquipByConfig("5313", 1, true, false).Single();
            // The book is put in skill slot 0 of character 1, the hero created in NewGame.
            FacadeMgr.gameData.GetCharacterData(1).ChangeSkillState(0, book);
            var errors = ShopTests.Errors();
            ShopTests.RunAction(new OpenWithDrawUI { withdrawtype = WithDrawShowType.WithDrawSkills });
            var recycle = FacadeMgr.uiMgr.GetUI<WithDrawSystem>(SystemType.WithDrawSystem);

            ShopTests.Click(recycle.GetComponentsInChildren<SellItemInterator>().Single(i => i.data.Value != null && i.data.Value.propId == "5313"));
            recycle.recycleBtn.onClick.Invoke();
            Utility.FindChild<Button>(FacadeMgr.uiMgr.alert.transform, "one").onClick.Invoke();

            // Recycling is expected to credit 20 skill points and take the book out of the bag.
            Assert.Equal(20, FacadeMgr.gameData.skillPoint.Value);
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5313"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Clicking_a_god_weapon_on_the_pause_wheel_makes_it_the_active_one()
    {
        try
        {
            EquipData spear = null;
            // The prepare callback runs while the battle is being set up; the spear is captured by
            // the closure so the test can equip it below.
            var battle = BattleTests.EnterBattle(prepare: hero => spear = FacadeMgr.gameData.AddEquipByConfig("5140", 1, true, false).Single());
            var relic = FacadeMgr.gameData.godBattleData.equipGodWeapon; // the prologue's god weapon
            // Equipping the spear in place of the prologue weapon before the battle starts puts
            // two god weapons on the wheel, with the spear marked as selected.
            FacadeMgr.gameData.godBattleData.equipGodWeapon = spear;
            BattleTests.StartBattle(battle);

            FacadeMgr.uiMgr.OpenUI(SystemType.PropUseMenu); // KeyOpenSystem, on the wheel key
            EngineLoop.Run(5);
            var items = UnityEngine.Object.FindObjectOfType<PropUseMenu>().GetComponentsInChildren<PropUseGodItem>();
            Assert.Equal(2, items.Length);
            Assert.True(items.Single(i => i.data.Value == spear).selected.activeSelf);
            ShopTests.Click(items.Single(i => i.data.Value == relic));

            Assert.Same(relic, FacadeMgr.gameData.GetGodWeapon());
            Assert.True(BattleTests.Exceptions.Count == 0, string.Join("\n", BattleTests.Exceptions));
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static string[] Shown(Component store)
    {
        // Entries with no slot are left out, so only stocked cells are listed.
        return store.GetComponentsInChildren<StoreItem>().Where(i => i.slot != null).Select(i => i.slot.propId).OrderBy(x => x).ToArray();
    }

    static void NewGame()
    {
        GameHost.BootToLogin();
        // Any earlier game data is disposed before a fresh set is loaded.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        // The current map root and the original map name are both set to the same map, because the
        // map-driven store actions read their entries from the current map.
        FacadeMgr.gameData.currentMapRootName.Value = MessageEnum.梅特拉蒂.ToString();
        FacadeMgr.gameData.orignalMapName = MessageEnum.梅特拉蒂.ToString();
        var hero = new CharacterData { Cid = 1 };
        hero.battleInfo.job = GameTypes.JobType.游侠;
        FacadeMgr.gameData.SimulatorData(new List<CharacterData> { hero });
    }
}
