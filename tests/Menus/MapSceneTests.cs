/*
 * Drives the menu map scene's components through the engine host. Each test builds objects with
 * the Ui helpers and advances frames with Step. It then feeds keys, pointer events or button calls
 * and asserts on the resulting texts, colours, active flags and the level and game-mode managers.
 * The constructor resets the host, so every test starts from an empty world. Map and Highlighted
 * share buttons and texts through instance fields. Where a test covers the missing-manager case,
 * it does so before Managers creates the managers, so the logged messages can be checked first.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UIElements.Menu_Scene.IntroPanel;
using LevelManagement;
using LevelManagement.LevelStory;
using TMPro;
using UIElements.LevelPicker;
using UIElements.Menu_Scene.ButtonControllers;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Menus.Ui;
using static UnityEngine.EngineHost;

namespace Tests.Menus
{
    public class MapSceneTests
    {
        public MapSceneTests() => EngineHost.Reset();

        /// <summary>
        /// Holds the key down for exactly one step and then releases it, so components that poll
        /// input see a single press per call.
        /// </summary>
        private static void Press(KeyCode key)
        {
            PressKey(key);
            Step();
            ReleaseKey(key);
        }

        [Fact]
        public void DiscoverPanelShowsBrowsesAndGoesToLevel()
        {
            // There is one description per level, named after that level, so the asserted texts
            // show which entry the panel is showing; only the second entry, B, gets an extra icon.
            var levels = Levels("A", "B", "C");
            var infos = levels.Select(level => new LevelDescriptionInfo { level = level, levelName = level.LevelName + " name",
                category = "cat " + level.LevelName, levelImage = new Texture2D(1, 1) }).ToList();
            var icon = infos[1].extraIcon = Sprite.Create(new Texture2D(1, 1));
            var db = ScriptableObject.CreateInstance<LevelStoryDataDB>();
            SetField(db, "levelDescriptionInfo", infos);
            var go = new GameObject();
            // The discover panel starts hidden; OpenDiscoverPanel on the main buttons panel shows
            // it, and Escape later hides it again.
            go.SetActive(false);
            var (category, title) = (New<TextMeshProUGUI>(), New<TextMeshProUGUI>());
            var (extra, background) = (New<Image>(), New<RawImage>());
            // selectedLevel starts at A, which is the level the first assertions expect to see.
            var panel = Add<LevelPanel>(go, ("levelData", db), ("selectedLevel", levels[0]), ("categoryText", category), ("levelName", title),
                ("locationText", New<TextMeshProUGUI>()), ("levelDescription", New<TextMeshProUGUI>()),
                ("extraIcon", extra), ("textureBackground", background));
            Add<LevelPanelInputManager>(go, ("panel", panel));
            New<MainButtonsPanel>(("discoverPanel", go)).OpenDiscoverPanel();
            Step();
            // After one step the panel shows A's category, name and image, and the extra icon is
            // off because A has none.
            Assert.Equal(("cat A", "A name", infos[0].levelImage, false), (category.text, title.text, background.texture, extra.enabled));
            Assert.True(title.color.a < 0.1f);
            // Over the next 65 steps the title, nearly transparent at first, fades in to full
            // opacity.
            Step(65);
            Assert.Equal(1f, title.color.a);

            // Right moves from A to B and shows B's icon.
            Press(KeyCode.RightArrow);
            Assert.Equal("B name", title.text);
            Assert.True(extra.enabled && extra.sprite == icon);
            // Two Left presses go from B to A and then wrap to C, whose icon is hidden again.
            Press(KeyCode.LeftArrow);
            Press(KeyCode.LeftArrow);
            Assert.Equal(("C name", false), (title.text, extra.enabled));
            // Right from the last level wraps back to A.
            Press(KeyCode.RightArrow);
            Assert.Equal("A name", title.text);
            // This leaves B selected for the Enter press.
            Press(KeyCode.RightArrow);

            // Without the managers going to the level only logs.
            Press(KeyCode.KeypadEnter);
            Assert.True(Logged("No instance of LevelManager found"));
            // Escape hides the panel; the Right press made while it is hidden does not move the
            // selection, because B is still shown after it is reactivated.
            Press(KeyCode.Escape);
            Assert.False(go.activeSelf);
            Press(KeyCode.RightArrow);
            go.SetActive(true);
            Assert.Equal("B name", title.text);

            // With both managers in place, Return (and not only KeypadEnter) goes to the selected
            // level in Discovery mode.
            var manager = Managers(levels);
            Press(KeyCode.Return);
            Assert.Equal(GameMode.Discovery, GameModeManager.Instance.GameMode);
            Assert.Same(levels[1], manager.CurrentLevel);
        }

        [Fact]
        public void CompetitionStartsAtTheFirstLevelOnlyWithBothManagers()
        {
            // The first call runs with no managers and the second with only the level manager;
            // both only log and leave CurrentLevel unset.
            var (levels, buttons) = (Levels("A", "B"), New<MainButtonsPanel>());
            buttons.StartCompetitionMode();
            var manager = New<LevelManager>(("levels", levels.ToList()));
            buttons.StartCompetitionMode();
            Step();
            Assert.True(Logged("There's no instance of LevelManager") && Logged("There's no instance of GameModeManager"));
            Assert.Null(manager.CurrentLevel);

            // Once the mode manager is linked to the level manager and stepped, starting
            // competition sets the mode and picks the first level, A.
            New<GameModeManager>(("levelManager", manager));
            Step();
            buttons.StartCompetitionMode();
            Assert.Equal(GameMode.Competition, GameModeManager.Instance.GameMode);
            Assert.Same(levels[0], manager.CurrentLevel);
        }

        [Fact]
        public void ButtonShowsItsLevelAndPlaysIt()
        {
            // With no managers, the button logs and disables itself on its first step but still
            // writes its level name into its text.
            var (levels, text) = (Levels("Forest"), New<TextMeshProUGUI>());
            var button = New<SimpleLevelButtonWithText>(("level", levels[0]), ("button", New<Button>()), ("levelText", text));
            Step();
            Assert.True(Logged("No instance of LevelManager found") && !button.enabled);
            Assert.Equal("Forest", text.text);

            // PlayLevel works once the managers exist, even though the button was disabled at
            // start.
            var manager = Managers(levels);
            button.PlayLevel();
            Assert.Same(levels[0], manager.CurrentLevel);
        }

        /// <summary>
        /// These fields are filled by Map and read by the tests: the highlight buttons, their
        /// pointer-reacting twins on the same objects, and the texts and background being checked.
        /// </summary>
        private HighlightableLevelButton[] highlights;
        private OnReactPointerEnterLevelButton[] pointables;
        private TextMeshProUGUI highlightText, pointText, reactiveText;
        private Image highlightBackground;

        // The map: three buttons under both controllers, each with its level name panel chain.
        private void Map(bool randomize = false)
        {
            var levels = Levels("A", "B", "C");
            Managers(levels);
            highlights = new HighlightableLevelButton[3];
            pointables = new OnReactPointerEnterLevelButton[3];
            for (var i = 0; i < 3; i++)
            {
                // Both components on each object get the same field tuple, so each pair refers to
                // the same level, Button and highlight Image.
                var fields = new (string, object)[] { ("level", levels[i]), ("button", New<Button>()), ("highlightImage", New<Image>()) };
                highlights[i] = New<HighlightableLevelButton>(fields);
                pointables[i] = Add<OnReactPointerEnterLevelButton>(highlights[i].gameObject, fields);
            }

            var highlightPanel = New<LevelNamePanelHightlight>();
            highlightBackground = New<Image>();
            Child<LevelNameBackgroundHighlight>(highlightPanel, ("backgroundImage", highlightBackground));
            Child<LevelNameTextHighlight>(highlightPanel, ("levelNameText", New<TextMeshProUGUI>()));
            highlightText = New<TextMeshProUGUI>();
            // The touch controller cycles highlights over levelButtons through its own panel and
            // text; randomize switches the order.
            var touch = New<HighlightableButtonController>(("levelButtons", highlights), ("levelNamePanel", highlightPanel),
                ("levelNameText", highlightText), ("randomize", randomize), ("initialWaitTime", 0.5f), ("highlightDuration", 1f));

            var reactivePanel = New<LevelNamePanelReactive>();
            reactiveText = New<TextMeshProUGUI>();
            Child<LevelNameTextReactive>(reactivePanel, ("levelText", reactiveText));
            pointText = New<TextMeshProUGUI>();
            var point = New<OnPointerEnterButtonController>(("levelButtons", pointables), ("levelPanel", reactivePanel), ("text", pointText));
            // The picker gets both controllers, and the platform set before Map decides which one
            // acts; on a touch platform the pointer controller leaves its text empty.
            New<ButtonBehaviorPicker>(("touchableEnvironmentController", touch), ("pointableEnvironmentController", point));
            Step();
        }

        // The highlighted level name at the middle of each of the next highlights.
        private List<string> Highlighted(int count) => Enumerable.Range(0, count).Select(_ =>
        {
            // With the 0.5 initial wait and the 1 highlight duration set in Map, stepping 60
            // before each read puts each sample inside a different highlight.
            Step(60);
            return highlightText.text;
        }).ToList();

        [Theory]
        [InlineData(RuntimePlatform.Android, false)]
        [InlineData(RuntimePlatform.IPhonePlayer, true)]
        public void TouchPlatformsHighlightTheButtonsInTurnOrAtRandom(RuntimePlatform platform, bool randomize)
        {
            // Platform is set before Map so that the picker starts on a touch platform.
            Platform = platform;
            Map(randomize);
            // No highlight is visible before the first sample.
            Assert.Equal(0f, highlightBackground.color.a);
            var names = Highlighted(30);
            Assert.True(highlightBackground.color.a > 0 && highlights.Any(b => b.HighlightImage.color.a > 0));
            // In order, the names cycle A, B, C and back to A.
            if (!randomize) Assert.Equal(new[] { "A", "B", "C", "A" }, names.Take(4));
            // With or without randomize, all three levels appear across 30 highlights.
            Assert.Equal(new[] { "A", "B", "C" }, names.Distinct().OrderBy(n => n));
            // Zip pairs each name with the one before it, so no level is highlighted twice in a
            // row, even at random.
            Assert.All(names.Skip(1).Zip(names), pair => Assert.NotEqual(pair.First, pair.Second));
            // On a touch platform, pointer focus does not reach the pointer controller's text.
            pointables[1].OnPointerEnter(null);
            Assert.Equal("", pointText.text);
        }

        [Fact]
        public void PointerFocusShowsTheLevelNameElsewhere()
        {
            Map();
            // With no touch platform set, the touch controller's highlight text is still empty
            // after 60 steps.
            Assert.Equal(new[] { "" }, Highlighted(1));
            // Entering C fades the reactive text in within 20 steps; exiting fades it out while
            // the controller's text keeps showing C.
            pointables[2].OnPointerEnter(null);
            Step(20);
            Assert.Equal(("C", 1f), (pointText.text, reactiveText.color.a));
            pointables[2].OnPointerExit(null);
            Step(20);
            Assert.Equal(("C", 0f), (pointText.text, reactiveText.color.a));
        }
    }
}
