/*
 * Drives the hero sheet, its bag and the party HUD's food screen through the same clicks a player
 * makes, then checks the character data they change. Each test builds a fresh game with NewGame,
 * starts collecting logged errors, opens the sheet from the HUD, and clicks slots and bag rows
 * through their pointer handlers. EngineLoop frames are run wherever the UI must refresh before it
 * is read. The finally block resets the host so that no game data or UI carries into the next
 * test.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// The hero sheet (TeamSystem) with its bag (BagEquipChangeSystem) and the party HUD's food screen (RecoverySystem).
public class TeamTests
{
    [Fact]
    public void The_party_hud_opens_the_hero_sheet_showing_the_heros_stats()
    {
        try
        {
            NewGame();
            var errors = Errors();
            var team = OpenFromHud();

            Assert.Same(Hero, team.currentSelect.Value);
            Assert.Equal("Tester", team.nameText.text);
            Assert.Equal("1", team.levelText.text);
            // Both values are cast to int, so a current HP of 279.6 against a maximum of 300 reads
            // "279/300".
            Assert.Equal($"{(int)Hero.CurrentHp.Value}/{(int)new AttributeMgr(Hero).GetAttributes().MAXHP}", team.hptext.text);
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.BagEquipChangeSystem).gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Equipping_puts_the_item_on_that_hero_and_takes_it_off_the_one_who_had_it()
    {
        try
        {
            NewGame();
            var sword = Add("5612");
            var other = FacadeMgr.gameData.AddCharacter(2001);
            var errors = Errors();
            var team = OpenFromHud();
            var slot = Slot(team.weaponSlots[0]);
            // Clicking a slot opens the bag for that slot, and clicking a row then equips that
            // item into it.
            Click(slot);
            Click(Row("5612"));
            Assert.Equal(Hero.Cid, sword.ownerId);
            Assert.Equal(sword.id, Hero.weapons[0]);
            // The slot only shows its new item after two frames have run.
            EngineLoop.Run(2);
            Assert.Same(sword, slot.GetEquipData());

            // The same slot component is reused, and now shows the second hero's equipment.
            Select(team, other);
            Click(slot);
            Click(Row("5612"));
            Assert.Equal(other.Cid, sword.ownerId);
            Assert.Equal(sword.id, other.weapons[0]);
            // Moving the sword clears the first hero's weapon slot to 0 as well as changing its
            // owner.
            Assert.Equal(0, Hero.weapons[0]);

            // A click count of 2 takes the sword off, leaving it with no owner.
            Click(slot, 2);
            Assert.Equal(0, sword.ownerId);
            Assert.Equal(0, other.weapons[0]);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The bag lists only what the hero's job may use (FillterMgr); skills go to the clicked slot, a card to the hero.
    [Fact]
    public void The_bag_offers_only_what_the_job_can_use_and_skills_and_cards_go_to_their_slots()
    {
        try
        {
            NewGame();
            Add("5612");
            Add("5610");
            Add("5102");
            var skill = Add("5120");
            var card = Add("5630");
            var errors = Errors();
            var team = OpenFromHud();

            Click(Slot(team.weaponSlots[0]));
            // Three weapons were added but 5610 must not be listed, and the order of the rows is
            // part of the check.
            Assert.Equal(new[] { "5102", "5612" }, Rows().Select(r => r.data.Value.propId));

            Click(Slot(team.skillSlot[2]));
            Click(Row("5120"));
            // The skill takes the index of the slot that was clicked, here 2, and not the first
            // free one.
            Assert.Equal(2, skill.slot);
            Assert.Equal(skill.id, Hero.skills[2]);

            Click(team.cardSlot);
            Click(Row("5630"));
            Assert.Equal(Hero.Cid, card.ownerId);
            Assert.Same(card, Hero.GetEquipCard());
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Three_runes_in_a_row_give_their_combination_skill_and_a_skill_slots_AI_toggle_is_kept()
    {
        try
        {
            NewGame();
            var runes = new[] { "5601", "5602", "5603" }.Select(id => Add(id)).ToArray();
            var errors = Errors();
            var team = OpenFromHud();
            var bag = FacadeMgr.uiMgr.GetUI<BagEquipChangeSystem>(SystemType.BagEquipChangeSystem);
            for (int i = 0; i < 3; i++)
            {
                // With i running from 0 to 2, the runes fill slots 3, 4 and 5 in a row.
                Click(Slot(team.runeSlot[3 + i]));
                bag.toggle.Single(t => t.propId == runes[i].propId).toggle.isOn = true;
                Click(Row(runes[i].propId));
                Assert.Equal(3 + i, runes[i].slot);
            }
            // Two frames let the special skills and their layout rebuild before they are counted.
            EngineLoop.Run(2);

            Assert.Equal("Rune Trio", Assert.Single(Hero.GetSpecialSkills()).Id);
            Assert.Equal(1, team.specialLayout.childCount);

            // Switching on only toggle 1 must set trigger 1 and leave trigger 0 off.
            team.lockSkillItems[1].GetComponent<Toggle>().isOn = true;
            Assert.True(Hero.GetLockTrigger(1));
            Assert.False(Hero.GetLockTrigger(0));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Using_food_from_the_sheet_runs_its_Lua_on_the_hero_and_removes_one_from_the_bag()
    {
        try
        {
            NewGame();
            Add("5620", 2);
            var errors = Errors();
            var team = OpenFromHud();
            Hero.ChangeHp(-250);
            team.useProp.onClick.Invoke();
            Click(Row("5620"));

            // The range allows for a fractional result after the food's Lua heals the hero from
            // 250 below full.
            Assert.InRange(Hero.CurrentHp.Value, 279, 280);
            // Two were added and one was used, so one remains.
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5620"));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Feeding_from_the_party_hud_runs_the_foods_Lua_on_that_hero_and_removes_one()
    {
        try
        {
            NewGame();
            Add("5620", 2);
            Hero.ChangeHp(-250);
            var errors = Errors();
            // The recovery button opens RecoverySystem for the hero of that HUD.
            Hud().recovyButton.onClick.Invoke();
            var recovery = FacadeMgr.uiMgr.GetUI<RecoverySystem>(SystemType.RecoverySystem);
            Assert.Same(Hero, recovery.currentPlayer);
            var row = recovery.layout.GetComponentsInChildren<PlayerPropInterator>().Single();
            Click(row);

            Assert.InRange(Hero.CurrentHp.Value, 279, 280);
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5620"));
            // The row's "num" label is refreshed to the amount left.
            Assert.Equal("1", Utility.FindChild<Text>(row.transform, "num").text);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    /// <summary>
    /// Single throws if no character, or more than one, has this name, which catches a duplicated
    /// or missing hero.
    /// </summary>
    internal static CharacterData Hero => FacadeMgr.gameData.mapCharacterInfos.Values.Single(c => c.Name == "Tester");

    // A game in progress made as the character creator makes one (CharacterCreatorSystem.CreateCharacterData).
    internal static void NewGame()
    {
        GameHost.BootToLogin();
        // Earlier game data is disposed before new data is loaded, so no characters or props are
        // carried over.
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        var gd = FacadeMgr.gameData;
        gd.currentMapRootName.Value = MessageEnum.梅特拉蒂.ToString();
        gd.orignalMapName = MessageEnum.梅特拉蒂.ToString();
        var hero = new CharacterCreateModuleMgr(gd.behaviourPoint, JobType.战士).Characters.characterData;
        hero.cnName = "Tester";
        hero.sex = 1;
        hero.characterModelPath = "Models/Units/Hero";
        hero.CurrentAp = new ReactiveProperty<double>();
        hero.CurrentHp = new ReactiveProperty<double>();
        gd.InitAllHallows();
        gd.SimulatorData(new List<CharacterData> { hero });
        gd.SetFightSlot();
        gd.InitAllBasePointByBehaviours();
        // The attack above the job template is kept in growthAdd, and att is reset to the plain
        // template.
        hero.battleInfo.growthAdd = hero.battleInfo.att - GameDataMgr.GetJobTemplate(hero.battleInfo.job);
        hero.battleInfo.att = GameDataMgr.GetJobTemplate(hero.battleInfo.job);
        // Attributes are computed once so that later reads start from a computed state.
        new AttributeMgr(hero).GetAttributes();
    }

    internal static List<string> Errors()
    {
        var errors = new List<string>();
        // Only Error and Exception messages logged after this call are collected; warnings are
        // ignored.
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        return errors;
    }

    internal static EquipData Add(string propId)
    {
        return Add(propId, 1);
    }

    static EquipData Add(string propId, int num)
    {
        FacadeMgr.gameData.AddEquipByConfig(propId, num, true, false);
        // Takes the last matching entry in the props collection as the item just added.
        return FacadeMgr.gameData.props.Values.Last(p => p.propId == propId);
    }

    // The map's party HUD, as the scene holds it.
    static PlayerHudItem Hud()
    {
        // The HUD prefab is placed under the canvas, and one frame lets its items bind to the
        // party.
        ResourceMgr.CreateUIPrefab("PlayerHuds/PlayerHud", FacadeMgr.uiMgr.Canvas);
        EngineLoop.Step();
        // Exactly one HUD item must be bound to the hero.
        return Object.FindObjectsOfType<PlayerHudItem>().Single(h => h.data.Value == Hero);
    }

    internal static TeamSystem OpenFromHud()
    {
        var hud = Hud();
        // The portrait's Icon button opens the sheet, which needs two frames to appear.
        Utility.FindChild<Button>(hud.transform, "Icon").onClick.Invoke();
        EngineLoop.Run(2);
        return FacadeMgr.uiMgr.GetUI<TeamSystem>(SystemType.Team);
    }

    static void Select(TeamSystem team, CharacterData hero)
    {
        // The team list's entry for that hero is clicked, then two frames let the sheet switch to
        // that hero.
        team.root.GetComponentsInChildren<TeamItem>().Single(t => t.data == hero).btn.onClick.Invoke();
        EngineLoop.Run(2);
    }

    static InteratorSlot Slot(Transform slot)
    {
        return slot.GetComponent<InteratorSlot>();
    }

    static BagItemInterator[] Rows()
    {
        var bag = FacadeMgr.uiMgr.GetUI<BagEquipChangeSystem>(SystemType.BagEquipChangeSystem);
        // Inactive rows are skipped, so only what the bag currently offers is returned.
        return bag.baglayout.GetComponentsInChildren<BagItemInterator>().Where(r => r.gameObject.activeSelf).ToArray();
    }

    internal static BagItemInterator Row(string propId)
    {
        return Rows().Single(r => r.data.Value.propId == propId);
    }

    /// <summary>
    /// The cast throws if the component has no click handler, and count stands for the click count
    /// of a double click.
    /// </summary>
    static void Click(Component c, int count = 1)
    {
        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData(EventSystem.current) { clickCount = count });
    }
}
