/*
 * Plays levels frame by frame through the image transitioner and checks what hangs off its events:
 * level changes, distance counting, the endgame and the panel for the active mode. The constructor
 * resets the engine, starts and disposes a GameServer over the streaming assets path, and adds the
 * asset loaders that the frame sources use. Runner wires up one manager, transitioner, player and
 * endgame controller, and records frame names, level changes and finishes into the fields. Each
 * test then reads those fields after running the engine until a condition holds.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.LevelManagement.DistanceCounters;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using Environment.ImageTransitioners;
using GameBehaviour.RunnerScene.Endgame;
using LevelManagement;
using LevelManagement.DistanceCounters;
using LevelManagement.LevelPicker;
using Player.Lifetime;
using TMPro;
using UIElements.Runner_Scene.DistanceTexts;
using UIElements.Runner_Scene.EndgamePanels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Runner.Scene;

namespace Tests.Runner
{
    public class RunTests
    {
        /// <summary>
        /// Background names in the order the transitioner shows them.
        /// </summary>
        private readonly List<string> frames = new();
        private readonly List<Level> changes = new();
        /// <summary>
        /// Incremented by OnGameFinished; both tests expect it to reach exactly one.
        /// </summary>
        private int finished;

        public RunTests()
        {
            EngineHost.Reset();
            new GameServer.Server(EngineHost.StreamingAssetsPath).Dispose();
            Make<AuxAssetLoader>();
            Make<AssetBundleLoaderFactory>();
        }

        private (ImageTransitionerController, BaseEndgameController, BaseDamageable) Runner(Level[] levels, bool loop)
        {
            var manager = Manager(levels);
            // Queues the first level so the transitioner starts from it; setting it this way does
            // not appear in changes.
            manager.SetNextLevel(levels[0]);
            manager.OnLevelChanged += (_, level) => changes.Add(level);
            // With loopLevels false the run ends after the last level; with true, levels repeat
            // until the player dies, as the two tests show.
            var transitioner = Make<ImageTransitionerController>(("image", Ui<RawImage>()), ("frameRate", 30f), ("loopLevels", loop));
            transitioner.OnFrameUpdated += (_, frame) => frames.Add(frame.Background.name);
            var player = Make<BaseDamageable>(("health", 1), ("maxHealth", 1));
            var endgame = Make<BaseEndgameController>(("player", player), ("imageTransitioner", transitioner));
            endgame.OnGameFinished += (_, _) => finished++;
            return (transitioner, endgame, player);
        }

        /// <summary>
        /// Builds an endgame panel for one game mode, each with its own texts; the panel whose mode
        /// is not active stays hidden, as the first test checks.
        /// </summary>
        private static T Panel<T>(BaseEndgameController endgame, GameMode mode, BaseDistanceCounterController counter, Image background, GameObject panel)
            where T : BaseEndgamePanel => Make<T>(("endgameController", endgame), ("panel", panel), ("gameMode", mode),
            ("background", background), ("totalDistanceText", Ui<TextMeshProUGUI>()), ("buttonImage", Ui<Image>()),
            ("endgamePanelTexts", Make<BaseEndgamePanelTexts>(("distanceCalculatorController", counter), ("distanceText", Ui<TextMeshProUGUI>()))));

        [Fact]
        public void LevelsPlayInTurnCountingDistanceUntilTheModesPanelOpens()
        {
            var levels = Levels("level1", "level2");
            var (transitioner, endgame, _) = Runner(levels, false);
            Make<GameModeManager>(("levelManager", LevelManager.Instance));
            var counter = Make<BaseDistanceCounterController>(("imageTransitioner", transitioner), ("distances", new List<DistDBEntry>
                { new() { level = levels[0], distIncrPerFrame = 100 }, new() { level = levels[1], distIncrPerFrame = 10 } }));
            var text = Ui<TextMeshProUGUI>();
            Make<BaseDistanceText>(("distanceCounter", counter), ("text", text));
            var (background, discoverPanel, competePanel) = (Ui<Image>(), new GameObject(), new GameObject());
            EngineHost.Step();
            GameModeManager.Instance.SetGameMode(GameMode.Discovery);
            var discover = Panel<DiscoverEndgamePanel>(endgame, GameMode.Discovery, counter, background, discoverPanel);
            Panel<CompeteEndgamePanel>(endgame, GameMode.Competition, counter, Ui<Image>(), competePanel);

            Assert.True(EngineHost.RunUntil(() => finished > 0, 100));
            // Level1 shows four frames and level2 five, nine in all; changes holds only level2
            // because level1 was queued directly rather than switched to.
            Assert.Equal(Enumerable.Range(0, 4).Select(i => $"level1_00{i}").Concat(Enumerable.Range(0, 5).Select(i => $"level2_00{i}")), frames);
            Assert.Equal(new[] { levels[1] }, changes);
            // Four frames at 100 plus five frames at 10 gives 400 + 50 = 450.
            Assert.Equal(450f, counter.Distance, 3);
            Assert.Equal("PK+0,450", text.text);
            Assert.True(discoverPanel.activeSelf);
            Assert.False(competePanel.activeSelf);
            EngineHost.Step();
            Assert.InRange(background.color.a, 0.001f, 0.5f);
            EngineHost.Step(100);
            Assert.Equal(1f, background.color.a);
            // After the finish the transitioner shows no further frames: across 101 more steps the
            // count stays at 9 and finished stays at 1.
            Assert.Equal(9, frames.Count);
            Assert.Equal(1, finished);

            discover.GoToMap();
            EngineHost.Step();
            Assert.Equal("Map", Active);
            Assert.Null(LevelManager.Instance.CurrentLevel);
        }

        [Fact]
        public void LoopingLevelsRunUntilThePlayerDiesOnce()
        {
            var levels = Levels("level1");
            var (_, _, player) = Runner(levels, true);
            Assert.True(EngineHost.RunUntil(() => frames.Count == 9, 100));
            // Level1 has four frames, so frames 5 and 9 each start a new loop, and each loop
            // raises a level change.
            Assert.Equal(new[] { levels[0], levels[0] }, changes);
            Assert.Equal(0, finished);

            // Health and maxHealth are both 1, so the first hit kills; the second hit does not
            // raise a second finish.
            player.Damage(1);
            player.Damage(1);
            EngineHost.Step(20);
            Assert.Equal(1, finished);
            // The count stays at nine, so the death also stopped the transitioner.
            Assert.Equal(9, frames.Count);
        }
    }
}
