using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Does the engine's part for the tests, as example/Program.cs does for the program: a fresh world and save
// folder, the first scene's objects with their inspector values set before Awake, and the loop run to Login.
public static class GameHost
{
    public static string Persistent { get; private set; }

    public static void Reset()
    {
        EngineLoop.Reset();
        if (Persistent != null && Directory.Exists(Persistent)) Directory.Delete(Persistent, true);
        Persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Persistent);
        // The game fills this static table once per process (SystemNames.cs:10); an earlier boot in this run may have.
        ((IDictionary)typeof(SystemNames).GetField("systems", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    public static void BootToLogin()
    {
        Reset();
        CreateFirstScene();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 5000));
    }

    static void CreateFirstScene()
    {
        var options = Inactive("GameOptions").AddComponent<GameOptions>();
        var window = new GameObject("OptionsWindow").transform;
        window.SetParent(options.transform);
        typeof(GameOptions).GetField("optionsWindow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(options, window);

        var slash = Inactive("SlashController").AddComponent<SlashController>();
        slash.logo = Child<Image>(slash, "logo");
        slash.logo2 = Child<Image>(slash, "logo2");
        slash.info = Child<Text>(slash, "info");

        UnityEngine.Object.DontDestroyOnLoad(new GameObject("SlashCanvas"));

        var facade = Inactive("FacadeMgr").AddComponent<FacadeMgr>();
        facade.UseLocalAssets = true;
        facade.UseXlua = true;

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
        return go.AddComponent<T>();
    }
}
