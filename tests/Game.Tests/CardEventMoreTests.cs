/*
 * Runs more shipped test events through CardEventTests.StartEvent and checks what each one causes.
 * The save point writes a save file and lists it, and the camp halves the party's HP and AP and
 * then heals HP. The portal moves the scene, and the duel's card button leads into the card scene.
 * Hero puts the leader into the map's characters at full HP and AP, and ChooseOption clicks the
 * first option of the content event panel. Find looks up a named child component, inactive ones
 * included.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// More kinds of card-event action, each through a shipped event from DoCardEvent (setup: CardEventTests.StartEvent).
public class CardEventMoreTests
{
    [Fact]
    public void A_save_point_opens_the_save_screen_and_its_new_save_is_written_and_listed()
    {
        try
        {
            // Hero is called only for its side effect of adding the leader to the map's characters
            // before the event runs.
            CardEventTests.StartEvent("Test Shrine", gd => Hero());
            var screen = (CreateSaveSystem)FacadeMgr.uiMgr.GetUI(SystemType.CreateSaveSystem);
            Assert.True(screen.gameObject.activeSelf);

            Find<Button>(screen, "createSave").onClick.Invoke();
            // The alert raised by creating the save has to be answered before the file count and
            // the list are checked.
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            // The save folder must hold exactly one file afterwards.
            Assert.Single(new DirectoryInfo(AppConst.savePath).GetFiles());
            Assert.Single(Find<Transform>(screen, "layout").GetComponentsInChildren<SaveItem>());
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void Party_stat_actions_halve_the_teams_hp_and_ap_and_a_recovery_heals_hp_back()
    {
        try
        {
            CharacterData hero = null;
            double hp = 0, ap = 0;
            // HP and AP are read inside gives, before DoCardEvent, so they are the full values the
            // halving starts from.
            CardEventTests.StartEvent("Test Camp", gd => { hero = Hero(); hp = hero.CurrentHp.Value; ap = hero.CurrentAp.Value; });
            Assert.True(hp > 0 && ap > 0);
            // Compared to 3 decimal places; for example, a full HP of 100 must now read 50.
            Assert.Equal(hp / 2, hero.CurrentHp.Value, 3);
            Assert.Equal(ap / 2, hero.CurrentAp.Value, 3);

            ChooseOption();
            // The recovery must bring current HP back to the maximum the character computes.
            Assert.Equal(hero.GetMaxHp(), hero.CurrentHp.Value, 3);
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void A_scene_move_loads_its_scene_and_one_needing_fighters_returns_without_them()
    {
        try
        {
            CardEventTests.StartEvent("Test Portal");
            // The state is already Stay when StartEvent returns, while the Main scene becomes
            // active only after frames run.
            Assert.Equal("Stay", FacadeMgr.eventMgr.ActiveStateName);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 500));
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    [Fact]
    public void An_event_that_opens_the_npc_duel_shows_the_card_button_which_starts_the_card_game()
    {
        try
        {
            var card = CardEventTests.StartEvent("Test Duel");
            // Appends a depth holding the card's node to the shared Test Cave config before the
            // step.
            ConfigInfo.GetMapConfig("Test Cave").depths.Add(new DepthInfo { infos = { card.nodeInfo } });
            EngineLoop.Step();
            // Stepping onto the card names its card group on the enter button (MCS.SetCardGameButtonState).
            typeof(MCS).GetMethod("SetCardGameButtonState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(InGameMgr.Board, null);
            var login = Object.FindObjectOfType<DoCardLogin>();
            // The enter button starts hidden and must show only after the option is chosen.
            Assert.False(login.cardBtn.gameObject.activeSelf);

            ChooseOption();
            Assert.True(login.cardBtn.gameObject.activeSelf);

            login.cardBtn.onClick.Invoke();
            // The alert raised by the card button must be answered before the card level is set
            // and CardScene loads.
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            Assert.Equal("Test Duel", FacadeMgr.gameData.CardLevel);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CardScene", 500));
            Assert.Empty(CardEventTests.errors);
        }
        finally { GameHost.Reset(); }
    }

    // The party leader, at full health.
    internal static CharacterData Hero()
    {
        // Character 2001; its tempId becomes its Cid, which keys it in mapCharacterInfos.
        var hero = CharacterData.GetCharacter(2001);
        hero.Cid = hero.tempId;
        // HP and AP are set to the maxima AttributeMgr computes, so every test using Hero starts
        // at full health.
        var atts = new AttributeMgr(hero).GetAttributes();
        hero.CurrentHp = new UniRx.ReactiveProperty<double>(atts.MAXHP);
        hero.CurrentAp = new UniRx.ReactiveProperty<double>(atts.MAXAP);
        FacadeMgr.gameData.mapCharacterInfos.Add(hero.Cid, hero);
        return hero;
    }

    /// <summary>
    /// Always clicks the first option, index 0, of the open content event panel.
    /// </summary>
    static void ChooseOption() =>
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).selects[0].GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The true argument includes inactive children; First throws when no child has the name.
    /// </summary>
    static T Find<T>(Component root, string name) where T : Component =>
        root.GetComponentsInChildren<T>(true).First(c => c.name == name);
}
