/*
 * Builds a new game the way a player does. OpenCreator assembles the Login menu in code, presses
 * startGame and instantiates the creator prefab. Create then picks the job, name and difficulty
 * and confirms. After that, SkipPrologue runs the skip action through a PlayMaker machine, or
 * PlayPrologue lets StartMessage type its lines. Each step waits on EngineLoop until the expected
 * scene is active, so the helpers must run in this order. Boot returns a fresh list of logged
 * errors, and StartNewGame bundles the whole sequence for other test classes.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// A new game from the main menu: Login's startGame → CharacterCreator → DifficultySelection → "Start" → "Main".
public class NewGameTests
{
    [Fact]
    public void Start_game_creates_the_picked_character_and_skipping_the_prologue_grants_the_kit_and_opens_Main()
    {
        try
        {
            var errors = Boot();
            var creator = OpenCreator();
            // Male is set before Create, and the resulting hero has sex 1.
            Find<Toggle>(creator.transform, "Male").isOn = true;
            Create(creator, JobType.法师, "Tester", 1);
            SkipPrologue();

            var gd = FacadeMgr.gameData;
            // Assert.Single also proves that creation made exactly one character.
            var hero = Assert.Single(gd.mapCharacterInfos).Value;
            Assert.Equal("Tester", hero.Name);
            Assert.Equal(JobType.法师, hero.battleInfo.job);
            Assert.Equal(1, hero.sex);
            Assert.Equal(hero.Cid, gd.sigleFight.Value);
            // The difficulty index 1 passed to Create becomes levelSelect 1.
            Assert.Equal(1, gd.levelSelect);
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal("梅特拉蒂", gd.currentMapRootName.Value);
            // These checks pin the kit that the skip grants, by prop id, owner, slot and count,
            // together with the starting money and skill points.
            Assert.Equal("1437", gd.godBattleData.equipGodWeapon.propId);
            Assert.Equal(hero.Cid, gd.props.Values.Single(p => p.propId == "641").ownerId);
            Assert.Equal(1201, gd.props.Values.Single(p => p.propId == "5102").slot);
            Assert.Equal(5, gd.props.Values.Single(p => p.propId == "696").num);
            Assert.Equal(5, gd.money.Value);
            Assert.Equal(361, gd.skillPoint.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void An_emptied_name_field_keeps_the_last_name_typed()
    {
        try
        {
            Boot();
            var creator = OpenCreator();
            // The field is typed first and then Create sets it empty. The saved name is still
            // Tester, and the scene stays at Start because no prologue step follows.
            creator.nameInput.text = "Tester";
            Create(creator, JobType.战士, "", 0);

            Assert.Equal("Tester", Assert.Single(FacadeMgr.gameData.mapCharacterInfos).Value.Name);
            Assert.Equal("Start", SceneManager.GetActiveScene().name);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Spending every AP skips the confirmation; a picked award behaviour runs its Lua award on creation.
    [Fact]
    public void A_picked_award_behaviour_is_learned_and_runs_its_award_when_the_character_is_made()
    {
        try
        {
            var errors = Boot();
            var creator = OpenCreator();
            // The creator's grid holds exactly one award listener. Clicking it with a null event
            // picks that behaviour.
            var award = creator.grid.GetComponentsInChildren<EventListener>().Single();
            award.onClick(null);
            Create(creator, JobType.骑士, "Tester", 0);

            // Create confirms an alert only if one exists, so this null check is what shows that
            // no confirmation appeared.
            Assert.Null(Object.FindObjectOfType<MUIAlert>());
            Assert.Contains(100, Assert.Single(FacadeMgr.gameData.mapCharacterInfos).Value.behaviours);
            // Behaviour 100 in the list shows it was learned, and money of 100 shows its Lua award
            // ran.
            Assert.Equal(100, FacadeMgr.gameData.money.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Theory]
    [InlineData(Language.en, "A long time ago, the old gods fell silent.")]
    [InlineData(Language.cn, "很久以前，古老的神明陷入了沉默。")]
    public void The_prologue_types_its_lines_then_opens_its_scene_on_its_map_with_full_stamina(Language language, string firstLine)
    {
        try
        {
            var errors = Boot();
            UseLanguage(language);
            Create(OpenCreator(), JobType.游侠, "Tester", 0);
            // Stamina is dropped to 1, so the later equality with MaxStima proves that the
            // prologue refills it.
            FacadeMgr.gameData.stima.Value = 1;
            var message = PlayPrologue();

            // The typed text must equal the whole first line of the picked language before
            // RunUntil's limit runs out.
            Assert.True(EngineLoop.RunUntil(() => message.des.text == firstLine, 500));
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 3000));
            Assert.Equal(FacadeMgr.gameData.MaxStima, FacadeMgr.gameData.stima.Value);
            Assert.Equal("梅特拉蒂", FacadeMgr.gameData.currentMapRootName.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The creator offers a name from the picked language's list and labels in that language; the skipped
    // prologue starts the main quest, named as the quest alert and log name it, and tells of its kit by kind.
    [Theory]
    [InlineData(Language.en, "Anna", "AP left: ", "Main Quest", "Got <color=#FFFFFF>Weapon Iron Sword</color> x1")]
    [InlineData(Language.cn, "安娜", "剩余AP：", "主要任务", "获得 <color=#FFFFFF>武器 铁剑</color> x1")]
    public void A_new_game_shows_its_names_labels_and_main_quest_in_the_picked_language(Language language, string name, string apLabel, string quest, string kit)
    {
        try
        {
            var errors = Boot();
            UseLanguage(language);
            var creator = OpenCreator();
            // The name field is prefilled from the language's name list, and the AP label starts
            // with the localized prefix.
            Assert.Equal(name, creator.nameInput.text);
            Assert.StartsWith(apLabel, creator.ApCost.text);
            // An empty name keeps the prefilled one.
            Create(creator, JobType.战士, "", 0);
            SkipPrologue();

            Assert.Equal(name, FacadeMgr.gameData.GetPlayerData().Name);
            // Only one quest status exists after the skip, so Single picks the main quest.
            Assert.Contains(quest, QuestConfigInfo.GetQuest(FacadeMgr.gameData.questStatus.Keys.Single()).GetQuestName());
            // The pop message is polled because it is checked on screen over the following frames,
            // not at the call.
            Assert.True(EngineLoop.RunUntil(() => PopShown(kit), 1000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Theory]
    [InlineData(Language.en, "Not enough gold.")]
    [InlineData(Language.cn, "金币不足。")]
    public void Buying_without_the_gold_is_refused_with_a_message_in_the_picked_language(Language language, string refusal)
    {
        try
        {
            var errors = StartNewGame(JobType.战士, "Tester", language);
            FacadeMgr.gameData.money.Value = 0;

            // With money at 0, BuyProp returns false and shows the refusal as a pop message.
            Assert.False(FacadeMgr.gameData.BuyProp("5302"));
            Assert.True(EngineLoop.RunUntil(() => PopShown(refusal), 1000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // A game in progress on the first map, made through the menus as a player makes one.
    internal static List<string> StartNewGame(JobType job, string name, Language language = Language.en, int difficulty = 0)
    {
        // Boot must come first so that its error list sees every later step. The language is set
        // before the creator opens, so the creator's labels and names use it.
        var errors = Boot();
        UseLanguage(language);
        Create(OpenCreator(), job, name, difficulty);
        SkipPrologue();
        return errors;
    }

    static List<string> Boot()
    {
        GameHost.BootToLogin();
        var errors = new List<string>();
        // Each Boot adds its own handler and list, and the test asserts on the list that its own
        // Boot returned.
        Application.logMessageReceivedThreaded += (message, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(message);
        };
        return errors;
    }

    // The title's language dropdown (LocalizationLanague) set to the language.
    static void UseLanguage(Language language)
    {
        // A Dropdown with the two option names gets LocalizationLanague. One Step lets the
        // component start before the value changes.
        var dropdown = new GameObject("Language").AddComponent<Dropdown>();
        dropdown.AddOptions(new List<string> { "English", "简体中文" });
        dropdown.gameObject.AddComponent<LocalizationLanague>();
        EngineLoop.Step();
        // The Language enum's int value is used as the option index, so the enum order must match
        // the options list.
        dropdown.value = (int)language;
    }

    // A pop message (MUIMgr.ShowPopMessage) on the screen now.
    internal static bool PopShown(string text)
    {
        // GetComponentsInChildren skips inactive objects here, so only visible Texts whose text
        // equals the string exactly count.
        return FacadeMgr.uiMgr.DynamiCanvas.GetComponentsInChildren<Text>().Any(t => t.text == text);
    }

    // The Login scene's menu, then its startGame button, then the CharacterCreator scene's screen.
    static CharacterCreatorSystem OpenCreator()
    {
        // The login object is built inactive so that its fields are set before LoginSystem wakes.
        // The startGame and Contine children are created by name but not assigned to fields;
        // startGame is later found by name.
        var login = new GameObject("LoginSystem");
        login.SetActive(false);
        var system = login.AddComponent<LoginSystem>();
        Child<Button>(login.transform, "startGame");
        Child<Button>(login.transform, "Contine");
        system.img = Child<Image>(login.transform, "img");
        system.bg = Child<Image>(login.transform, "bg");
        system.start = Child<Text>(login.transform, "start");
        login.SetActive(true);
        EngineLoop.Step();

        Find<Button>(login.transform, "startGame").onClick.Invoke();
        // After the switch to CharacterCreator, a ViewPort object is created and the creator
        // prefab is instantiated from Resources under the UI canvas. One Step lets it initialise
        // before use.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 1000));
        new GameObject("ViewPort");
        var view = Resources.Load<GameObject>("GUIs/CharacterCreatorSystem/CharacterCreatorSystem");
        var creator = Object.Instantiate(view, FacadeMgr.uiMgr.Canvas).GetComponent<CharacterCreatorSystem>();
        EngineLoop.Step();
        return creator;
    }

    static void Create(CharacterCreatorSystem creator, JobType job, string name, int difficulty)
    {
        // Job buttons are named by the job's int value.
        Find<Button>(creator.transform, ((int)job).ToString()).onClick.Invoke();
        creator.nameInput.text = name;
        creator.StartGame.onClick.Invoke();
        // The difficulty screen is found in the scene, the chosen index pressed, then Start. An
        // alert, if one shows, is confirmed with its one button.
        var difficulties = Object.FindObjectOfType<DifficultySelection>();
        difficulties.diffbtns[difficulty].onClick.Invoke();
        difficulties.StartBttn.onClick.Invoke();
        Object.FindObjectOfType<MUIAlert>()?.oneButton.onClick.Invoke();
        // Creation counts as done once the Start scene is active.
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Start", 1000));
    }

    // The "Start" scene's prologue (StartMessage), which types its lines, then opens Main on the start town.
    static StartMessage PlayPrologue()
    {
        // As with the login menu, the prologue is built inactive so that des, skip, moveScene and
        // mapName are set before it wakes. Activating it starts the typing.
        var prologue = new GameObject("StartMessage");
        prologue.SetActive(false);
        var message = prologue.AddComponent<StartMessage>();
        message.des = prologue.AddComponent<Text>();
        message.skip = new GameObject("skip").AddComponent<Button>();
        message.skip.gameObject.SetActive(false);
        message.moveScene = "Main";
        message.mapName = "梅特拉蒂";
        prologue.SetActive(true);
        return message;
    }

    // A game whose prologue was played has no god weapon: its battle HUD's god button stays hidden, and both a battle's
    // start and the options' Apply (which relabels the button's key) go through.
    [Fact]
    public void Without_a_god_weapon_a_battle_starts_and_the_options_apply()
    {
        try
        {
            var errors = Boot();
            UseLanguage(Language.en);
            Create(OpenCreator(), JobType.战士, "Tester", 0);
            PlayPrologue();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 3000));
            // A played prologue leaves equipGodWeapon null, unlike the skipped one in the first
            // test.
            Assert.Null(FacadeMgr.gameData.godBattleData.equipGodWeapon);

            var battle = NewGameJobsTests.Battle(101);
            BattleTests.StartBattle(battle);
            // Options are opened and Apply pressed with no god weapon equipped. The few frames run
            // afterwards let any error from applying reach the log.
            GameOptions.Instance.ActiveOptions();
            Find<Button>(GameOptions.Instance.transform, "Apply").onClick.Invoke();
            EngineLoop.Run(5);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The creator's name field keeps 10 letters, the ten the creator measures a name in: a longer name is cut, and a
    // female priest of that name is made.
    [Fact]
    public void A_name_longer_than_the_field_is_cut_to_its_ten_letters()
    {
        try
        {
            var errors = Boot();
            var creator = OpenCreator();
            Find<Toggle>(creator.transform, "Female").isOn = true;
            Create(creator, JobType.牧师, "Ysolde Crane", 0);
            // The name keeps its first ten characters, so "Ysolde Crane" becomes "Ysolde Cra".
            Assert.Equal("Ysolde Cra", Assert.Single(FacadeMgr.gameData.mapCharacterInfos).Value.Name);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The "Start" scene's state machine taking its skip-prologue state.
    static void SkipPrologue()
    {
        // The added PlayMakerFSM gets a single state whose only action is SkipPrologue. The player
        // loop then runs it, and that action switches to Main.
        var fsm = new GameObject("Prologue").AddComponent<PlayMakerFSM>();
        fsm.Fsm = new Fsm { States = new[] { new FsmState("Skip") { Actions = new FsmStateAction[] { new SkipPrologue() } } } };
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));
    }

    static T Child<T>(Transform parent, string name) where T : Component
    {
        // Creates a named object under parent and adds T to it, so code that finds children by
        // name can reach it.
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static T Find<T>(Transform root, string name) where T : Component
    {
        // Looks up a component on a descendant by name, for objects built by prefabs or by earlier
        // helpers.
        return Utility.FindChild<T>(root, name);
    }
}
