// The scenes of the start, each built in one place from the game's own components, as its scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using AssetBundleControl.LocalDownloads;
using Assets.Scripts.Audio;
using Assets.Scripts.Audio.Effects;
using Assets.Scripts.Enemies.CollisionBehavior;
using Assets.Scripts.LevelManagement.DistanceCounters;
using Assets.Scripts.PowerUps.Spawning;
using Assets.Scripts.UIElements.Menu_Scene.IntroPanel;
using DataAccessLayer.WebAPI;
using Enemies.Movement;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using GameBehaviour.RunnerScene.Endgame;
using LevelManagement;
using LevelManagement.DistanceCounters;
using LevelManagement.LevelStory;
using Management;
using Physics.Colliders;
using Physics.SpeedBehavior;
using Player.Info;
using Player.Input;
using Player.Lifetime;
using Player.Movement;
using PowerUps.Behavior;
using Scoring.BestScorerRegister;
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using TMPro;
using UIElements.General.Common;
using UIElements.General.PauseToggles;
using UIElements.LevelPicker;
using UIElements.LoadingScreen;
using UIElements.Menu_Scene.ButtonControllers;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.IntroPanel;
using UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UIElements.PlayerInfo;
using UIElements.Ranking;
using UIElements.Runner_Scene.DistanceTexts;
using UIElements.Runner_Scene.EndgamePanels;
using UIElements.Runner_Scene.HealthGUI;
using UIElements.Runner_Scene.PausePanels;
using UnityEngine;
using UnityEngine.UI;
using Updaters;

public static partial class Program
{
    /// <summary>
    /// These names go to LevelManager, ManagerLoader and the loading screen, and Build matches
    /// loaded scenes against them.
    /// </summary>
    private const string LoadingScene = "Loading", MapScene = "Map", RunnerScene = "Runner";
    /// <summary>
    /// One Level per bundle; the array position becomes the level index, so "level1" is index 0 and
    /// "Stage 1".
    /// </summary>
    private static readonly string[] Bundles = { "level1", "level2", "level3" }; // GameServer's placeholder bundles
    /// <summary>
    /// Made in BuildBoot and reused by the map and runner builds, so Boot has to be built first.
    /// </summary>
    private static Level[] levels;
    // What the player sees and touches in the current scene.
    private static GameObject intro, updateButton, infoPanel, discoverPanel, levelNameText, rankings;
    /// <summary>
    /// In the same order as levels; Play points at index 1.
    /// </summary>
    private static OnReactPointerEnterLevelButton[] levelButtons;
    private static GameObject runner, enemy, health, discoverEnd, competeEnd, pausePanel;
    private static Transform powerUps;
    /// <summary>
    /// The floor's collider, which RunLevel sends to the runner as the thing it lands on.
    /// </summary>
    private static Collider2D ground;
    private static RawImage frameImage;
    private static TextMeshProUGUI distanceText;
    /// <summary>
    /// Read by RunLevel and Watch to follow the score of the current run.
    /// </summary>
    private static MergedLevelScorer score;
    private static Toggle pauseToggle;

