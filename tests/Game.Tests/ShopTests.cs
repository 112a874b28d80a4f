/*
 * Tests of the travelling merchant, the rotating job shop, selling, decomposing, removing items by
 * quality and the skill tree. Each test either builds a game directly through NewGame, with a set
 * amount of money and one hero, or creates one through the menus. Each store is opened by running
 * its FSM action as a map NPC would. Items are then clicked through IPointerClickHandler and
 * alerts answered, and the money, bag amounts and flags are checked afterwards. Several helpers
 * are internal, so that ShopMoreTests can reuse RunAction, Click and Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void Buying_two_from_the_travelling_merchant_takes_the_price_twice_and_puts_two_in_the_bag()
    {
        try
        {
            // The test starts with 100 money, so the purchase can be traced: 100 minus two items
            // at 10 each leaves 80.
            NewGame(money: 100);
            var errors = Errors();
            RunAction(new OpenStoreUIByMap());
            var store = FacadeMgr.uiMgr.GetUI<StoreSystem>(SystemType.PropStore);
            Assert.True(store.gameObject.activeSelf);

            // Tab clicks the store tab named "0" and returns the entry for prop 5302.
            var ration = Tab(store, "0", "5302");
            Click(ration);
            var amount = FacadeMgr.uiMgr.GetUI<AmountSelection>(SystemType.AmountSelection);
            // One "add" takes the amount from 1 to 2, and the shown price doubles to 20.
            Find<Button>(amount.transform, "add").onClick.Invoke();
            Assert.Equal("20", amount.buyPrice.text);
            Find<Button>(amount.transform, "confirm").onClick.Invoke();

            Assert.Equal(80, FacadeMgr.gameData.money.Value);
            Assert.Equal(2, FacadeMgr.gameData.GetPropAmount("5302"));
            // A successful purchase also opens the awards screen.
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.AwardsSystem).gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Buying_past_the_limited_stock_or_past_the_money_is_refused()
    {
        try
        {
            NewGame(money: 100);
            var errors = Errors();
            // Here the store is opened by naming its drop config and group directly, instead of
            // through the current map.
            RunAction(new OpenStoreUI { DropConfigName = MessageEnum.旅行商人.ToString(), DropGroupName = MessageEnum.梅特拉蒂.ToString() });
            var store = FacadeMgr.uiMgr.GetUI<StoreSystem>(SystemType.PropStore);
            var dagger = Tab(store, "1201", "5301");
            Assert.Equal("3", dagger.num.text);
            Click(dagger);
            var amount = FacadeMgr.uiMgr.GetUI<AmountSelection>(SystemType.AmountSelection);
            // Four "add" clicks would reach 5, but the amount stops at the stock of 3: 3 × 30 =
            // 90.
            for (int i = 0; i < 4; i++) Find<Button>(amount.transform, "add").onClick.Invoke();
            Assert.Equal("90", amount.buyPrice.text);
            Find<Button>(amount.transform, "confirm").onClick.Invoke();
            // 100 − 90 leaves 10 money, and all three daggers are in the bag.
            Assert.Equal(10, FacadeMgr.gameData.money.Value);
            Assert.Equal(3, FacadeMgr.gameData.GetPropAmount("5301"));

            // The entry is looked up again after the purchase, and it now reports that it is sold
            // out.
            dagger = Tab(store, "1201", "5301");
            Assert.True(dagger.sellOut);
            Click(dagger);
            // A sold-out entry does not open the amount selection.
            Assert.False(amount.gameObject.activeSelf);

            // Two of prop 5304 are tried with only 10 money left; the purchase is refused, so
            // money stays 10 and none are added.
            Click(Tab(store, "1201", "5304"));
            Find<Button>(amount.transform, "add").onClick.Invoke();
            Find<Button>(amount.transform, "confirm").onClick.Invoke();
            Assert.Equal(10, FacadeMgr.gameData.money.Value);
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5304"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // In a new game made through the menus, the rotating shop's button (a later scene's start object carrying
    // OpenBuffCards) shows all 13 of its group.
    [Fact]
    public void The_rotating_shop_opens_on_the_hero_job_tab_and_its_tabs_filter_by_job()
    {
        try
        {
            var errors = NewGameTests.StartNewGame(GameTypes.JobType.游侠, "Tester");
            // The button carries OpenBuffCards the way the later scene's start object does;
            // invoking its onClick opens the rotating shop.
            var open = new GameObject("OpenBuffCards").AddComponent<Button>();
            open.gameObject.AddComponent<OpenBuffCards>();
            open.onClick.Invoke();
            var shop = FacadeMgr.uiMgr.GetUI<RandomStoreSystem>(SystemType.RandomStoreSystem);
            var tabs = shop.vlayout.GetComponentsInChildren<Button>();
            // There are six tabs: the first five are labelled with the jobs, and the sixth, at
            // index 5, is checked further down.
            Assert.Equal(6, tabs.Length);
            Assert.Equal(new[] { "Warrior", "Knight", "Mage", "Ranger", "Priest" }, tabs.Take(5).Select(t => t.GetComponentInChildren<Text>().text));
            var ranger = new[] { "5102", "5120", "5301", "5304", "5313", "5611", "5612" };
            // The shop first opens on the hero's job, JobType.游侠, and lists that job's seven
            // items.
            Assert.Equal(ranger, Shown(shop));
            // The tabs are indexed by job enum value, so this clicks the JobType.战士 tab.
            tabs[(int)GameTypes.JobType.战士].onClick.Invoke();
            Assert.Equal(new[] { "5102", "5120", "5301", "5304", "5305", "5311", "5312", "5313", "5611", "5612" }, Shown(shop));
            tabs[5].onClick.Invoke();
            Assert.Equal(new[] { "5302", "5303" }, Shown(shop));
            // After the shop is closed and opened again, it starts on the hero's job tab, not on
            // the last tab clicked.
            Find<Button>(shop.transform, "Close").onClick.Invoke();
            open.onClick.Invoke();
            Assert.Equal(ranger, Shown(shop));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static string[] Shown(Component shop)
    {
        // Every StoreItem is expected to have a slot; unlike ShopMoreTests.Shown, no null check is
        // made.
        return shop.GetComponentsInChildren<StoreItem>().Select(i => i.slot.propId).OrderBy(x => x).ToArray();
    }

    [Fact]
    public void Selling_at_the_merchant_pays_half_the_buy_price_and_takes_the_items_from_the_bag()
    {
        try
        {
            NewGame(money: 0);
            // The bag gets two of 5302 and one of 5301, so the sale can be traced to money 25.
            FacadeMgr.gameData.AddEquipByConfig("5302", 2, true, false);
            FacadeMgr.gameData.AddEquipByConfig("5301", 1, true, false);
            var errors = Errors();
            RunAction(new OpenWithDrawUI { withdrawtype = WithDrawShowType.WithDrawProps });
            var sell = FacadeMgr.uiMgr.GetUI<WithDrawSystem>(SystemType.WithDrawSystem);

            // Clicking a stack opens SellSelection; one "add" raises the amount to sell from 1 to
            // 2, which covers the whole stack.
            Click(Row(sell, "5302"));
            var selection = FacadeMgr.uiMgr.GetUI<SellSelection>(SystemType.SellSelection);
            Find<Button>(selection.transform, "add").onClick.Invoke();
            Find<Button>(selection.transform, "confirm").onClick.Invoke();
            // The single 5301 is marked by its row click alone.
            Click(Row(sell, "5301"));
            // Nothing is paid while items are only marked; the payment waits for the recycle
            // button and its alert.
            Assert.Equal(0, FacadeMgr.gameData.money.Value);
            sell.recycleBtn.onClick.Invoke();
            AlertButton("one").onClick.Invoke();

            // Each item pays half its buy price with C# integer division: 10 / 2 × 2 + 30 / 2 = 10
            // + 15 = 25.
            Assert.Equal(10 / 2 * 2 + 30 / 2, FacadeMgr.gameData.money.Value);
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5302"));
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5301"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Decomposing_a_blade_gives_its_first_material_and_removes_the_blade()
    {
        try
        {
            NewGame(money: 0);
            FacadeMgr.gameData.AddEquipByConfig("5304", 1, true, false);
            var errors = Errors();
            RunAction(new OpenWithDrawUI { withdrawtype = WithDrawShowType.EquipDecomSystem });
            var decompose = FacadeMgr.uiMgr.GetUI<WithDrawSystem>(SystemType.WithDrawSystem);

            // Decomposing works like selling: mark the row, press recycle, then confirm the alert
            // with "one".
            Click(Row(decompose, "5304"));
            decompose.recycleBtn.onClick.Invoke();
            AlertButton("one").onClick.Invoke();

            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5304"));
            // One blade is expected to give two of 5306 and no money.
            Assert.Equal(2, FacadeMgr.gameData.GetPropAmount("5306"));
            Assert.Equal(0, FacadeMgr.gameData.money.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The quality toggles mark every shown item of the picked qualities for removal, and only those.
    [Fact]
    public void Remove_by_quality_marks_the_items_of_the_ticked_quality()
    {
        try
        {
            NewGame(money: 0);
            FacadeMgr.gameData.AddEquipByConfig("5304", 1, true, false);
            FacadeMgr.gameData.AddEquipByConfig("5301", 1, true, false);
            var errors = Errors();
            RunAction(new OpenWithDrawUI { withdrawtype = WithDrawShowType.EquipDecomSystem });
            var decompose = FacadeMgr.uiMgr.GetUI<WithDrawSystem>(SystemType.WithDrawSystem);

            // The quality toggle at the index of QualityType.普通 is ticked, then removeGroup marks
            // the shown rows of that quality.
            Click(decompose.selected[(int)GameTypes.QualityType.普通]);
            decompose.removeGroup.onClick.Invoke();
            // Only 5301 is marked; 5304, of another quality, keeps its delete flag false.
            Assert.True(Row(decompose, "5301").delete.Value);
            Assert.False(Row(decompose, "5304").delete.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void In_the_skill_tree_unlocking_spends_job_coins_buying_spends_skill_points_and_a_row_waits_for_the_row_before_and_its_level()
    {
        try
        {
            NewGame(money: 0);
            // Ten job coins and 100 skill points make each spend traceable: 10 → 8 coins and 100 →
            // 25 points.
            FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.战士, 10);
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 100, false);
            var errors = Errors();
            RunAction(new OpenSkillStore());
            var tree = FacadeMgr.uiMgr.GetUI<SkillStore>(SystemType.SkillStore);
            var first = tree.database[0].SkillItemLists[0].SkillItems[0];
            var second = tree.database[0].SkillItemLists[1].SkillItems[0];
            // An item in the second row cannot be bought until the first row's item is bought.
            Assert.False(second.canbuy);

            // The first click on a locked item offers to unlock it; confirming costs 2 job coins.
            Click(first);
            AlertButton("one").onClick.Invoke();
            Assert.Equal(8, FacadeMgr.gameData.GetCoin(GameTypes.JobType.战士));
            Assert.False(first.IsLock());
            // Once unlocked, a click offers the purchase; confirming costs 75 skill points and
            // puts the skill's prop 5311 in the bag.
            Click(first);
            AlertButton("one").onClick.Invoke();
            Assert.Equal(25, FacadeMgr.gameData.skillPoint.Value);
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5311"));

            Assert.True(second.canbuy);
            // The row before is now done, but the heroes' top level is below the item's
            // levelRequire, so the level check alone must block it.
            Assert.True(FacadeMgr.gameData.MaxLevel() < second.levelRequire);
            var alert = FacadeMgr.uiMgr.alert;
            Click(second);
            // The alert reference is compared before and after the click, to show that no new
            // alert opened; the item stays locked and no coins are spent.
            Assert.Same(alert, FacadeMgr.uiMgr.alert);
            Assert.True(second.IsLock());
            Assert.Equal(8, FacadeMgr.gameData.GetCoin(GameTypes.JobType.战士));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static SellItemInterator Row(Component screen, string propId)
    {
        // Single throws if the prop has no row or more than one; rows with no data are skipped.
        return screen.GetComponentsInChildren<SellItemInterator>().Single(i => i.data.Value != null && i.data.Value.propId == propId);
    }

    static Button AlertButton(string name)
    {
        return Find<Button>(FacadeMgr.uiMgr.alert.transform, name);
    }

    static void NewGame(int money)
    {
        // Boots to Login and replaces any earlier game data, then sets the map, the money and one
        // hero of the given job.
        GameHost.BootToLogin();
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        FacadeMgr.gameData.currentMapRootName.Value = MessageEnum.梅特拉蒂.ToString();
        FacadeMgr.gameData.orignalMapName = MessageEnum.梅特拉蒂.ToString();
        FacadeMgr.gameData.money.Value = money;
        var hero = new CharacterData { Cid = 1 };
        hero.battleInfo.job = GameTypes.JobType.游侠;
        FacadeMgr.gameData.SimulatorData(new List<CharacterData> { hero });
    }

    // The action as the map NPC's FSM state runs it.
    internal static void RunAction(FsmStateAction action)
    {
        // The object stays inactive until the FSM is assigned, so the component's enable code
        // first runs with the "Open" state in place.
        var go = new GameObject("Npc");
        go.SetActive(false);
        go.AddComponent<PlayMakerFSM>().Fsm = new Fsm { States = new[] { new FsmState("Open") { Actions = new[] { action } } } };
        go.SetActive(true);
        // One frame lets the FSM enter its only state and run the action.
        EngineLoop.Step();
    }

    // Clicks the store's tab and returns the shown entry of the prop.
    static StoreItem Tab(Component store, string tab, string propId)
    {
        Find<Button>(store.transform, tab).onClick.Invoke();
        // The tab button is clicked first, then the single entry for the prop is taken from what
        // that tab shows.
        return store.GetComponentsInChildren<StoreItem>().Single(i => i.slot != null && i.slot.propId == propId);
    }

    /// <summary>
    /// The click goes straight to the component's IPointerClickHandler without any raycast; a
    /// component that does not implement it throws InvalidCastException.
    /// </summary>
    internal static void Click(Component c)
    {
        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current));
    }

    internal static List<string> Errors()
    {
        var errors = new List<string>();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            // Only Error and Exception entries are kept; the list collects from the moment this is
            // called.
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        return errors;
    }

    static T Find<T>(Transform root, string name) where T : Component
    {
        return Utility.FindChild<T>(root, name);
    }
}
