/*
 * Checks that one pause toggle drives time scale, the icon swap and the pause panel, while
 * PauserManager reports each state through OnPaused. The panel's own GoToMap also ends the pause
 * before it leaves for the map, and the test checks that last.
 */
using System.Collections.Generic;
using GameBehaviour.Pausing;
using UIElements.General.PauseToggles;
using UIElements.Runner_Scene.PausePanels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Runner.Scene;

namespace Tests.Runner
{
    public class PauseTests
    {
        public PauseTests() => EngineHost.Reset();

        [Fact]
        public void ToggleStopsTimeSwapsTheIconAndOpensThePanelUntilGoToMap()
        {
            var manager = Manager(Levels("level1"));
            // Starts unpaused so the test begins from a known state; the handler is attached
            // afterwards, so this call records nothing.
            PauserManager.Instance.Pause(false);
            var pauses = new List<bool>();
            PauserManager.Instance.OnPaused += (_, paused) => pauses.Add(paused);
            var (icon, play, pause) = (Ui<Image>(), Sprite.Create(new Texture2D(1, 1)), Sprite.Create(new Texture2D(1, 1)));
            var pauseToggle = Make<ChangeIconPauseToggle>(("image", icon), ("pauseIcon", pause), ("playIcon", play));
            var toggle = pauseToggle.GetComponent<Toggle>();
            // GetComponent finds the Toggle on the same object, so this reference can only be set
            // after Make has created the component.
            EngineHost.SetField(pauseToggle, "toggle", toggle);
            var (panel, background) = (new GameObject(), Ui<Image>());
            var pausePanel = Make<PausePanel>(("pauseToggle", toggle), ("panel", panel), ("backgroundImage", background), ("goToMapImageButton", Ui<Image>()));
            EngineHost.Step();
            Assert.False(panel.activeSelf);

            toggle.isOn = true;
            PauserManager.Instance.Pause(true);
            Assert.Equal(0f, Time.timeScale);
            Assert.Same(play, icon.sprite);
            Assert.True(panel.activeSelf);
            EngineHost.Step();
            // The background fades in over several frames: one step leaves it partly transparent,
            // and twenty more bring it to full opacity.
            Assert.InRange(background.color.a, 0.001f, 0.5f);
            EngineHost.Step(20);
            Assert.Equal(1f, background.color.a);

            toggle.isOn = false;
            Assert.Equal(1f, Time.timeScale);
            Assert.Same(pause, icon.sprite);
            Assert.False(panel.activeSelf);

            toggle.isOn = true;
            pausePanel.GoToMap();
            EngineHost.Step();
            // The final false comes from GoToMap ending the pause before it leaves, which is why
            // time runs again on the map and no level is current.
            Assert.Equal(new[] { true, false, true, false }, pauses);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Map", Active);
            Assert.Null(manager.CurrentLevel);
        }
    }
}