    /// <summary>
    /// Creates the persistent managers and the level assets; the last level, index 2 here, loads
    /// from the server and the other two from the persistent path.
    /// </summary>
    private static void BuildBoot()
    {
        // The last level's frames come straight from the server (through AssetBundleManager), the others from the downloads.
        levels = Bundles.Select((bundle, i) => Asset<Level>("levelIndex", i, "levelName", $"Stage {i + 1}", "frameAssets",
            Asset<AssetBundleFrameSource>("assetBundleSubpath", bundle,
                "assetLoadType", i == Bundles.Length - 1 ? AssetLoadType.Server : AssetLoadType.PersistentPath))).ToArray();
        // Each bundle is listed with its manifest, giving six relative URLs, from "level1" and
        // "level1.manifest" to the third bundle's pair.
        var downloads = Asset<AssetBundleDownloadDB>("serverUrl", assetsUrl,
            "relativeUrlsToDownload", Bundles.SelectMany(bundle => new[] { bundle, bundle + ".manifest" }).ToList());
        Add<AuxAssetLoader>(New("AuxAssetLoader"));
        Add<AssetBundleLoaderFactory>(New("AssetBundleLoaderFactory"), "serverBaseUrl", assetsUrl);
        var downloader = Add<AssetDownloadManager>(New("AssetDownloadManager"), "downloadsDB", downloads);
        Add<GameLevelPropertiesManager>(New("GameLevelPropertiesManager"));
        // LevelManager gets both scene names, the map and the runner.
        var levelManager = Add<LevelManager>(New("LevelManager"), "levels", levels.ToList(), "mapSceneName", MapScene, "levelSceneName", RunnerScene);
        Add<GameModeManager>(New("GameModeManager"), "levelManager", levelManager, "debug", true);
        Add<PlayerInfoManager>(New("PlayerInfoManager"));
        Add<WebAPIController>(New("WebAPIController"), "apiUrl", apiUrl);
        var scoring = New("ScoringManager");
        // Both registers sit on the scoring object and are wrapped by a composite, which is the
        // one ScoringManager uses.
        var registers = new List<BaseBestScoreRegister> { Add<PlayerPrefBestScorerRegister>(scoring), Add<DBBestScorerRegister>(scoring) };
        // Scoring values: 10 points per frame, 100 and 50 points for the two kinds of killed
        // enemy.
        Add<ScoringManager>(scoring, "scoreRegister", Add<CompositeBestScoreRegister>(scoring, "scoreRegisters", registers),
            "pointsPerFrame", 10f, "pointsPerKilledEnemyLeft", 100, "pointsPerKilledEnemyRight", 50);
        Add<UpdatesManager>(New("UpdatesManager"));
        var music = Add<AudioSource>(New("AudioManager"));
        // Gives the music source a clip before AudioManager receives it.
        music.clip = new AudioClip("music");
        Add<AudioManager>(music.gameObject, "audioSource", music);
        Add<AudioEffectsManager>(New("AudioEffectsManager"));
        // ManagerLoader is handed the loading scene's name, which Play expects to come up within
        // 10 frames.
        Add<ManagerLoader>(New("ManagerLoader"), "levelManager", levelManager, "sceneName", LoadingScene);

        // These handlers only print; they report the download check, its progress (0.5 prints as
        // 50 percent) and its result.
        downloader.OnDifferencesExist += (_, differ) => Say(differ ? "bundles missing or older than the server's" : "bundles up to date");
        downloader.OnProgressReport += (_, progress) => Say($"download progress {progress:P0}");
        downloader.OnDownloadResult += (_, ok) => Say("download result: " + (ok ? "all bundles ready" : "failed"));
        // A null level means no level is selected, which is printed as the map.
        levelManager.OnLevelChanged += (_, level) => Say("current level: " + (level != null ? level.LevelName : "none (map)"));
    }

    private static void BuildLoading()
    {
        var canvas = New("LoadingCanvas");
        var progress = New("ProgressPanel", canvas);
        // The warning panel starts inactive; two 1×1 textures stand for the loading pictures.
        Add<LoadingScreenPanel>(canvas, "mapSceneName", MapScene, "progressPanel", progress, "warnPanel", New("WarnPanel", canvas, false),
            "workingText", Text(progress, "WorkingText"), "slider", Ui<Slider>(progress, "Slider"),
            "loadingScreen", Ui<RawImage>(canvas, "LoadingImage"), "loadingTextures", new List<Texture2D> { new(1, 1), new(1, 1) });
    }

