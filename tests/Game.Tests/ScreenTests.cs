using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A screen opened through the UI manager from its view under Assets/Resources/GUIs.
public class ScreenTests
{
    [Fact]
    public void OpenUI_shows_the_screen_from_its_view_registers_it_under_its_type_PopUI_closes_it_and_a_reopen_reuses_it()
    {
        try
        {
            GameHost.BootToLogin();
            var errors = new List<string>();
            Application.logMessageReceivedThreaded += (text, stack, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
            };
            var ui = FacadeMgr.uiMgr;
            int shown = ui.GetStackCount();
            var config = new SystemConfig { nameId = 90032, spritePath = "Icons/Systems/Forge" };

            var screen = Assert.IsType<NewSystemOpen>(ui.OpenUI(SystemType.OpenSystem, config));

            Assert.True(screen.gameObject.activeSelf);
            Assert.Same(screen, ui.GetUI(SystemType.OpenSystem));
            Assert.Same(ui.Canvas, screen.transform.parent);
            Assert.Equal(Localization.Get(90032), screen.name.text);
            Assert.NotNull(screen.img.sprite);
            Assert.Equal(shown + 1, ui.GetStackCount());

            ui.PopUI();
            Assert.False(screen.gameObject.activeSelf);
            Assert.Equal(shown, ui.GetStackCount());
            Assert.Same(screen, ui.OpenUI(SystemType.OpenSystem, config));
            Assert.True(screen.gameObject.activeSelf);
            Assert.Empty(errors);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void A_scene_change_ends_the_open_screen_and_OpenUI_then_makes_a_new_one_on_the_new_scenes_canvas()
    {
        try
        {
            GameHost.BootToLogin();
            var ui = FacadeMgr.uiMgr;
            var config = new SystemConfig { nameId = 90032 };
            var old = ui.OpenUI(SystemType.OpenSystem, config);
            var oldCanvas = ui.Canvas;

            FacadeMgr.sceneMgr.LoadSceneAsync("Start");
            Assert.True(EngineLoop.RunUntil(() => FacadeMgr.sceneMgr.SceneName == "Start", 500));
            EngineLoop.Step();
            Assert.True(old == null);
            Assert.Null(ui.GetUI(SystemType.OpenSystem));

            var fresh = ui.OpenUI(SystemType.OpenSystem, config);
            Assert.True(fresh != null && fresh.gameObject.activeSelf);
            Assert.True(oldCanvas == null);
            Assert.Same(ui.Canvas, fresh.transform.parent);
        }
        finally
        {
            GameHost.Reset();
        }
    }
}
