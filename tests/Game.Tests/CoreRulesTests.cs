/*
 * Tests for the message bus, the scene manager, Utility.FindChild and Utility.RandomByRate100. The
 * bus and scene tests boot the host and register handlers keyed by an owner object. They drive the
 * engine loop frame by frame and reset the host afterwards. FindChild builds its own hierarchy,
 * and the roll test needs no host.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The rules of the core managers that every job rests on: the message bus, the scene manager, and Utility's
// child lookup and weighted roll.
public class CoreRulesTests
{
    [Fact]
    public void A_broadcast_reaches_a_registered_handler_with_its_params_and_not_a_removed_one()
    {
        try
        {
            GameHost.BootToLogin();
            object kept = new object(), removed = new object();
            object[] got = null;
            bool removedCalled = false;
            // Each handler is registered under its own owner object, and removal names the owner,
            // so only the second handler goes.
            FacadeMgr.AddMessage(Commands.HallowChanged, kept, p => got = p);
            FacadeMgr.AddMessage(Commands.HallowChanged, removed, p => removedCalled = true);
            FacadeMgr.RemoveMessage(Commands.HallowChanged, removed);

            // Everything after the sender arrives in the handler as one object array, here { "H1",
            // 3 }.
            FacadeMgr.BoardMessage(Commands.HallowChanged, this, "H1", 3);

            Assert.Equal(new object[] { "H1", 3 }, got);
            Assert.False(removedCalled);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void LoadSceneAsync_waits_its_delay_then_makes_the_scene_active_records_it_and_drops_the_old_scenes_handlers()
    {
        try
        {
            GameHost.BootToLogin();
            FacadeMgr.Instance.LoadGameData();
            var errors = new List<string>();
            // Any error or exception logged during the load is collected, and the test fails at
            // the end if one was logged.
            Application.logMessageReceivedThreaded += (text, stack, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
            };
            object sceneOnly = new object(), lasting = new object();
            int sceneOnlyCalls = 0, lastingCalls = 0;
            object ended = null;
            // A scene-remove registration is dropped when the scene changes; the plain AddMessage
            // registrations below must outlive it.
            FacadeMgr.AddMessageWhenSceneRemove(Commands.HallowChanged, sceneOnly, p => sceneOnlyCalls++);
            FacadeMgr.AddMessage(Commands.HallowChanged, lasting, p => lastingCalls++);
            FacadeMgr.AddMessage(Commands.EndSceneLoaded, lasting, p => ended = p[0]);

            // With a 0.5 s delay the switch cannot have happened five frames later, which the next
            // check relies on.
            FacadeMgr.sceneMgr.LoadSceneAsync("Start", LoadSceneMode.Single, 0.5f);
            EngineLoop.Run(5);
            Assert.Equal("Login", SceneManager.GetActiveScene().name);
            new MoveToSceneByGiven { mapId = "InGame" }.OnEnter(); // while the first is under way: not taken
            // Waits up to 500 frames for the manager to report the new scene.
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.sceneMgr.SceneName == "Start", 500));
            // Extra frames let the end-of-load work run before the checks below.
            EngineLoop.Run(100);

            Assert.Equal("Start", SceneManager.GetActiveScene().name);
            // EndSceneLoaded passes the new scene's name as its first parameter.
            Assert.Equal("Start", ended);
            // The loaded scene is also written to the save.
            Assert.Equal("Start", GameSaveMgr.LoadLoadScene());
            FacadeMgr.BoardMessage(Commands.HallowChanged, this);
            // Zero calls because the scene-only handler was dropped with the old scene; the
            // lasting one still fires once.
            Assert.Equal(0, sceneOnlyCalls);
            Assert.Equal(1, lastingCalls);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void FindChild_finds_the_deep_child_with_the_component_and_null_when_there_is_none()
    {
        try
        {
            // Resetting first keeps leftover objects from earlier tests out of the search.
            GameHost.Reset();
            var root = new GameObject("Root").transform;
            var shallow = Child(root, "Label");                 // right name, no Text: searched past
            var deep = Child(Child(Child(root, "Panel"), "Row"), "Label").gameObject.AddComponent<Text>();
            shallow.gameObject.AddComponent<Image>();

            // The shallow "Label" has an Image but no Text, so the match must come from the Label
            // under Panel/Row.
            Assert.Same(deep, Utility.FindChild<Text>(root, "Label"));
            Assert.Null(Utility.FindChild<Text>(root, "Missing"));
            // A matching name without the requested component still yields null.
            Assert.Null(Utility.FindChild<Button>(root, "Label"));
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void RandomByRate100_never_picks_a_zero_rate_always_picks_a_full_rate_and_gives_minus_one_when_nothing_is_rated()
    {
        // 2000 rolls: a zero rate should never come up, so index 1 must be the only result
        // collected.
        var picked = new HashSet<int>();
        for (int i = 0; i < 2000; i++)
        {
            picked.Add(Utility.RandomByRate100(new[] { 0f, 100f, 0f }));
            // The second argument sets the scale; a rate of 10 out of 10 is certain, so index 0 is
            // expected every time.
            Assert.Equal(0, Utility.RandomByRate100(new[] { 10f, 0f }, 10));
            // When every rate is zero nothing can be picked and -1 comes back.
            Assert.Equal(-1, Utility.RandomByRate100(new[] { 0f, 0f }));
        }
        Assert.Equal(new HashSet<int> { 1 }, picked);
    }

    /// <summary>
    /// Makes a named child under the parent and returns its transform, so calls can nest to build
    /// deep paths.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        var t = new GameObject(name).transform;
        t.SetParent(parent);
        return t;
    }
}
