using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void The_first_scene_boots_through_the_splash_to_the_Login_scene_with_the_managers_and_config_tables()
    {
        EngineLoop.Reset();
        string persistent = Path.Combine(Path.GetTempPath(), "boot-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        // The game fills this static table once per process (SystemNames.cs:10); another boot in this run may have.
        ((IDictionary)typeof(SystemNames).GetField("systems", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        try
        {
            CreateFirstScene();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Login", 5000));

            Assert.NotNull(FacadeMgr.uiMgr);
            Assert.True(FacadeMgr.resMgr != null);
            Assert.True(FacadeMgr.sceneMgr != null);
            Assert.True(FacadeMgr.luaMgr != null);
            Assert.NotNull(FacadeMgr.inputMgr);
            Assert.Same(ConfigInfo.Instance, FacadeMgr.configMgr);

            Assert.Equal(1, ConfigInfo.MaxLevel);
            Assert.Equal(100, ConfigInfo.CharLevelConfigs[1].nextExp);
            Assert.Equal(10, ConfigInfo.prices["ATK"].qualityBound[GameTypes.QualityType.普通].max);
            Assert.Equal("攻击不存在", ConfigInfo.GetSkillConfig("攻击不存在").Id);
            Assert.True(SkillGroupConfig.skillGroup.ContainsKey("攻击不存在"));
            // The prop reload is the last of the four; its groups are filled only by PropGroupInit.
            Assert.Equal("1386", ConfigInfo.GetRandomProp(GameTypes.PropFuc.武器, GameTypes.QualityType.普通).Id);
        }
        finally
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
        }
    }

    // As example/Program.cs: the first scene's objects with their inspector values set before Awake.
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
