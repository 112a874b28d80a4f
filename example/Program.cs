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

    // The first scene: the options menu (its window's camera-rotation and outline sliders and key bindings, its mixer
    // the MasterMixer asset SoundManager plays through), the splash with its logos and notice text, the canvas the
    // scene transition view is parented to, and the facade with its inspector flags (the rest at their defaults).
    public static void CreateFirstScene()
    {
        var options = Inactive("GameOptions").AddComponent<GameOptions>();
        Set(options, "optionsWindow", Child<Transform>(options, "OptionsWindow"));
        Set(options, "WindowedToggle", Child<Toggle>(options, "Windowed"));
        options.CameraRotationSlider = Child<Slider>(options.transform.Find("OptionsWindow"), "CameraRotation");
        options.OutlineSlider = Child<Slider>(options.transform.Find("OptionsWindow"), "Outline");
        options.UISE = new BGMController { configs = new List<BGMConfig>() };
        options.mainMixer = Resources.Load<AudioMixer>("AudioMixer/MasterMixer");
        Child<AudioSource>(options, "BGM");
        // The window's key bindings, one per InputManager.InputEnum at the defaults InputManager's own fields hold:
        // an item whose key button is named after the binding and shows its key.
        var keys = Child<Transform>(options.transform.Find("OptionsWindow"), "Keys");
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
            var item = Child<OptionItem>(keys, name);
            item.type1 = OptionType.Input;
            item.defaultValue = key.ToString();
            item.inputKeyButton1 = item.gameObject.AddComponent<InputKeySet>();
            item.inputKeyButton1.shownKey = Child<Text>(item, "Key");
            item.inputKeyButton1.shownKey.text = item.defaultValue;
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
