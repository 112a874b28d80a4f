/*
 * Tests of the options window, the language picker, the quit and leave-to-menu alerts and UI sound
 * routing. Each test boots the game's first scene to Login and drives the screens as a player
 * would: it presses buttons, sets slider and dropdown values and queues keys, then steps the
 * engine loop. It then checks game state, the audio mixer, Screen and options.ini. Every test
 * calls GameHost.Reset in its finally block, and each test that applies options also deletes
 * options.ini, so the next test starts from the defaults. The helpers at the end find the options
 * window, alert buttons and named children, and collect logged errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SettingsTests
{
    [Fact]
    public void Escape_opens_the_options_window_where_a_music_volume_and_a_rebound_key_are_applied_and_applied_again_after_a_restart()
    {
        try
        {
            // The saved file is removed before booting, so the window loads defaults rather than
            // values left over from an earlier run.
            File.Delete(Application.dataPath + "/options.ini");
            var window = BootWithOptionsWindow();
            // Collection starts here, after the boot, so anything logged while the first scene
            // loads is not counted.
            var errors = Errors();
            var changed = new List<object>();
            // Every OnSettingChange payload is recorded, so the later Assert.Single proves that
            // one Apply sends exactly one change message.
            FacadeMgr.AddMessage(Commands.OnSettingChange, changed, p => changed.Add(p));
            // The key is only queued; the Step that follows runs the frame in which it is read as
            // pressed.
            Input.QueueKeyDown(KeyCode.Escape);
            EngineLoop.Step();
            Assert.True(window.gameObject.activeSelf);

            Find<Slider>(window, "MusicVolume").value = -20f;
            // Clicking the NormalA binding makes the window wait for a key; the J queued next and
            // stepped becomes the binding and is shown on the "Keys/NormalA/Key" label.
            Find<Button>(window, "NormalA").onClick.Invoke();
            Input.QueueKeyDown(KeyCode.J);
            EngineLoop.Step();
            Assert.Equal("J", window.Find("Keys/NormalA/Key").GetComponent<Text>().text);
            Find<Button>(window, "Apply").onClick.Invoke();
            EngineLoop.Step();
            Assert.False(window.gameObject.activeSelf);
            Assert.Single(changed);
            // After rebinding NormalA to J, the input manager's first skill key is expected to be
            // J.
            Assert.Equal(KeyCode.J, FacadeMgr.inputMgr.skills[0]);
            // The music plays through the mixer's music group, whose volume the item sets.
            Assert.Same(SoundManager.GetMixerGroup(GameSoundType.BGM), Find<AudioSource>(GameOptions.Instance.transform, "BGM").outputAudioMixerGroup);
            Assert.Equal(-20f, MixerFloat("musicVol"));
            // Applying writes the slider value to the ini file as a "MusicVolume-Bar" line with
            // four decimals.
            Assert.Contains("MusicVolume-Bar=-20.0000", File.ReadAllText(Application.dataPath + "/options.ini"));
            Assert.Empty(errors);

            // A second boot without deleting options.ini acts as a restart, so the slider, mixer
            // and key binding must all come back from the file.
            window = BootWithOptionsWindow();
            // One frame is stepped so that the values loaded at boot are applied before they are
            // checked.
            EngineLoop.Step();
            Assert.Equal(-20f, Find<Slider>(window, "MusicVolume").value);
            Assert.Equal(-20f, MixerFloat("musicVol"));
            Assert.Equal(KeyCode.J, FacadeMgr.inputMgr.skills[0]);
        }
        finally
        {
            GameHost.Reset();
            File.Delete(Application.dataPath + "/options.ini");
        }
    }

    [Fact]
    public void Cancel_goes_back_to_the_saved_options_and_Reset_restores_the_defaults_only_on_its_alert_OK()
    {
        try
        {
            var window = BootWithOptionsWindow();
            var errors = Errors();
            var brightness = Find<Slider>(window, "Brightness");
            // ActiveOptions opens the window; it is called again before each edit because Apply
            // closes the window.
            GameOptions.Instance.ActiveOptions();
            brightness.value = 0.3f;
            // Applying 0.3 makes it the saved value that Cancel returns to.
            Find<Button>(window, "Apply").onClick.Invoke();

            GameOptions.Instance.ActiveOptions();
            brightness.value = 0.7f;
            // Cancel discards the unapplied 0.7 and reverts both the slider and Screen.brightness
            // to 0.3.
            Find<Button>(window, "Cancel").onClick.Invoke();
            Assert.Equal(0.3f, brightness.value);
            Assert.Equal(0.3f, Screen.brightness);

            // Reset only asks first: button "two" of the alert declines, so the value stays 0.3.
            Find<Button>(window, "Reset").onClick.Invoke();
            AlertButton("two").onClick.Invoke();
            Assert.Equal(0.3f, brightness.value);
            Find<Button>(window, "Reset").onClick.Invoke();
            // Button "one" confirms the alert, and brightness returns to its default of 1.
            AlertButton("one").onClick.Invoke();
            Assert.Equal(1f, brightness.value);
            Assert.Equal(1f, Screen.brightness);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
            File.Delete(Application.dataPath + "/options.ini");
        }
    }

    [Fact]
    public void The_options_window_s_speak_button_opens_the_speak_menu()
    {
        try
        {
            var window = BootWithOptionsWindow();
            GameOptions.Instance.ActiveOptions();
            // The Speak button is expected to activate the VoiceInCanvas object.
            Find<Button>(window, "Speak").onClick.Invoke();
            Assert.True(VoiceInCanvas.Instance.gameObject.activeSelf);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Normal_picked_as_the_global_quality_and_applied_sets_the_project_s_Normal_quality_level()
    {
        try
        {
            var window = BootWithOptionsWindow();
            GameOptions.Instance.ActiveOptions();
            // Index 1 of the dropdown is picked; the assertion compares the name from
            // QualitySettings.names, so it holds whatever level index the project gives "Normal".
            Find<Dropdown>(window, "GlobalQuality").value = 1;
            Find<Button>(window, "Apply").onClick.Invoke();
            Assert.Equal("Normal", QualitySettings.names[QualitySettings.GetQualityLevel()]);
        }
        finally
        {
            GameHost.Reset();
            File.Delete(Application.dataPath + "/options.ini");
        }
    }

    [Fact]
    public void Picking_a_language_in_the_title_dropdown_changes_the_shown_texts_and_is_kept_for_the_next_launch()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            var text = new GameObject("QuitLabel").AddComponent<Text>();
            // Message id 200089 drives the label; with the default language, the step below is
            // expected to show "Quit".
            text.gameObject.AddComponent<LocalizationMessage>().messageId = 200089;
            var dropdown = new GameObject("Language").AddComponent<Dropdown>();
            // The options must be in Language enum order, because the test picks an option by
            // casting a Language value to its index.
            dropdown.AddOptions(new List<string> { "English", "简体中文" });
            dropdown.gameObject.AddComponent<LocalizationLanague>();
            EngineLoop.Step();
            Assert.Equal("Quit", text.text);

            // Setting Dropdown.value raises onValueChanged at once, so the label and
            // CurrentLanguage change without a frame step.
            dropdown.value = (int)Language.cn;
            Assert.Equal("退出", text.text);
            Assert.Equal(Language.cn, LocalizationJsons.Instance.CurrentLanguage);

            // ShowEnglish opens an alert; only its OK ("one") sets the static useEnglish flag.
            new GameObject("Picker").AddComponent<LocalizationPicker>().ShowEnglish();
            AlertButton("one").onClick.Invoke();
            Assert.True(LocalizationPicker.useEnglish);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Quit_ends_the_loop_on_its_alert_yes_and_not_on_no()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = Errors();
            var login = new GameObject("LoginSystem").AddComponent<LoginSystem>();
            // The Login screen's Quit asks first; declining with "two" must leave QuitRequested
            // false.
            login.Quit();
            AlertButton("two").onClick.Invoke();
            Assert.False(Application.QuitRequested);

            // The options' QuitGame raises the same kind of alert; confirming it requests the
            // quit.
            GameOptions.Instance.QuitGame();
            AlertButton("one").onClick.Invoke();
            Assert.True(Application.QuitRequested);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Leaving_a_game_for_the_main_menu_ends_the_game_data_and_loads_Login()
    {
        try
        {
            var window = BootWithOptionsWindow();
            var errors = Errors();
            // Game data is created first, so leaving to the main menu has something to end.
            FacadeMgr.Instance.LoadGameData();
            FacadeMgr.sceneMgr.LoadSceneAsync("CharacterCreator");
            // RunUntil steps frames until the condition holds or 2000 frames pass, and returns
            // false on timeout.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 2000));

            GameOptions.Instance.ActiveOptions();
            Find<Button>(window, "LeaveToMain").onClick.Invoke();
            AlertButton("one").onClick.Invoke();
            // The game data is cleared and the window hidden as soon as the alert is confirmed;
            // only the scene change to Login needs frames.
            Assert.Null(FacadeMgr.gameData);
            Assert.False(window.gameObject.activeSelf);
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 2000));
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_UI_sound_the_game_names_plays_its_clip_from_the_first_scene_s_table_through_the_effects_group()
    {
        try
        {
            GameHost.BootToLogin();
            // The clip is named only by string; it is looked up in the table loaded with the first
            // scene.
            SoundManager.Create2DAudio("SaveOk");
            // Single throws if no source, or more than one, holds a clip named "SaveOk".
            var source = Object.FindObjectsOfType<AudioSource>().Single(s => s.clip != null && s.clip.name == "SaveOk");
            Assert.Same(SoundManager.GetMixerGroup(GameSoundType.SE), source.outputAudioMixerGroup);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // The first scene booted to Login; its options window.
    static Transform BootWithOptionsWindow()
    {
        GameHost.BootToLogin();
        // Transform.Find returns null when the first scene has no child named "OptionsWindow".
        return GameOptions.Instance.transform.Find("OptionsWindow");
    }

    // A mixer value SoundManager's mixer holds (the plain mixer keeps what is set; src never reads it back).
    static float MixerFloat(string name)
    {
        // The mixer's private m_Floats dictionary is read through reflection; an unknown field
        // name gives a NullReferenceException, and a parameter never set gives a
        // KeyNotFoundException.
        return ((Dictionary<string, float>)typeof(AudioMixer).GetField("m_Floats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.Mixer))[name];
    }

    static List<string> Errors()
    {
        var errors = new List<string>();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            // Only Error and Exception entries are kept; warnings, plain logs and Assert logs are
            // ignored.
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        return errors;
    }

    static Button AlertButton(string name)
    {
        // Alerts have buttons named "one" and "two"; the tests use "one" to confirm and "two" to
        // decline.
        return Find<Button>(FacadeMgr.uiMgr.alert.transform, name);
    }

    static T Find<T>(Transform root, string name) where T : Component
    {
        return Utility.FindChild<T>(root, name);
    }
}
