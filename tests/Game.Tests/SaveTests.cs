/*
 * Plays the save system from the player's side. A save point's SaveStore action either opens the
 * save screen or autosaves, and the options window's load entry opens the save list. Rows are
 * picked by sending a pointer click to every click handler on the row object. The tests then check
 * the files in the save folder, the rows and names the lists show, and the game data after
 * continuing from the title, which arrives as a new object. Screens are always fetched from
 * FacadeMgr.uiMgr after the action or button that opens them has run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameTypes;

// Saves in <persistentDataPath>/saves/: the save point's screen, autosave, the finish save, continue and delete.
public class SaveTests
{
    [Fact]
    public void A_save_made_at_a_save_point_is_continued_from_the_title_with_money_props_and_character_in_the_saved_scene()
    {
        try
        {
            var errors = NewGame(JobType.法师, "Tester");
            var gd = FacadeMgr.gameData;
            gd.money.Value = 123;
            var cid = gd.GetPlayerData().Cid;
            // Props gives a sorted list of propId + "x" + num strings, so the before and after
            // lists compare without depending on dictionary order.
            var props = Props();
            SaveAtSavePoint();
            // The file name begins with the hero's name and a job word, Mage for 法师 here.
            Assert.StartsWith("Tester_Mage_Lv", Assert.Single(SaveFiles()).Name);

            LeaveToTitle();
            var list = OpenSaveList();
            var row = ListedItems(list).Single();
            // The row's gold text shows the saved money, 123.
            Assert.Equal("123", row.gold.text);
            Click(row);
            Find<Button>(list.transform, "loginSave").onClick.Invoke();
            // A save made in Main continues into Main, waiting up to 1000 frames.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));

            Assert.NotSame(gd, FacadeMgr.gameData);
            Assert.Equal(123, FacadeMgr.gameData.money.Value);
            Assert.Equal(props, Props());
            var hero = FacadeMgr.gameData.GetPlayerData();
            // Name, job and Cid are compared together as one tuple.
            Assert.Equal(("Tester", JobType.法师, cid), (hero.Name, hero.battleInfo.job, hero.Cid));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Autosaving_again_replaces_the_characters_autosave_which_is_listed_first_then_the_saves_newest_first()
    {
        try
        {
            var errors = NewGame(JobType.战士, "Tester");
            SaveAtSavePoint();
            // Two save-point saves and two autosaves are made, the second pair after the hero is
            // renamed to Second.
            AutoSave();
            FacadeMgr.gameData.GetPlayerData().cnName = "Second";
            SaveAtSavePoint();
            AutoSave();

            // Only one file carries "(autosave)", so the second autosave took the place of the
            // first.
            Assert.Single(SaveFiles(), f => f.Name.Contains("(autosave)"));
            var shown = ListedItems(OpenSaveList()).Select(i => i.saveName.text).ToArray();
            // Three rows: the autosave first, shown by the plain name Second, then the save-point
            // saves newest first, Second_ and then Tester_.
            Assert.Equal(3, shown.Length);
            Assert.Equal("Second", shown[0]);
            Assert.Contains("Second_", shown[1]);
            Assert.Contains("Tester_", shown[2]);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The autosave's file name comes from the language's text 90130: it replaces that character's autosave alone.
    [Theory]
    [InlineData(Language.en, "Autosaved")]
    [InlineData(Language.cn, "已自动保存")]
    public void An_autosave_keeps_the_other_saves_and_says_so_in_the_picked_language(Language language, string shown)
    {
        try
        {
            var errors = NewGameTests.StartNewGame(JobType.战士, "Tester", language);
            SaveAtSavePoint();
            AutoSave();

            // Two files: the save-point save and the single autosave.
            Assert.Equal(2, SaveFiles().Length);
            Assert.Single(SaveFiles(), f => f.Name.Contains("(autosave)"));
            // Waits until the popup shows the picked language's own autosaved text.
            Assert.True(EngineLoop.RunUntil(() => NewGameTests.PopShown(shown), 1000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Saving_over_the_picked_save_replaces_it()
    {
        try
        {
            var errors = NewGame(JobType.战士, "Tester");
            SaveAtSavePoint();
            FacadeMgr.gameData.GetPlayerData().cnName = "Second";
            RunAction(new SaveStore { WorldSave = true });
            var screen = (CreateSaveSystem)FacadeMgr.uiMgr.GetUI(SystemType.CreateSaveSystem);
            // Picking the existing row before createSave writes over that save, so a single
            // Second_ file remains.
            Click(ListedItems(screen).Single());
            Find<Button>(screen.transform, "createSave").onClick.Invoke();
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();

            Assert.StartsWith("Second_", Assert.Single(SaveFiles()).Name);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Deleting_the_picked_save_removes_its_file_and_its_row()
    {
        try
        {
            NewGame(JobType.牧师, "Tester");
            SaveAtSavePoint();
            AutoSave();
            var list = OpenSaveList();
            // The autosave row is picked, deleted and the delete confirmed; one step later only
            // the save-point row is left and the delete button is no longer interactable.
            Click(ListedItems(list).First(i => i.isAutoSave).gameObject);
            Find<Button>(list.transform, "deleteSave").onClick.Invoke();
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            EngineLoop.Step();

            Assert.DoesNotContain(SaveFiles(), f => f.Name.Contains("(autosave)"));
            Assert.False(Assert.Single(ListedItems(list)).isAutoSave);
            Assert.False(Find<Button>(list.transform, "deleteSave").interactable);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_title_quick_load_list_loads_the_save_picked_there_and_the_options_open_the_full_list()
    {
        try
        {
            var errors = NewGame(JobType.游侠, "Tester");
            FacadeMgr.gameData.money.Value = 1;
            SaveAtSavePoint();
            FacadeMgr.gameData.GetPlayerData().cnName = "Second";
            FacadeMgr.gameData.money.Value = 2;
            SaveAtSavePoint();
            LeaveToTitle();

            var view = Resources.Load<GameObject>("GUIs/QuickSaveMgrSystem/QuickSaveMgrSystem");
            // The Login scene's quick-load list (a scene object with no screen type of its own), opened.
            var quick = Object.Instantiate(view, FacadeMgr.uiMgr.Canvas).GetComponent<QuickSaveMgrSystem>();
            quick.Open();
            // beside it, the options' load entry opens the full list
            Assert.IsType<SaveMgrSystem>(OpenSaveList());
            // The Tester_ row is the first save, with money 1, because the rename happened after
            // it was made.
            Click(ListedItems(quick).Single(i => i.saveName.text.Contains("Tester_")).gameObject);
            Find<Button>(quick.transform, "loginSave").onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 1000));

            Assert.Equal("Tester", FacadeMgr.gameData.GetPlayerData().Name);
            // Money 1 shows that the picked save was loaded, not the later one with 2.
            Assert.Equal(1, FacadeMgr.gameData.money.Value);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void The_finish_save_ends_the_game_at_the_title_and_continuing_it_starts_a_new_game_plus_keeping_the_props()
    {
        try
        {
            var errors = NewGame(JobType.骑士, "Tester");
            var props = Props();
            new GameObject("GameEND").AddComponent<GameEND>().MoveToMain();
            var finish = (CreateFinishSave)FacadeMgr.uiMgr.GetUI(SystemType.CreateFinishSave);
            Find<Button>(finish.transform, "createSave").onClick.Invoke();
            Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 1000));
            // After the finish save, the title has no game data at all.
            Assert.Null(FacadeMgr.gameData);

            var list = OpenSaveList();
            var row = ListedItems(list).Single();
            // The row is marked finished with a count of 1.
            Assert.True(row.finishObj.activeSelf);
            Assert.Equal("1", row.finishText.text);
            Click(row.gameObject);
            Find<Button>(list.transform, "loginSave").onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 1000));

            var gd = FacadeMgr.gameData;
            // Continuing a finished save starts New Game+: isOverGame is set, OverGameTime is 1,
            // there are no characters, and the props have moved into caches.
            Assert.True(gd.isOverGame);
            Assert.False(gd.wantOverInit);
            Assert.Equal(1, gd.OverGameTime);
            Assert.Empty(gd.mapCharacterInfos);
            Assert.Equal(props, gd.caches.Values.Select(p => p.propId + "x" + p.num).OrderBy(p => p).ToArray());
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    static System.Collections.Generic.List<string> NewGame(JobType job, string name)
    {
        var errors = NewGameTests.StartNewGame(job, name);
        return errors;
    }

    // A save point's state machine: SaveStore with WorldSave opens the save screen, where a new save is made.
    static void SaveAtSavePoint()
    {
        RunAction(new SaveStore { WorldSave = true });
        var screen = (CreateSaveSystem)FacadeMgr.uiMgr.GetUI(SystemType.CreateSaveSystem);
        Find<Button>(screen.transform, "createSave").onClick.Invoke();
        Object.FindObjectOfType<MUIAlert>().oneButton.onClick.Invoke();
        // Each save-point visit ends by closing its screen.
        Find<Button>(screen.transform, "closeBtn").onClick.Invoke();
    }

    static void AutoSave()
    {
        // A SaveStore without WorldSave writes the character's autosave without opening the save
        // screen.
        RunAction(new SaveStore());
    }

    static void RunAction(FsmStateAction action)
    {
        // The only state holds the action, and one step starts the machine and runs it. The object
        // is destroyed afterwards so machines from earlier runs do not linger.
        var fsm = new GameObject("SavePoint").AddComponent<PlayMakerFSM>();
        fsm.Fsm = new Fsm { States = new[] { new FsmState("Save") { Actions = new[] { action } } } };
        EngineLoop.Step();
        Object.Destroy(fsm.gameObject);
    }

    // A state machine's move to the title.
    static void LeaveToTitle()
    {
        RunAction(new MoveToSceneByGiven { mapId = "Login" });
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 1000));
    }

    // The screen the options window's load button opens (GameOptions.LoadGameSave, which then hides the window).
    static SaveMgrSystem OpenSaveList()
    {
        GameOptions.Instance.ActiveOptions();
        var window = GameOptions.Instance.transform.Find("OptionsWindow");
        Find<Button>(window, "LoadGame").onClick.Invoke();
        // The options window hides itself once its load entry has opened the list.
        Assert.False(window.gameObject.activeSelf);
        return (SaveMgrSystem)FacadeMgr.uiMgr.GetUI(SystemType.SaveMgrSystem);
    }

    static SaveItem[] ListedItems(Component screen)
    {
        return screen.GetComponentsInChildren<SaveItem>();
    }

    static void Click(Component item)
    {
        Click(item.gameObject);
    }

    // What the event system does for a click: every click handler on the object hears it.
    static void Click(GameObject item)
    {
        // GetComponentsInChildren also returns the children's handlers, so the filter keeps only
        // those on the object itself.
        foreach (var handler in item.GetComponentsInChildren<IPointerClickHandler>().Where(h => ((Component)h).gameObject == item))
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }

    static FileInfo[] SaveFiles()
    {
        return new DirectoryInfo(AppConst.savePath).GetFiles();
    }

    static string[] Props()
    {
        // Sorting makes the result independent of the order of the props dictionary.
        return FacadeMgr.gameData.props.Values.Select(p => p.propId + "x" + p.num).OrderBy(p => p).ToArray();
    }

    static T Find<T>(Component root, string name) where T : Component
    {
        return Utility.FindChild<T>(root.transform, name);
    }
}
