// The start: the Unity player's part for the game's scripts on the engine stand-in, against stubs/GameServer.
// Builds each scene (Scenes.cs), steps frames and plays as a player would; "[Host]" lines are its own.
// Usage: dotnet run --project examples/Host [data folder]   (a second run with the same folder reuses it)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LevelManagement;
using Player.Info;
using Player.Lifetime;
using Scoring.BestScorerRegister;
using Scoring.Managers;
using TMPro;
using UIElements.Ranking;
using UIElements.Runner_Scene.HealthGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>
    /// Parentless objects made while a scene is being built; Build activates them all at the end
    /// and then empties the list for the next scene.
    /// </summary>
    private static readonly List<GameObject> roots = new();
    /// <summary>
    /// Every button made by Button(), keyed by name for Click; a later button with the same name
    /// replaces the entry, and entries from earlier scenes stay.
    /// </summary>
    private static readonly Dictionary<string, Button> buttons = new();
    /// <summary>
    /// Name of the scene last built, or null while Build is running, so Wait conditions on it
    /// cannot match a half-built scene.
    /// </summary>
    private static string scene, assetsUrl, apiUrl;
    /// <summary>
    /// The texture Watch printed last, so each frame is printed once even though Watch runs on
    /// every stepped frame.
    /// </summary>
    private static Texture shownFrame;

    public static int Main(string[] args)
    {
        // With no argument the data lives under the temp folder, so repeated runs share it.
        var folder = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "runner-host"));
        // The stub server lives until Main returns and is disposed then.
        using var server = new GameServer.Server(Path.Combine(folder, "server"));
        (assetsUrl, apiUrl) = (server.AssetsUrl, server.ApiUrl);
        EngineHost.Platform = RuntimePlatform.WindowsPlayer; // the StandaloneWindows64 player
        // Platform and both paths are set before Boot is built, so the components created there
        // see them from their first frame.
        EngineHost.PersistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "player")).FullName;
        EngineHost.StreamingAssetsPath = Directory.CreateDirectory(Path.Combine(folder, "streaming")).FullName;
        Say($"data folder {folder}, servers at {server.BaseUrl}");
        // Scenes the game loads through SceneManager are rebuilt here; only Boot is built directly
        // by Play.
        SceneManager.sceneLoaded += (loaded, _) => Build(loaded.name);
        try
        {
            Play();
            Say("run complete");
            return 0;
        }
        catch (TimeoutException e)
        {
            // Wait and Click throw TimeoutException, so any state not reached or button not
            // clickable ends the run with exit code 1.
            Say("FAILED: " + e.Message);
            return 1;
        }
    }

    #region The run
    private static void Play()
    {
        // Boot is never loaded through SceneManager, so it is built by hand, and everything after
        // it waits for the game's own scene loads.
        Build("Boot");
        Wait("the loading screen is up", () => scene == LoadingScene, 10);
        // The large frame limit leaves room for the bundle downloads before the map opens.
        Wait("the map is up", () => scene == MapScene, 3000);
        var properties = GameLevelPropertiesManager.Instance.GameLevelProperties;
        Say($"level properties: {properties.TotalFrames} frames, first frames {string.Join("/", properties.LevelPKDict.Values)}");
        EngineHost.Step(3);
        // Fills the form only when the game has opened the panel; otherwise the current player is
        // read as it stands.
        if (infoPanel.activeSelf)
        {
            Say("the player info panel asks for a name and a company");
            Type(infoPanel, "Name", "Ada");
            Type(infoPanel, "Company", "Acme Rail");
            Click("Save player info");
        }
        var player = PlayerInfoManager.Instance.CurrentPlayer;
        Say($"player: {player.Name} ({player.Company}); update button shown: {updateButton.activeSelf}");
        Wait("the intro has faded out", () => !intro.activeSelf, 600);
        Say("point at " + levelButtons[1].name);
        // Index 1 is the second level; the pointer event is sent to the button directly, without
        // an event system.
        levelButtons[1].OnPointerEnter(new PointerEventData());
        EngineHost.Step(20);
        Say("level name shown: " + Read(levelNameText));

        Click("Discover");
        EngineHost.Step();
        Say("discover panel: " + Read(discoverPanel));
        // Three steps right and one back left, printing the panel after each key so every change
        // is visible.
        foreach (var key in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
        {
            Press(key);
            Say("discover panel: " + Read(discoverPanel));
        }
        Press(KeyCode.Return);
        Wait("the runner is up in " + GameModeManager.Instance.GameMode, () => scene == RunnerScene);
        RunLevel();
        // The enemy's collision behaviour destroys its own object, and a destroyed Unity object
        // compares equal to null.
        Wait("the enemy is gone", () => enemy == null, 5);
        Say("click pause");
        // Setting isOn raises the toggle's value-changed event, as a click would.
        pauseToggle.isOn = true;
        Wait($"paused (time scale {Time.timeScale}), pause panel open", () => pausePanel.activeInHierarchy, 5);
        Click("Pause: map");
        Wait("back on the map", () => scene == MapScene);

        Click("Competition");
        Wait("the runner is up in " + GameModeManager.Instance.GameMode, () => scene == RunnerScene);
        RunLevel();
        Wait("a heal power-up spawned", () => powerUps.childCount > 0, 600);
        // Sends the physics message by hand, with the runner's collider as the other party, as a
        // real overlap would.
        powerUps.GetChild(0).gameObject.SendMessage("OnTriggerEnter2D", runner.GetComponent<Collider2D>());
        EngineHost.Step();
        Say($"the player takes it: health {runner.GetComponent<BaseDamageable>().Health}");
        Wait("the run is over", () => competeEnd.activeInHierarchy, 3000);
        Say("compete end panel: " + Read(competeEnd));
        Click("Compete end: save and map");
        Wait("score saved, back on the map", () => scene == MapScene);
        // Lists every best-score register on the scoring object, not only the one ScoringManager
        // was given.
        foreach (var register in ScoringManager.Instance.GetComponents<BaseBestScoreRegister>())
        {
            Say($"best score in {register.GetType().Name}: {register.BestScore}");
        }
        Click("Rankings");
        // Waits until both lists hold at least one row, since their content is filled after the
        // panel opens.
        Wait("rankings read back:", () => rankings.GetComponentsInChildren<PlayerRankingPanel>().Any()
            && rankings.GetComponentsInChildren<CompanyRankingPanel>().Any());
        foreach (var row in rankings.GetComponentsInChildren<PlayerRankingPanel>().Cast<Component>()
            .Concat(rankings.GetComponentsInChildren<CompanyRankingPanel>()))
        {
            Say($"  {row.name}: {Read(row.gameObject)}");
        }
        Click("Quit");
        Wait("the game quits", () => EngineHost.QuitRequested, 5);
    }

    // Frames play; the player lands (the physics message), jumps and meets an enemy.
    private static void RunLevel()
    {
        Wait("frames are playing", () => score.GetScore() >= 30);
        // The landing message comes first, so the runner is on the ground when the jump key is
        // pressed.
        runner.SendMessage("OnTriggerEnter2D", ground);
        Press(KeyCode.Space);
        Say($"jump: velocity {runner.GetComponent<Rigidbody2D>().velocity}");
        enemy.SendMessage("OnTriggerEnter2D", runner.GetComponent<Collider2D>());
        EngineHost.Step();
        Say($"an enemy hits the player: health {runner.GetComponent<BaseDamageable>().Health}, " +
            $"icons shown {health.GetComponentsInChildren<HealthPointIcon>().Length}");
    }

    // Prints each new frame as the player sees it.
    private static void Watch()
    {
        // Prints nothing outside the runner or before the first frame texture exists; the
        // reference check stops a frame being printed twice.
        if (scene == RunnerScene && frameImage != null && frameImage.texture != null && frameImage.texture != shownFrame)
        {
            shownFrame = frameImage.texture;
            Say($"frame {shownFrame.name} | {distanceText.text} | score {score.GetScore()}");
        }
    }
    #endregion

    #region Player and screen
    private static void Say(string line) => Console.WriteLine("[Host] " + line);

    // Steps frames until the game reaches the state; the run fails past the frame limit.
    private static void Wait(string what, Func<bool> done, int frames = 1500)
    {
        // Watch runs on every frame checked, so frames are printed while waiting for any state.
        if (!EngineHost.RunUntil(() => { Watch(); return done(); }, frames))
        {
            throw new TimeoutException(what + ": not within " + frames + " frames");
        }
        Say(what);
    }

    private static void Press(KeyCode key)
    {
        Say("press " + key);
        EngineHost.PressKey(key);
        // The key is held for one stepped frame and released for another, so the game sees both
        // the press and the release.
        EngineHost.Step();
        EngineHost.ReleaseKey(key);
        EngineHost.Step();
    }

    private static void Click(string name)
    {
        Say("click " + name);
        var button = buttons[name];
        // An inactive or non-interactable button fails the run the same way a missed wait does.
        if (!button.interactable || !button.gameObject.activeInHierarchy)
        {
            throw new TimeoutException(name + ": cannot be clicked");
        }
        button.onClick.Invoke();
    }

    private static void Type(GameObject form, string field, string text)
    {
        Say($"type {field}: {text}");
        // First throws if no input field under the form has that name.
        form.GetComponentsInChildren<TMP_InputField>().First(input => input.name == field).text = text;
    }

    // The visible texts under an object.
    private static string Read(GameObject root) =>
        string.Join(" | ", root.GetComponentsInChildren<TMP_Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)));
    #endregion

    #region Scene objects
    // Roots stay inactive until the whole scene is built, as Unity wakes a loaded scene.
    private static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent == null)
        {
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform);
        }
        // A root always starts inactive; a child keeps its own flag, so one made with active false
        // stays off when its root wakes.
        go.SetActive(active && parent != null);
        return go;
    }

    // Serialized fields given as name, value pairs, as the scene file holds them.
    private static T Set<T>(T target, object[] fields)
    {
        // Fields come in name, value pairs, so the array must have an even length.
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    private static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

    private static T Asset<T>(params object[] fields) where T : ScriptableObject => Set(ScriptableObject.CreateInstance<T>(), fields);

    private static T Ui<T>(GameObject parent, string name, params object[] fields) where T : Component => Add<T>(New(name, parent), fields);

    private static TextMeshProUGUI Text(GameObject parent, string name, string text = "")
    {
        var label = Ui<TextMeshProUGUI>(parent, name);
        label.text = text;
        return label;
    }

    private static Button Button(GameObject parent, string name, params UnityAction[] actions)
    {
        var button = Ui<Button>(parent, name);
        Array.ForEach(actions, button.onClick.AddListener);
        // Registering by name lets Click find the button later; the same name built again
        // overwrites it.
        return buttons[name] = button;
    }

    private static void Build(string name)
    {
        Say("scene loaded: " + name);
        // Any name other than Boot, Loading or Map builds the runner scene.
        scene = null;
        ((Action)(name switch { "Boot" => BuildBoot, LoadingScene => BuildLoading, MapScene => BuildMap, _ => BuildRunner }))();
        // Roots are activated only after every object and field is set, so no component starts on
        // a partly built scene.
        roots.ForEach(root => root.SetActive(true));
        roots.Clear();
        scene = name;
    }
    #endregion
}
