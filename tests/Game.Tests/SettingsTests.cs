using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void An_option_changed_and_applied_in_the_options_window_is_applied_again_after_a_restart_through_options_ini()
    {
        try
        {
            File.Delete(Application.dataPath + "/options.ini");
            var window = BootWithOptionsWindow();
            Assert.Equal(1f, Screen.brightness);
            var errors = Errors();
            var changed = new List<object>();
            FacadeMgr.AddMessage(Commands.OnSettingChange, changed, p => changed.Add(p));
            OptionsButton().onClick.Invoke();
            Assert.True(window.gameObject.activeSelf);

            Find<Slider>(window, "Brightness").value = 0.5f;
            Find<Slider>(window, "MasterVolume").value = -20f;
            window.Find("Keys/NormalA/Key").GetComponent<Text>().text = "J";
            Find<Button>(window, "Apply").onClick.Invoke();
            Assert.False(window.gameObject.activeSelf);
            Assert.Single(changed);
            Assert.Equal(0.5f, Screen.brightness);
            var ini = File.ReadAllText(Application.dataPath + "/options.ini");
            Assert.Contains("Brightness-Bar=0.5000", ini);
            Assert.Contains("MasterVolume-Bar=-20.0000", ini);

            Assert.Empty(errors);
            window = BootWithOptionsWindow();
            Assert.Equal(0.5f, Screen.brightness);
            Assert.Equal(-20f, Find<Slider>(window, "MasterVolume").value);
            Assert.Equal(KeyCode.J, FacadeMgr.inputMgr.skills[0]);
        }
        finally
        {
            GameHost.Reset();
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
            GameOptions.Instance.ActiveOptions();
            brightness.value = 0.3f;
            Find<Button>(window, "Apply").onClick.Invoke();

            GameOptions.Instance.ActiveOptions();
            brightness.value = 0.7f;
            Find<Button>(window, "Cancel").onClick.Invoke();
            Assert.Equal(0.3f, brightness.value);
            Assert.Equal(0.3f, Screen.brightness);

            Find<Button>(window, "Reset").onClick.Invoke();
            AlertButton("two").onClick.Invoke();
            Assert.Equal(0.3f, brightness.value);
            Find<Button>(window, "Reset").onClick.Invoke();
            AlertButton("one").onClick.Invoke();
            Assert.Equal(1f, brightness.value);
            Assert.Equal(1f, Screen.brightness);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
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
            text.gameObject.AddComponent<LocalizationMessage>().messageId = 200089;
            var dropdown = new GameObject("Language").AddComponent<Dropdown>();
            dropdown.AddOptions(new List<string> { "English", "简体中文" });
            dropdown.gameObject.AddComponent<LocalizationLanague>();
            EngineLoop.Step();
            Assert.Equal("Quit", text.text);

            dropdown.value = (int)Language.cn;
            Assert.Equal("退出", text.text);
            Assert.Equal(Language.cn, LocalizationJsons.Instance.CurrentLanguage);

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
            login.Quit();
            AlertButton("two").onClick.Invoke();
            Assert.False(Application.QuitRequested);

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
            FacadeMgr.Instance.LoadGameData();
            FacadeMgr.sceneMgr.LoadSceneAsync("CharacterCreator");
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "CharacterCreator", 2000));

            GameOptions.Instance.ActiveOptions();
            GameOptions.Instance.LeaveToMain();
            AlertButton("one").onClick.Invoke();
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

    // The first scene with its options window as the scene holds it: two option sliders and the window's
    // buttons, each calling GameOptions back as set in the inspector; then the loop is run to Login.
    static Transform BootWithOptionsWindow()
    {
        GameHost.Reset();
        var form = new GameObject("Form");
        var brightness = Item(form, "Brightness", OptionType.Graphics, "1", 0f, 2f);
        var volume = Item(form, "MasterVolume", OptionType.Audio, "0", -80f, 0f);
        Program.CreateFirstScene();
        var options = GameOptions.Instance;
        var window = options.transform.Find("OptionsWindow");
        form.transform.SetParent(window);
        var awaiting = new GameObject("AwaitingKey");
        awaiting.transform.SetParent(window);
        typeof(GameOptions).GetField("AwaitingWindow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(options, awaiting);
        brightness.callBack.AddPersistentListener(options, "SetGFXBrightness");
        volume.callBack.AddPersistentListener(options, "SetAudioGlobalVolume");
        WindowButton(window, "Apply", "ApplySaveAndHideWinow");
        WindowButton(window, "Cancel", "CancelAndHide");
        WindowButton(window, "Reset", "ResetOptions");
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 5000));
        return window;
    }

    static OptionItem Item(GameObject form, string name, OptionType type, string defaultValue, float min, float max)
    {
        var go = new GameObject(name);
        go.transform.SetParent(form.transform);
        var item = go.AddComponent<OptionItem>();
        item.slider1 = go.AddComponent<Slider>();
        item.slider1.minValue = min;
        item.slider1.maxValue = max;
        item.type1 = type;
        item.defaultValue = defaultValue;
        item.callBack = new OptionCallback();
        return item;
    }

    static void WindowButton(Transform window, string name, string method)
    {
        var go = new GameObject(name);
        go.transform.SetParent(window);
        go.AddComponent<Button>().onClick.AddPersistentListener(GameOptions.Instance, method);
    }

    // The title's options button.
    static Button OptionsButton()
    {
        var go = new GameObject("Options");
        var button = go.AddComponent<Button>();
        go.AddComponent<ActiveOptional>();
        return button;
    }

    static List<string> Errors()
    {
        var errors = new List<string>();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        return errors;
    }

    static Button AlertButton(string name)
    {
        return Find<Button>(FacadeMgr.uiMgr.alert.transform, name);
    }

    static T Find<T>(Transform root, string name) where T : Component
    {
        return Utility.FindChild<T>(root, name);
    }
}
