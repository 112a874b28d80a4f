// The start. Unity builds the first scene and calls its objects; this program does that part and no more:
// it creates the first scene's objects with their inspector values in place before Awake, then runs the
// engine stand-in's player loop (the log goes to the console) until SlashController has loaded "Login".
// Exit code 0 when the Login scene is up with every manager and no exception was logged.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        int exceptions = 0;
        Application.logMessageReceivedThreaded += (text, stack, type) => { if (type == LogType.Exception) exceptions++; };

        CreateFirstScene();
        bool up = EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 5000);

        var managers = new (string, object)[]
        {
            ("systemNames", FacadeMgr.systemNames), ("messageMgr", FacadeMgr.messageMgr), ("expMgr", FacadeMgr.expMgr),
            ("configMgr", FacadeMgr.configMgr), ("uiMgr", FacadeMgr.uiMgr), ("resMgr", FacadeMgr.resMgr),
            ("effectMgr", FacadeMgr.effectMgr), ("sceneMgr", FacadeMgr.sceneMgr), ("luaMgr", FacadeMgr.luaMgr),
            ("utilityMgr", FacadeMgr.utilityMgr), ("inputMgr", FacadeMgr.inputMgr)
        };
        bool all = true;
        Console.WriteLine(up ? "Scene: Login (frame " + Time.frameCount + ")" : "Timed out before the Login scene");
        foreach (var (name, manager) in managers)
        {
            bool has = manager is UnityEngine.Object o ? o != null : manager != null;
            all &= has;
            Console.WriteLine("  " + name + ": " + (has ? manager.GetType().Name : "missing"));
        }
        Console.WriteLine("Exceptions logged: " + exceptions);
        return up && all && exceptions == 0 ? 0 : 1;
    }

    // The first scene: the options menu (its window with the graphics, screen, audio and key-binding items, each
    // calling back the GameOptions setter set in the inspector, the awaiting-key box, the error line and the window's
    // buttons; the camera-rotation and outline sliders; its cloud-quality assets; its mixer the MasterMixer asset
    // SoundManager plays through, with the ambience parameter the ambience sliders write, its looping music source
    // sent to that mixer's music group; its UI-sound table), the splash with its logos and notice text,
    // the canvas the scene transition view is parented to, and the facade with its inspector flags (the rest at their
    // defaults).
    public static void CreateFirstScene()
    {
        var options = Inactive("GameOptions").AddComponent<GameOptions>();
        var window = Child<Transform>(options, "OptionsWindow");
        Set(options, "optionsWindow", window);
        options.CameraRotationSlider = Child<Slider>(window, "CameraRotation");
        options.OutlineSlider = Child<Slider>(window, "Outline");
        options.UISE = Resources.Load<BGMController>("Audios/UISE");
        options.cloudsLow = Resources.Load<EnviroVolumeCloudsQuality>("Enviro/CloudsLow");
        options.cloudsNormal = Resources.Load<EnviroVolumeCloudsQuality>("Enviro/CloudsNormal");
        options.cloudsHigh = Resources.Load<EnviroVolumeCloudsQuality>("Enviro/CloudsHigh");
        options.cloudsUltra = Resources.Load<EnviroVolumeCloudsQuality>("Enviro/CloudsUltra");
        options.mainMixer = Resources.Load<AudioMixer>("AudioMixer/MasterMixer");
        options.ambientVolMixerParam = "ambianceVol";
        var bgm = Child<AudioSource>(options, "BGM");
        bgm.outputAudioMixerGroup = options.mainMixer.FindMatchingGroups("Master/Music")[0];
        bgm.loop = true;

        var awaiting = Child<Transform>(window, "AwaitingKey");
        Set(options, "AwaitingWindow", awaiting.gameObject);
        Set(options, "WaitKeyMsg", Child<Text>(awaiting, "Message"));
        Set(options, "errorMsg", Child<Text>(window, "Error"));
        foreach (var (name, method) in new[]
        {
            ("Apply", "ApplySaveAndHideWinow"), ("Cancel", "CancelAndHide"), ("Reset", "ResetOptions"),
            ("LeaveToMain", "LeaveToMain"), ("LoadGame", "LoadGameSave"), ("Quit", "QuitGame"), ("Speak", "OpenSpeakMenu")
        })
            Child<Button>(window, name).onClick.AddPersistentListener(options, method);

        var graphics = Child<Transform>(window, "Graphics");
        Slider(Item(options, graphics, "Brightness", OptionType.Graphics, "1", "SetGFXBrightness"), 0f, 2f);
        var quality = Item(options, graphics, "GlobalQuality", OptionType.Graphics, "High", "SetGFXProjectQuality");
        quality.dropdown1 = quality.gameObject.AddComponent<Dropdown>();
        quality.dropdown1.AddOptions(new List<string> { "Low", "Normal", "High", "Ultra" });
        Set(options, "GlobalQualities", quality.dropdown1);
        var clouds = Item(options, graphics, "CloudQuality", OptionType.Graphics, "High", "SetGFXEnviroCloudQuality");
        clouds.dropdown1 = clouds.gameObject.AddComponent<Dropdown>();
        clouds.dropdown1.AddOptions(new List<string> { "Low", "Normal", "High", "Ultra" });
        clouds.ReApplyOnSceneChange = true;
        // The resolution list is filled from the screen at start (LoadMonitorsInfo); the screen items are applied by
        // GameOptions itself (SetGFXMonitorSettings), so they have no callback.
        var resolution = Item(options, graphics, "ScreenRes", OptionType.Graphics, "", null);
        resolution.dropdown1 = resolution.gameObject.AddComponent<Dropdown>();
        Set(options, "ResolutionsList", resolution.dropdown1);
        var windowed = Item(options, graphics, "Windowed", OptionType.Graphics, "false", null);
        windowed.toggle1 = windowed.gameObject.AddComponent<Toggle>();
        Set(options, "WindowedToggle", windowed.toggle1);

        var audio = Child<Transform>(window, "Audio");
        foreach (var (name, method) in new[]
        {
            ("MasterVolume", "SetAudioGlobalVolume"), ("MusicVolume", "SetAudioMusicVolume"),
            ("SFXVolume", "SetAudioSFXVolume"), ("VoiceVolume", "SetAudioVoiceVolume")
        })
            Slider(Item(options, audio, name, OptionType.Audio, "0", method), -80f, 0f);

        // The window's key bindings, one per InputManager.InputEnum at the defaults InputManager's own fields hold:
        // an item whose key button is named after the binding and shows its key next to the binding's description.
        var keys = Child<Transform>(window, "Keys");
        var d = new InputManager();
        foreach (var (name, key) in new (string, KeyCode)[]
        {
            ("Role1", d.players[0]), ("Role2", d.players[1]), ("Role3", d.players[2]), ("Role4", d.players[3]),
            ("Role5", d.players[4]), ("PlayerSW", d.changePlayer), ("EnemySW", d.changeTarget),
            ("BattleLine", d.showAllBattleLine), ("NormalA", d.skills[0]), ("SKILL1", d.skills[1]),
            ("SKILL2", d.skills[2]), ("SKILL3", d.skills[3]), ("SKILL4", d.skills[4]), ("SKILL5", d.skills[5]),
            ("GODSKILL", d.godSkill), ("GODTrigger", d.godTime), ("RotationCamera", d.RotationCamera),
            ("UseProp", d.OpenPropUseMenu), ("Stop", d.Stop), ("T1", d.teams[0]), ("T2", d.teams[1]),
            ("T3", d.teams[2]), ("AutoBattle", d.AutoBattle), ("SwitchGod", d.SwitchGod)
        })
        {
            var item = Item(options, keys, name, OptionType.Input, key.ToString(), null);
            item.gameObject.AddComponent<Button>();
            item.inputKeyButton1 = item.gameObject.AddComponent<InputKeySet>();
            item.inputKeyButton1.shownKey = Child<Text>(item, "Key");
            item.inputKeyButton1.shownKey.text = item.defaultValue;
            item.inputKeyButton1.description = Child<Text>(item, "Description");
            item.inputKeyButton1.description.text = name;
        }

        var slash = Inactive("SlashController").AddComponent<SlashController>();
        slash.logo = Child<Image>(slash, "logo");
        slash.logo2 = Child<Image>(slash, "logo2");
        slash.info = Child<Text>(slash, "info");

        UnityEngine.Object.DontDestroyOnLoad(new GameObject("SlashCanvas"));

        var facade = Inactive("FacadeMgr").AddComponent<FacadeMgr>();
        facade.UseLocalAssets = true;
        facade.UseXlua = true;

        // FacadeMgr's Awake finds GameOptions, so that one is live first.
        options.gameObject.SetActive(true);
        slash.gameObject.SetActive(true);
        facade.gameObject.SetActive(true);
    }

    // An options item of the window: its type, default and the GameOptions setter its callback calls (none: no callback).
    static OptionItem Item(GameOptions options, Transform group, string name, OptionType type, string defaultValue, string setter)
    {
        var item = Child<OptionItem>(group, name);
        item.type1 = type;
        item.defaultValue = defaultValue;
        if (setter != null) item.callBack.AddPersistentListener(options, setter);
        return item;
    }

    static void Slider(OptionItem item, float min, float max)
    {
        item.slider1 = item.gameObject.AddComponent<Slider>();
        item.slider1.minValue = min;
        item.slider1.maxValue = max;
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A private [SerializeField] the scene sets, as Unity's serializer does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
