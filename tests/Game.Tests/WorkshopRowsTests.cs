/*
 * Each workshop screen (alchemist, forge, decomposition, upgrade smith and combine box) is driven
 * through its own buttons on a fresh game that ForgeTests.NewGame seeds with the given item ids
 * and counts. The results are then read back as bag amounts or as the item's Exp. Every test
 * asserts that the error list returned by NewGame stayed empty, and calls GameHost.Reset in
 * finally so the next test starts from a clean host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The workshop screens with the recipes, bounds and prices their tables ship.
public class WorkshopRowsTests
{
    [Fact]
    public void The_alchemist_prepares_herbs_from_roots()
    {
        try
        {
            // NewGame takes (propId, count) pairs and returns the list of errors logged from then
            // on; the two units given here are both used up by a single brew, as the amounts
            // checked below show.
            var errors = ForgeTests.NewGame(("5113", 2));
            var medical = (MedicalSystem)FacadeMgr.uiMgr.OpenUI(SystemType.MedicalSystem);
            // Only active rows are searched, because the list also holds rows the screen has
            // hidden.
            medical.Interators2.First(x => x.gameObject.activeSelf && x.propConfig.Id == "5106").onClick();
            ForgeTests.Click(medical, "Brew");
            Assert.Equal(0, ForgeTests.Amount("5113"));
            Assert.Equal(1, ForgeTests.Amount("5106"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_smith_forges_an_ingot_on_the_material_tab()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5101", 3));
            var forge = (ForgeSystem)FacadeMgr.uiMgr.OpenUI(SystemType.ForgeSystem);
            // One engine step runs the opened screen's frame before its tab is clicked, as for the
            // other screens opened this way.
            EngineLoop.Step();
            ForgeTests.Click(forge, "Tabs/5");
            // The ingot row is looked up only after the tab click, among the rows left active;
            // three of the ore go into one ingot.
            forge.Interators2.First(x => x.gameObject.activeSelf && x.propConfig.Id == "5112").onClick();
            ForgeTests.Click(forge, "Forge");
            Assert.Equal(0, ForgeTests.Amount("5101"));
            Assert.Equal(1, ForgeTests.Amount("5112"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // A plain dagger gives 1 scrap (level 1 of 10 on the plain weapon bound); the armour, the ration (an item)
    // and the skill book 2 each (their bounds' top).
    [Fact]
    public void A_plain_dagger_an_armour_an_item_and_a_skill_book_decompose_into_scrap()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5301", 1), ("5611", 1), ("5302", 1), ("5313", 1));
            ShopTests.RunAction(new OpenWithDrawUI { withdrawtype = WithDrawShowType.EquipDecomSystem });
            var screen = FacadeMgr.uiMgr.GetUI<WithDrawSystem>(SystemType.WithDrawSystem);
            // Rows whose data is null are empty slots and are skipped; the query is turned into a
            // list first, so clicks that change the screen do not change which rows are visited.
            foreach (var item in screen.GetComponentsInChildren<SellItemInterator>().Where(i => i.data.Value != null).ToList())
                ShopTests.Click(item);
            screen.recycleBtn.onClick.Invoke();
            // Recycling asks for confirmation through the shared alert; its single button accepts.
            Utility.FindChild<Button>(FacadeMgr.uiMgr.alert.transform, "one").onClick.Invoke();
            // Amount is passed as a method group, so the sum is zero only when all four items are
            // gone.
            Assert.Equal(0, new[] { "5301", "5611", "5302", "5313" }.Sum(ForgeTests.Amount));
            Assert.Equal(7, ForgeTests.Amount("5306"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void The_upgrade_smith_upgrades_an_armour()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5611", 1));
            // Ten skill points are granted before the upgrade; three are spent by the three
            // charges below.
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 10, false);
            var armour = FacadeMgr.gameData.props.Values.First(x => x.propId == "5611");
            var bramst = (BramstSystem)FacadeMgr.uiMgr.OpenUI(SystemType.BramstSystem);
            EngineLoop.Step();
            ForgeTests.Click(bramst, "Tabs/1202");
            bramst.Interators.First(x => x.data.Value == armour).extract.onClick.Invoke();
            // Each charge counts once, so three charges and one Upgrade leave the armour at Exp 3.
            for (int i = 0; i < 3; i++) ForgeTests.Click(bramst, "Charge");
            ForgeTests.Click(bramst, "Upgrade");
            Assert.Equal(3, armour.Exp);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The smith opens on its first tab's type (the ore is not listed), and a legendary weapon levels as the god weapons do.
    [Fact]
    public void The_upgrade_smith_charges_a_legendary_weapon()
    {
        try
        {
            var errors = ForgeTests.NewGame(("5304", 1), ("5101", 1));
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint, 10, false);
            var blade = FacadeMgr.gameData.props.Values.First(x => x.propId == "5304");
            var bramst = (BramstSystem)FacadeMgr.uiMgr.OpenUI(SystemType.BramstSystem);
            EngineLoop.Step();
            // No tab is clicked here, so this checks the screen's opening listing.
            Assert.DoesNotContain(bramst.Interators, x => x.gameObject.activeSelf && x.data.Value.propId == "5101");
            bramst.Interators.First(x => x.data.Value == blade).extract.onClick.Invoke();
            // A single charge gives Exp 1, the same step per charge as the armour above.
            ForgeTests.Click(bramst, "Charge");
            ForgeTests.Click(bramst, "Upgrade");
            Assert.Equal(1, blade.Exp);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The materials reach the box's top material level, so the combine is sure.
    [Fact]
    public void The_box_combines_five_materials_into_an_ingot()
    {
        try
        {
            var materials = new[] { "5105", "5108", "5110", "5306", "5307" };
            // Each material is given exactly once, so the zero sum checked below proves all five
            // were consumed.
            var errors = ForgeTests.NewGame(materials.Select(m => (m, 1)).ToArray());
            var box = (CombineSystem)FacadeMgr.uiMgr.OpenUI(SystemType.CombineSystem);
            EngineLoop.Step();
            ForgeTests.Click(box, "Tabs/5");
            for (int i = 0; i < 5; i++) CombineTests.Put(box, i, materials[i]);
            // A rate of 1 means the combine cannot fail, so the single result below is certain.
            Assert.Equal(1, CombineTests.Rate(box));
            ForgeTests.Click(box, "Combine");
            // Comined is called directly after the click, and the amounts are read only after it
            // has run.
            box.Comined();
            Assert.Equal(0, materials.Sum(ForgeTests.Amount));
            Assert.Equal(1, ForgeTests.Amount("5112"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }
}