    private static void BuildMap()
    {
        var canvas = New("MapCanvas");
        intro = New("Intro", canvas);
        // Two seconds of intro and one of fade; Play allows up to 600 frames for it to go.
        Add<BaseIntroPanel>(canvas, "canvas", intro, "background", Ui<Image>(intro, "Background"), "logo", Ui<Image>(intro, "Logo"),
            "titleText", Text(intro, "Title", "Runner"), "introDuration", 2f, "fadeDuration", 1f);

        var info = New("PlayerInfo", canvas);
        // The form starts hidden and is shown only when the panel controller opens it.
        infoPanel = New("Panel", info, false);
        var infoForm = Add<PlayerInfoPanel>(info, "panel", infoPanel, "playerNameInputField", Ui<TMP_InputField>(infoPanel, "Name"),
            "companyNameInputField", Ui<TMP_InputField>(infoPanel, "Company"));
        Add<PlayerInfoPanelController>(info, "playerInfoPanel", infoForm);
        // Saves the typed info first and then hides the panel, in listener order.
        Button(infoPanel, "Save player info", infoForm.SaveInfo, () => infoPanel.SetActive(false));

        var update = Add<UpdateButton>(New("Update", canvas));
        // The update component is made first so its LaunchUpdate can be the button's action; the
        // button object is then set on it by field name.
        EngineHost.SetField(update, "button", updateButton = Button(update.gameObject, "Update", update.LaunchUpdate).gameObject);

        var picker = New("LevelButtons", canvas);
        var namePanel = New("LevelNamePanel", picker);
        var nameText = Text(namePanel, "LevelName");
        levelNameText = nameText.gameObject;
        Add<LevelNameTextReactive>(New("TextHandler", namePanel), "levelText", nameText);
        levelButtons = levels.Select(level =>
        {
            var button = New("Button " + level.LevelName, picker);
            // Each level button carries its own Button and highlight Image on the same object.
            return Add<OnReactPointerEnterLevelButton>(button, "level", level, "button", Add<Button>(button), "highlightImage", Add<Image>(button));
        }).ToArray();
        // The touch controller gets no buttons; only the pointer controller gets the level buttons
        // and the name panel.
        Add<ButtonBehaviorPicker>(picker,
            "touchableEnvironmentController", Add<HighlightableButtonController>(picker, "levelButtons", new HighlightableLevelButton[0]),
            "pointableEnvironmentController", Add<OnPointerEnterButtonController>(picker, "levelButtons", levelButtons,
                "levelPanel", Add<LevelNamePanelReactive>(namePanel), "text", nameText));

        discoverPanel = New("DiscoverPanel", canvas, false);
        // One story entry per level; for index 2 the location is "Km 20" and the description says
        // stretch 3.
        var story = Asset<LevelStoryDataDB>("levelDescriptionInfo", levels.Select(level => new LevelDescriptionInfo
        {
            level = level, levelName = level.LevelName, category = "Track", location = $"Km {10 * level.LevelIndex}",
            description = $"Filmed stretch {level.LevelIndex + 1} of the route"
        }).ToList());
        var levelPanel = Add<LevelPanel>(discoverPanel, "levelData", story, "categoryText", Text(discoverPanel, "Category"),
            "levelName", Text(discoverPanel, "LevelName"), "locationText", Text(discoverPanel, "Location"),
            "levelDescription", Text(discoverPanel, "Description"), "extraIcon", Ui<Image>(discoverPanel, "ExtraIcon"),
            "textureBackground", Ui<RawImage>(discoverPanel, "Background"));
        Add<LevelPanelInputManager>(discoverPanel, "panel", levelPanel);
        var mainButtons = Add<MainButtonsPanel>(New("MainButtons", canvas), "discoverPanel", discoverPanel);
        Button(mainButtons.gameObject, "Discover", mainButtons.OpenDiscoverPanel);
        Button(mainButtons.gameObject, "Competition", mainButtons.StartCompetitionMode);
        // The quit button calls CloseButton.CloseGame, after which Play waits for the host to see
        // a quit request.
        Button(mainButtons.gameObject, "Quit", Add<CloseButton>(mainButtons.gameObject).CloseGame);

        rankings = New("Rankings", canvas, false);
        // The prefabs holder stays inactive, so the row templates are never shown themselves.
        var prefabs = New("Prefabs", canvas, false);
        // Player rows get four texts, company rows three.
        Ranking<PlayersRankingPanel, PlayerRankingPanel>(prefabs, "Players", "rankText", "playerNameText", "companyNameText", "scoreText");
        Ranking<CompaniesRankingPanel, CompanyRankingPanel>(prefabs, "Companies", "rankText", "companyNameText", "scoreText");
        // The rankings panel starts inactive and this button is its only way to open.
        Button(mainButtons.gameObject, "Rankings", () => rankings.SetActive(true));
    }

