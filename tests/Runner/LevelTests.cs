/*
 * Tests scene switching by the level manager and its singleton rules. Each test builds components
 * with the Scene helpers, then advances frames with EngineHost.Step so that queued scene loads and
 * destructions take effect before the asserts. The first test follows boot into the map, a level
 * load and a return to the map. The second covers duplicate managers and level pickers given a
 * level outside their list.
 */
using System.Collections.Generic;
using LevelManagement;
using LevelManagement.LevelPicker;
using Management;
using UnityEngine;
using Xunit;
using static Tests.Runner.Scene;

namespace Tests.Runner
{
    public class LevelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so resetting here gives every test an empty
        /// world with cleared singletons.
        /// </summary>
        public LevelTests() => EngineHost.Reset();

        [Fact]
        public void BootLoadsMapAndLevelsSwitchScenesKeepingTheMode()
        {
            var levels = Levels("level1", "level2");
            var manager = Manager(levels);
            var loader = Make<ManagerLoader>(("levelManager", manager), ("sceneName", "Map"));
            var modes = Make<GameModeManager>(("levelManager", manager));
            var changes = new List<Level>();
            manager.OnLevelChanged += (_, level) => changes.Add(level);
            EngineHost.Step();
            Assert.Equal("Map", Active);
            // Unity's overloaded equality treats a destroyed component as null, so this checks
            // that the loader removed itself after starting the map load.
            Assert.True(loader == null);

            modes.SetGameMode(GameMode.Discovery);
            manager.GoToLevel(levels[1]);
            EngineHost.Step();
            Assert.Equal("Runner", Active);
            Assert.Same(levels[1], manager.CurrentLevel);
            Assert.Equal(GameMode.Discovery, GameModeManager.Instance.GameMode);

            manager.GoToMap();
            EngineHost.Step();
            Assert.Equal("Map", Active);
            Assert.Equal(GameMode.None, modes.GameMode);
            // Only the switch to a level and the return to the map raise the event, and the map
            // passes null; the boot load raises nothing.
            Assert.Equal(new[] { levels[1], null }, changes);
        }

        [Fact]
        public void SecondManagersStayDisabledAndPickersStartOverOnUnknownLevels()
        {
            var levels = Levels("level1", "level2");
            var manager = Manager(levels);
            var modes = Make<GameModeManager>(("levelManager", manager));
            var second = Manager(levels);
            var secondModes = Make<GameModeManager>();
            Assert.False(second.enabled || secondModes.enabled);
            Assert.Same(manager, LevelManager.Instance);
            Assert.Same(modes, GameModeManager.Instance);

            var unknown = ScriptableObject.CreateInstance<Level>();
            Assert.Same(levels[0], new ForwardLevelPicker(levels, unknown).GetNextLevel());
            Assert.Same(levels[0], new ForwardLoopLevelPicker(levels, unknown).GetNextLevel());
            Assert.Same(levels[0], new ForwardLevelPicker(levels, null).GetNextLevel());
        }
    }
}
