using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// Reached by play from a new game made through the menus: the start town's Moon altar and its hallow, the town's
// parcel card (the letter, the diary, the duel cards, a battle potion and a second god weapon), its recruit card and
// its Brute, the Forest's fork, and the names on the card faces.
public class HallowAndSourcesTests
{
    static List<string> errors;

    // A new game on the start town's board, or, given a depth, come to the Forest at the start of that depth as its
    // map save holds it (the board's InGame scene built as the board tests build it).
    static MCS Board(int forestDepth = 0)
    {
        errors = NewGameTests.StartNewGame(JobType.战士, "Tester");
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "InGame") World.BuildInGame(); };
        return forestDepth > 0 ? Forest(forestDepth) : World.EnterBoard();
    }

    static MCS Forest(int depth)
    {
        FacadeMgr.gameData.currentMapRootName.Value = World.Forest;
        FacadeMgr.gameData.GetMapSave(World.Forest);
        FacadeMgr.gameData.AddMapSave(new MapSaveData { MapName = World.Forest, currentDepth = depth });
        return World.EnterBoard();
    }

    // A new game on the start town's board whose parcel card, past the glove card, has been taken.
    internal static List<string> TakeParcel()
    {
        var board = Board();
        World.Click(board.allcards[7]);
        World.Click(board.allcards[8]);
        return errors;
    }

    // The hallows the hallow bag lists, opened by its system entry (the pause wheel's Hallows).
    static string[] HallowBag()
    {
        ConfigInfo.SystemConfigInfo[904].Do();
        var bag = FacadeMgr.uiMgr.GetUI<BagEquipHallowSystem>(SystemType.BagEquipHallowSystem);
        EngineLoop.Run(20);
        var shown = bag.baglayout.GetComponentsInChildren<HallowBagInterator>().Select(i => i.data.Value.propId).ToArray();
        bag.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        return shown;
    }

    // The altar (beside the glove card) tells of and gives the hallow lying on its node; on its own map the hallow
    // bag lists it; the hallow list names it and releases it for its cost; the town's trap room, a battle on the
    // town's board, carries the relic's buff, its card shown by name as the battle starts.
    [Fact]
    public void The_towns_moon_altar_gives_its_hallow_which_the_bag_lists_the_list_releases_and_the_towns_battles_carry()
    {
        try
        {
            var board = Board();
            var gd = FacadeMgr.gameData;
            World.Click(board.allcards[7]);
            World.Click(board.allcards[6]);
            var altar = FacadeMgr.uiMgr.GetUI<MoonHallowSystem>(SystemType.MoonHallowSystem);
            Assert.True(altar.gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => NewGameTests.PopShown("Found: Raises each hero's attack by 10 in the battles of its map."), 1000));
            Assert.True(gd.ContainProp("9204", 1));
            Assert.Equal(new[] { "9204" }, HallowBag());

            long souls = gd.skillPoint.Value;
            altar.hallowSlot.GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(5);
            var card = FacadeMgr.uiMgr.GetUI<HallowSystem>(SystemType.HallowSystem).GetComponentsInChildren<HallowCard>().Single();
            Assert.Equal("Moon Relic", card.text.text);
            card.mark.GetComponent<Button>().onClick.Invoke();
            World.ConfirmAlert();
            Assert.True(gd.IsReleaseHallow("9204"));
            Assert.Equal(souls - 3, gd.skillPoint.Value);

            FacadeMgr.uiMgr.CloseUI(SystemType.HallowSystem);
            altar.Close();
            Assert.True(TrapRoomTests.EnterTrapRoom(board).players[0].ContainBuff("9204"));
            var shown = FacadeMgr.uiMgr.GetUI<BuffShowEffect>(SystemType.BuffEffectSystem).playerBuffCards.Single();
            Assert.Equal("Moon Relic", Utility.FindChild<Text>(shown.transform, "Text").text);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The glove card is done once taken: entered again, nothing happens. The parcel card gives the courier's letter,
    // the book, the six duel cards, a battle potion and the Goddess Spear, once. Each card face shows its name.
    [Fact]
    public void The_towns_glove_and_parcel_are_taken_once_and_the_card_faces_show_their_names()
    {
        try
        {
            var board = Board();
            World.Click(board.allcards[7]);
            Enter();
            Assert.True(EngineLoop.RunUntil(() => NewGameTests.PopShown(Localization.Get(90013)), 1000));
            World.Click(board.allcards[8]);
            var set = new[] { "9202", "9203", "5701", "5702", "5703", "5704", "5705", "5706", "5751", "5140" };
            Assert.All(set, id => Assert.Equal(1, FacadeMgr.gameData.GetPropAmount(id)));
            Enter();
            Assert.All(set, id => Assert.Equal(1, FacadeMgr.gameData.GetPropAmount(id)));
            Assert.Equal(new[] { "Square", "Test Glove", "Test Parcel" }, new[] { 4, 7, 8 }.Select(i => board.allcards[i].core.text.text));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The parcel's spear is a second god weapon: the hero sheet's god slot (the party HUD's icon) opens the god bag
    // offering it beside the prologue's charm, and a click makes it the active one.
    [Fact]
    public void The_parcels_spear_is_offered_in_the_god_bag_beside_the_charm()
    {
        try
        {
            var board = Board();
            World.Click(board.allcards[7]);
            World.Click(board.allcards[8]);
            ResourceMgr.CreateUIPrefab("PlayerHuds/PlayerHud", FacadeMgr.uiMgr.Canvas);
            EngineLoop.Step();
            Utility.FindChild<Button>(Object.FindObjectOfType<PlayerHudItem>().transform, "Icon").onClick.Invoke();
            EngineLoop.Run(2);
            ShopTests.Click(FacadeMgr.uiMgr.GetUI(SystemType.Team).transform.Find("God/0").GetComponent<GodInteratorSlot>());
            EngineLoop.Run(5);
            var offered = FacadeMgr.uiMgr.GetUI(SystemType.GodInteratorSystem).GetComponentsInChildren<GodItemInterator>();
            Assert.Equal(new[] { "1437", "5140" }, offered.Select(x => x.data.Value.propId).OrderBy(id => id));
            var spear = offered.Single(x => x.data.Value.propId == "5140");
            spear.onClick();
            Assert.Same(spear.data.Value, FacadeMgr.gameData.godBattleData.equipGodWeapon);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The recruit card (past the duel card above the start) opens the recruit screen with its drop group's knight and his words;
    // its next button recruits him.
    [Fact]
    public void The_towns_recruit_card_opens_the_recruit_screen_and_the_knight_is_recruited()
    {
        try
        {
            var board = PastTheDuel();
            var gd = FacadeMgr.gameData;
            World.Click(board.allcards[0]);
            var screen = FacadeMgr.uiMgr.GetUI<SoulSystem>(SystemType.SoulSystem);
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal("Hired Knight", Utility.FindChild<Text>(screen.transform, "Name").text);
            Assert.Equal(Localization.Get(922001), Utility.FindChild<Text>(screen.transform, "Content").text);
            Utility.FindChild<Button>(screen.transform, "next").onClick.Invoke();
            Assert.False(screen.gameObject.activeSelf);
            Assert.Equal("Hired Knight", gd.GetCharacterData(2001).cnName);
            Assert.Equal(2, gd.mapCharacterInfos.Count);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The Brute's card (past the duel card) leads into its battle, whose placement screen stays open on a right click
    // and on Escape. Its Slash fells the unsteered hero: the battle is lost and, left, the card stands lost; entered
    // again by E (after a battle and two more board builds, whose quest trackers stay off the screen stack), the hero's
    // Slash fells the Brute, who drops his horn, and the card stands won.
    [Fact]
    public void The_brutes_battle_is_lost_when_it_fells_the_hero_and_won_when_entered_again()
    {
        try
        {
            var board = PastTheDuel();
            World.Click(board.allcards[2]);
            var battle = BattleTests.LoadedBattle();
            HeroControlTests.Dismiss();
            Assert.True(Object.FindObjectOfType<PickSystem>().gameObject.activeSelf);
            BattleTests.StartBattle(battle);
            var (hero, brute) = (battle.players[0], battle.enemys[0]);
            while (!hero.isDead) BruteHits(brute, hero);
            Assert.True(battle.gameIsFinish);
            Assert.Equal("Lost", Leave());

            World.EnterBoard();
            World.EnterBoard();
            Enter();
            battle = Battle();
            (hero, brute) = (battle.players[0], battle.enemys[0]);
            while (!brute.isDead)
            {
                Assert.True(EngineLoop.RunUntil(() => hero.skills[0].canActive && !hero.PlayerSkilling, 500));
                BattleTests.CastAndHit(hero, 0, brute);
                Played(hero);
            }
            Assert.Equal("Won", Leave());
            Assert.Equal(1, FacadeMgr.gameData.GetPropAmount("5110"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The parcel's potion, used from the battle's pause wheel (PropUseMenu, opened by the HUD's wheel key, which
    // the HUD labels) after the Brute's Slash, heals the hero.
    [Fact]
    public void The_parcels_potion_heals_the_hero_in_the_brutes_battle()
    {
        try
        {
            var board = Board();
            foreach (var i in new[] { 7, 8, 7, 4 }) World.Click(board.allcards[i]);
            PastTheDuel(board);
            World.Click(board.allcards[2]);
            var battle = Battle();
            var hero = battle.players[0];
            BruteHits(battle.enemys[0], hero);
            Assert.True(hero.Hp.Value < hero.MAXHP);
            Assert.Equal("Space", GameObject.Find("BattleCtrlHUD(Clone)/UseProp/Text").GetComponent<Text>().text);
            Input.QueueKeyDown(KeyCode.Space);
            EngineLoop.Run(5);
            var potion = Assert.Single(Object.FindObjectsOfType<PropUseItem>());
            Assert.Equal("5751", potion.data.Value.propId);
            potion.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(hero.MAXHP, hero.Hp.Value);
            Assert.Equal(0, FacadeMgr.gameData.GetPropAmount("5751"));
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The E key, which runs the current card's event again (the card's enter button) when no screen is open.
    internal static void Enter()
    {
        Input.QueueKeyDown(KeyCode.E);
        EngineLoop.Run(60);
    }

    // A new game on the town's board, stepped onto the duel card above the start and its offer taken.
    static MCS PastTheDuel(MCS board = null)
    {
        board ??= Board();
        World.Click(board.allcards[1]);
        FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).selects[0].GetComponent<Button>().onClick.Invoke();
        return board;
    }

    // The battle scene a card's event loads, started from the placement screen.
    static SimBattle Battle()
    {
        var battle = BattleTests.LoadedBattle();
        BattleTests.StartBattle(battle);
        return battle;
    }

    // The Brute's AI walks to the hero and casts Slash; the engine plays the skill's state (its hit, then its end).
    static void BruteHits(CharacterBattleCtrl brute, CharacterBattleCtrl hero)
    {
        Assert.True(EngineLoop.RunUntil(() => brute.PlayerSkilling, 2000));
        BattleTests.SkillStateHits(brute, "Slash", hero);
        Played(brute);
    }

    // The engine's end of the caster's skill state (SkillingChange at 0%).
    internal static void Played(CharacterBattleCtrl caster)
    {
        var end = new SkillingChange { percent = 0 };
        end.OnStateEnter(caster.ani, default, 0);
        end.OnStateUpdate(caster.ani, default, 0);
    }

    // The finished battle's leave button, confirmed; back on the board, the card's state.
    static string Leave()
    {
        EngineLoop.Run(50);
        GameObject.Find("LeftEvent(Clone)").GetComponent<Button>().onClick.Invoke();
        World.ConfirmAlert();
        World.WaitBoard();
        return FacadeMgr.eventMgr.ActiveStateName;
    }

    // Armed (an Iron Sword), tired and with a hero in the party, the fork (past the bridge beside the start) takes
    // the Forest's branch.
    [Fact]
    public void The_fork_on_the_forest_takes_the_forests_branch()
    {
        try
        {
            var board = Board(4);
            FacadeMgr.gameData.AddEquipByConfig("5102", 1, true, false);
            FacadeMgr.gameData.stima.Value = 9;
            World.Click(board.allcards[3]);
            World.Click(board.allcards[4]);
            Assert.Equal("Test Fork", FacadeMgr.gameData.currentPassEvent.EventName);
            Assert.Equal("Field", FacadeMgr.eventMgr.ActiveStateName);
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // The Forest's cards that hand something out give once: the way's draw, the chest's pick (and its loss, whose
    // screen stays open on a right click and on Escape), the courier's errand (the town parcel's letter handed over)
    // and the hoard, each entered again by E, run nothing.
    [Fact]
    public void The_forests_way_chest_courier_and_hoard_give_once()
    {
        try
        {
            TakeParcel();
            var board = Forest(3);
            World.Click(board.cardsCache[1]);
            FacadeMgr.uiMgr.GetUI<ContentEventPanel>(SystemType.ContentEvent).selects[1].GetComponent<Button>().onClick.Invoke();
            World.Click(board.cardsCache[2]);
            CardEventTests.Click(CardEventTests.WaitForCard<WayCard>());
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.eventMgr.ActiveStateName == "Lucky", 500));
            Again();

            World.Click(board.cardsCache[3]);
            CardEventTests.Click(CardEventTests.WaitForCard<PropCard>());
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.eventMgr.ActiveStateName == "Loss", 1000));
            EngineLoop.Step();
            var loss = CardEventTests.WaitForCard<PropCard>();
            HeroControlTests.Dismiss();
            Assert.True(FacadeMgr.uiMgr.GetUI(SystemType.PickPropCardSystem).gameObject.activeSelf);
            CardEventTests.Click(loss);
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.eventMgr.ActiveStateName == "End", 1000));
            Again();

            World.Click(board.cardsCache[4]);
            var pick = FacadeMgr.uiMgr.GetUI<PickPropSystem>(SystemType.PickPropSystem);
            PickPropInterator letter = null;
            Assert.True(EngineLoop.RunUntil(() => (letter = pick.baglayout.GetComponentsInChildren<PickPropInterator>().FirstOrDefault(i => i.data.Value.propId == "9202")) != null, 50));
            CardEventTests.Click(letter);
            pick.withDraw.onClick.Invoke();
            Assert.Equal("Hand", FacadeMgr.eventMgr.ActiveStateName);
            Again();

            World.Click(board.cardsCache[5]);
            CardEventTests.Click(CardEventTests.WaitForCard<PropCard>());
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.eventMgr.ActiveStateName == "Taken", 500));
            Again();
            Assert.Empty(errors);
        }
        finally { GameHost.Reset(); }
    }

    // E once the player has closed the award list: the finished card runs nothing, and no screen opens.
    static void Again()
    {
        var awards = FacadeMgr.uiMgr.GetUI(SystemType.AwardsSystem);
        if (awards != null && awards.gameObject.activeSelf) awards.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
        var state = FacadeMgr.eventMgr.ActiveStateName;
        Assert.Equal(0, FacadeMgr.uiMgr.GetStackCount());
        Enter();
        Assert.Equal(state, FacadeMgr.eventMgr.ActiveStateName);
        Assert.Equal(0, FacadeMgr.uiMgr.GetStackCount());
    }
}