    // A ranking list: its row prefab and the view that fills its content as it scrolls near the end.
    private static void Ranking<TView, TRow>(GameObject prefabs, string name, params string[] texts) where TView : Component where TRow : Component
    {
        var prefab = New(name + "Row", prefabs);
        // Each text name is both the child's name and the row's field name, so "rankText" sets the
        // field rankText to a child called rankText.
        var row = Add<TRow>(prefab, texts.SelectMany(text => new object[] { text, Text(prefab, text) }).ToArray());
        var view = New(name, rankings);
        var rect = view.AddComponent<RectTransform>();
        // The view is given a fixed 400×400 area for its scrolling.
        rect.sizeDelta = new Vector2(400, 400);
        var content = New("Content", view);
        // The load marker sits inside the content, with 0.5 as the view's load offset.
        Add<TView>(view, "itemPrefab", row, "panel", rect, "loadTransform", New("LoadMarker", content).transform,
            "contentTransform", content.transform, "loadOffset", 0.5f);
    }

    private static void BuildRunner()
    {
        var canvas = New("RunnerCanvas");
        var prefabs = New("Prefabs", canvas, false);
        frameImage = Ui<RawImage>(canvas, "Frame");
        // The transitioner shows frames on the frame image at a frame rate of 12.
        var transitioner = Add<ImageTransitionerController>(New("ImageTransitioner"), "frameRate", 12f, "image", frameImage);
        var counter = Add<BaseDistanceCounterController>(transitioner.gameObject, "imageTransitioner", transitioner,
            "distances", levels.Select(level => new DistDBEntry { level = level, distIncrPerFrame = 25 * (level.LevelIndex + 1) }).ToList());
        Add<BaseDistanceText>(canvas, "distanceCounter", counter, "text", distanceText = Text(canvas, "Distance"));

        runner = New("Player");
        // Layers are looked up by name, and the floor below uses the Ground layer.
        runner.layer = LayerMask.NameToLayer("Player");
        // The runner starts at full health, 3 of 3.
        var damageable = Add<PlayerDamageable>(runner, "health", 3, "maxHealth", 3);
        var movement = Add<PlayerMovementController>(runner, "rigidBody", Add<Rigidbody2D>(runner), "damageable", damageable,
            "jumpableLayerMasks", new[] { "Ground" }, "jumpSoundEffect", new AudioClip("jump"));
        Add<PlayerMovementInputManager>(runner, "playerMovementController", movement);
        Add<BoxCollider2D>(runner);
        Add<BasePowerUpReceiver>(runner);
        var floor = New("Ground");
        floor.layer = LayerMask.NameToLayer("Ground");
        ground = Add<EdgeCollider2D>(floor);
        // The ground curve is drawn from two child points, Start and End.
        Add<StaticCurveGroundCollider>(floor, "edgeCollider", ground, "points", new[] { New("Start", floor).transform, New("End", floor).transform });
        enemy = New("Enemy");
        Add<ConstantRigidBodyVelocityEnemyMovement>(enemy, "direction", DisplacementDirection.Left);
        // The enemy destroys its own object on collision, which is what Play waits for.
        Add<DamagePlayerCollisionBehavior>(enemy, "destroyOnCollision", enemy, "crashSoundEffect", new AudioClip("crash"));

        health = New("Health", canvas);
        // The icon template lives under the inactive prefabs holder.
        var icon = Ui<HealthPointIcon>(prefabs, "HealthIcon").gameObject;
        Add<HealthCounter>(health, "damageable", damageable, "parent", health.transform, "iconPrefab", icon,
            "lostHealthObjectStartPoint", canvas.transform, "lostHealthObject", New("LostHealth", prefabs));
        var powerUp = New("HealPowerUp", prefabs);
        Add<PowerUp>(powerUp, "powerUpEffect", ScriptableObject.CreateInstance<HealPowerUpEvent>());
        powerUps = New("PowerUps").transform;
        // Spawned power-ups are parented under powerUps, whose child count Play watches.
        Add<SimpleSpawner>(New("Spawner"), "spawnPoint", canvas.transform, "powerUpPrefabs", new List<GameObject> { powerUp },
            "parent", powerUps, "spawnRate", 1, "spawnDelay", 0.2f);

        // The endgame is tied to the player's health and to the frame transitioner.
        var endgame = Add<BaseEndgameController>(New("Endgame"), "player", damageable, "imageTransitioner", transitioner);
        var scorers = New("Scorers");
        // The merged scorer combines frame changes and killed enemies.
        score = Add<MergedLevelScorer>(scorers, "levelScorers", new List<BaseMonoLevelScorer>
            { Add<FrameChangeLevelScorer>(scorers, "imageTransitioner", transitioner), Add<KilledEnemyLevelScorer>(scorers) });
        var best = Add<BaseBestScoreController>(scorers, "endgameController", endgame, "levelScorer", score);

        // Fields both end panels share; the given text doubles as the total distance text.
        object[] EndPanel(GameObject panel, GameMode mode, Component texts, TextMeshProUGUI shown) => new object[]
        {
            "endgameController", endgame, "panel", panel, "gameMode", mode, "background", Ui<Image>(panel, "Background"),
            "totalDistanceText", shown, "buttonImage", Ui<Image>(panel, "ButtonImage"), "endgamePanelTexts", texts
        };
        var holder = New("DiscoverEnd", canvas);
        discoverEnd = New("Panel", holder);
        var distance = Text(discoverEnd, "Distance");
        var discover = Add<DiscoverEndgamePanel>(holder, EndPanel(discoverEnd, GameMode.Discovery,
            Add<BaseEndgamePanelTexts>(holder, "distanceCalculatorController", counter, "distanceText", distance), distance));
        Button(discoverEnd, "Discover end: map", discover.GoToMap);

        holder = New("CompeteEnd", canvas);
        competeEnd = New("Panel", holder);
        distance = Text(competeEnd, "Distance");
        var scoreText = Text(competeEnd, "Score");
        // Declared before the exit button so its click handler can capture it; the handler reads
        // it at click time, after it is assigned below.
        CompeteEndgamePanel compete = null;
        var bestTexts = Add<EndgamePanelBestScoreTexts>(holder, "bestScoreText", Text(competeEnd, "BestScore"),
            "bestScoreReachedText", Text(competeEnd, "Record", "New record!"), "playerNameInput", Ui<TMP_InputField>(competeEnd, "Name"),
            "companyNameInput", Ui<TMP_InputField>(competeEnd, "Company"), "progressText", Text(competeEnd, "Progress"),
            "exitButton", Button(competeEnd, "Compete end: save and map", () => compete.GoToMap()));
        var texts = Add<CompeteEndgamePanelTexts>(holder, "distanceCalculatorController", counter, "distanceText", distance,
            "levelScorer", score, "scoreText", scoreText);
        // The shared fields plus the three only the competition panel has.
        compete = Add<CompeteEndgamePanel>(holder, EndPanel(competeEnd, GameMode.Competition, texts, distance)
            .Concat(new object[] { "totalScoreText", scoreText, "bestScoreTexts", bestTexts, "bestScoreController", best }).ToArray());

        pauseToggle = Ui<Toggle>(canvas, "PauseToggle");
        // The pause behaviour watches the same toggle that Play switches on.
        Add<BasePauseToggle>(pauseToggle.gameObject, "toggle", pauseToggle);
        holder = New("Pause", canvas);
        pausePanel = New("Panel", holder);
        var pause = Add<PausePanel>(holder, "pauseToggle", pauseToggle, "panel", pausePanel,
            "backgroundImage", Ui<Image>(pausePanel, "Background"), "goToMapImageButton", Ui<Image>(pausePanel, "MapButton"));
        // The pause panel's map button calls the panel's GoToMap.
        Button(pausePanel, "Pause: map", pause.GoToMap);
    }
}
