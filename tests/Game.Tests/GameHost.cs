using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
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
        // The game reads the save folder once per run (AppConst.realSavePath); each test has its own.
        typeof(AppConst).GetField("realSavePath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Persistent + "/saves/");
        // The name lists are read once per process and language (CharacterData.GetStrings); a language picked earlier may have.
        CharacterData.names = null;
        ((IDictionary)typeof(SystemNames).GetField("systems", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        // The game keeps the music and UI-sound clips it looked up for the run (SoundManager.audios); a reset ends them.
        ((IDictionary)typeof(SoundManager).GetField("audios", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    public static void BootToLogin()
    {
        Reset();
        Program.CreateFirstScene();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 5000));
    }
}
