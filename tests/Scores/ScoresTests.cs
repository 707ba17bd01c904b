/*
 * Exercises scoring from points through to the ranking views, with a server running for each test.
 * Per-frame and killed-enemy scorers add into a merged total. Best-score controllers read and save
 * through PlayerPrefs and database registers, alone or combined in a composite. The competition
 * endgame panel shows the record and uploads under the names typed into its inputs. The ranking
 * panels page rows in from the server as their load marker comes within reach. Most tests build
 * everything on one inactive object and activate it once, so every component's fields are set
 * before any of them wakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssetBundleControl;
using Assets.Scripts.DataAccessLayer.WebAPI;
using Enemies.Movement;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using GameBehaviour.RunnerScene.Endgame;
using LevelManagement;
using LevelManagement.DistanceCounters;
using Physics.SpeedBehavior;
using Player.Info;
using Player.Lifetime;
using Ranking;
using Scoring.BestScorerRegister;
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using TMPro;
using UIElements.Ranking;
using UIElements.Runner_Scene.EndgamePanels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scores
{
    public class ScoresTests : ScoresFixture
    {
        /// <summary>
        /// Key under which the PlayerPrefs register keeps the current player's best: the player
        /// name followed by a fixed suffix, as the key checked later for a second name shows.
        /// </summary>
        private const string AnaKey = "Ana_BEST_SCORE_PLAYER_PREF_NAME";

        // Killed-enemy points and their sum with the frame points, as the runner's scorers hold them.
        private static (KilledEnemyLevelScorer, MergedLevelScorer) Scorers(GameObject go, params BaseMonoLevelScorer[] more)
        {
            var kills = Add<KilledEnemyLevelScorer>(go);
            // Both scorers sit on the caller's object, so when it activates the merged scorer
            // already holds its parts.
            return (kills, Add<MergedLevelScorer>(go, "levelScorers", more.Append(kills).ToList()));
        }

        [Fact]
        public void Score_FramesAndKilledEnemiesAddUp()
        {
            Make<AssetBundleLoaderFactory>();
            var level = ScriptableObject.CreateInstance<Level>();
            var source = ScriptableObject.CreateInstance<AssetBundleFrameSource>();
            EngineHost.SetField(source, "assetBundleSubpath", "level1");
            EngineHost.SetField(level, "frameAssets", source);
            // The level is queued before the transitioner exists, so the frames come from this
            // level's bundle.
            Make<LevelManager>("levels", new List<Level> { level }).SetNextLevel(level);
            var frames = Make<ImageTransitionerController>("image", Make<RawImage>());
            bool over = false;
            frames.OnRunOver += (_, _) => over = true;
            // 2.5 points per frame, 10 for an enemy moving left or with no movement found, and 50
            // for one moving right.
            Make<ScoringManager>("pointsPerFrame", 2.5f, "pointsPerKilledEnemyLeft", 10, "pointsPerKilledEnemyRight", 50);
            var go = Inactive();
            var perFrame = Add<FrameChangeLevelScorer>(go, "imageTransitioner", frames);
            var (kills, total) = Scorers(go, perFrame);
            go.SetActive(true);

            var enemy = new GameObject("enemy", typeof(Rigidbody2D));
            Add<ConstantRigidBodyVelocityEnemyMovement>(enemy, "direction", DisplacementDirection.Right);
            var part = new GameObject("part");
            part.transform.SetParent(enemy.transform);
            kills.AddScore(ScoringManager.Instance.GetPointsPerKilledEnemy(part)); // right, found on the parent
            kills.AddScore(ScoringManager.Instance.GetPointsPerKilledEnemy(new GameObject())); // none: left
            Assert.True(EngineHost.RunUntil(() => over));
            // Kills give 50 + 10 = 60, four frames at 2.5 give 10, and the merged total is 70.
            Assert.Equal((60, 10, 70), (kills.GetScore(), perFrame.GetScore(), total.GetScore())); // 4 frames
        }

        [Fact]
        public void Score_WithoutScoringManagerOrRegisterNothingCounts()
        {
            var kills = Make<KilledEnemyLevelScorer>();
            EngineHost.Step();
            // Without a ScoringManager the scorer disables itself by the first step.
            Assert.False(kills.enabled);

            Make<ScoringManager>();
            var best = Make<BaseBestScoreController>();
            bool failed = false;
            best.OnInitializationFailed += () => failed = true;
            EngineHost.Step();
            // A ScoringManager with no scoreRegister makes the controller raise
            // OnInitializationFailed, set HasError and disable itself.
            Assert.True(failed && best.HasError && !best.enabled);
        }

        [Fact]
        public void BestScore_HighestIsReadAndOnlyHigherScoresAreSaved()
        {
            Api();
            Player("Ana", "Acme");
            Upload("Ana", "Acme", 40);
            // A higher score under another name must not count as this player's best.
            Upload("Zed", "Acme", 90); // another player's
            // The local record starts below the server's, so the combined read has to return the
            // higher value, 40.
            PlayerPrefs.SetInt(AnaKey, 25);
            var go = Inactive();
            var prefs = Add<PlayerPrefBestScorerRegister>(go);
            var db = Add<DBBestScorerRegister>(go);
            Add<ScoringManager>(go, "scoreRegister",
                Add<CompositeBestScoreRegister>(go, "scoreRegisters", new List<BaseBestScoreRegister> { prefs, null, db }));
            var (kills, total) = Scorers(go);
            var best = Add<BaseBestScoreController>(go, "levelScorer", total);
            go.SetActive(true);
            Assert.True(EngineHost.RunUntil(() => best.IsInitialized));
            // The previous best is the higher of the two registers: 40 from the server over 25
            // stored locally.
            Assert.Equal(40, best.GetPreviousBestScore());

            kills.AddScore(30); // beats the local best only
            Run(best.SaveScore());
            // 30 exceeds the local 25, so it is written there, while the server keeps its higher
            // 40.
            Assert.Equal((30, 40), (PlayerPrefs.GetInt(AnaKey), Top("Ana").Score));
            kills.AddScore(30);
            Run(best.SaveScore());
            // 60 beats both records, so both registers store it, along with the current player's
            // company.
            Assert.Equal((60, 60, "Acme"), (PlayerPrefs.GetInt(AnaKey), Top("Ana").Score, Top("Ana").Company));

            prefs.UpdatePlayerContext(new PlayerInfo { Name = "Bo" }); // no record of Bo's yet
            // After the context change the register reads again; with no stored value for the new
            // name, the save of 10 is written under that name's key.
            Run(prefs.ReadUserScore());
            Run(prefs.SetBestScore(10));
            Assert.Equal(10, PlayerPrefs.GetInt("Bo_BEST_SCORE_PLAYER_PREF_NAME"));
        }

        [Fact]
        public void BestScore_WaitsForTheServerAndNeedsAPlayerName()
        {
            Player(" ", "Acme");
            var api = Api(DeadUrl());
            var db = Make<DBBestScorerRegister>();
            EngineHost.Step(120);
            // After 120 steps against a dead address the register is neither initialized nor
            // failed, so it keeps waiting for a connection.
            Assert.False(api.ConnectionStatus || db.IsInitialized || db.InitializationError); // server down

            // Changing the field mid-run points the controller's later checks at the live server.
            EngineHost.SetField(api, "apiUrl", Server.ApiUrl);
            // A name made only of whitespace counts as missing, so initialization fails once the
            // server answers.
            Assert.True(EngineHost.RunUntil(() => db.InitializationError)); // up, but no name
        }

        [Fact]
        public void BestScore_ARunLeftMidReadDoesNotBlockTheNext()
        {
            Api();
            Player("Ana", "Acme");
            var go = Inactive();
            var composite = Add<CompositeBestScoreRegister>(go, "scoreRegisters",
                new List<BaseBestScoreRegister> { Add<DBBestScorerRegister>(go) });
            Add<ScoringManager>(go, "scoreRegister", composite);
            go.SetActive(true);
            Run(composite.GetBestScore(null));
            var left = Make<BaseBestScoreController>();
            EngineHost.Step(); // its read waits on the server
            // Deactivating the object stops its coroutines, so its pending read never completes;
            // the next controller must still be able to initialize.
            left.gameObject.SetActive(false); // the player leaves the run
            var next = Make<BaseBestScoreController>();
            Assert.True(EngineHost.RunUntil(() => next.IsInitialized));
        }

        [Fact]
        public void CompeteEndgamePanel_ShowsTheRecordAndUploadsWithTheTypedNames()
        {
            var levels = Make<LevelManager>("mapSceneName", "Map");
            Make<GameModeManager>("levelManager", levels);
            EngineHost.Step();
            // The mode is set after one step, once the GameModeManager has woken with the level
            // manager.
            GameModeManager.Instance.SetGameMode(GameMode.Competition);
            Api();
            Player("Ana", "Acme");
            Upload("Ana", "Acme", 40);
            // The transitioner stays inactive, so no frames play and the score comes from kills
            // alone.
            var frames = Inactive().AddComponent<ImageTransitionerController>();
            var hp = Make<BaseDamageable>();
            var go = Inactive();
            // With only the database register, the record read at start is the server's 40.
            Add<ScoringManager>(go, "scoreRegister", Add<DBBestScorerRegister>(go));
            var (kills, total) = Scorers(go);
            var best = Add<BaseBestScoreController>(go, "levelScorer", total);
            var end = Add<BaseEndgameController>(go, "player", hp, "imageTransitioner", frames);
            var scoreText = Text();
            var texts = Add<CompeteEndgamePanelTexts>(go, "distanceText", Text(), "levelScorer", total, "scoreText", scoreText,
                "distanceCalculatorController", Add<BaseDistanceCounterController>(go, "imageTransitioner", frames));
            var (record, reached, progress) = (Text(), Text(), Text());
            var (player, company, exit) = (Make<TMP_InputField>(), Make<TMP_InputField>(), Make<Button>());
            var bestTexts = Add<EndgamePanelBestScoreTexts>(go, "bestScoreText", record, "bestScoreReachedText", reached,
                "playerNameInput", player, "companyNameInput", company, "progressText", progress, "exitButton", exit);
            var shown = new GameObject();
            var panel = Add<CompeteEndgamePanel>(go, "endgameController", end, "panel", shown, "gameMode", GameMode.Competition,
                "background", Make<Image>(), "totalDistanceText", Text(), "buttonImage", Make<Image>(),
                "endgamePanelTexts", texts, "totalScoreText", Text(), "bestScoreTexts", bestTexts, "bestScoreController", best);
            go.SetActive(true);
            Assert.True(EngineHost.RunUntil(() => best.IsInitialized));
            Assert.False(shown.activeSelf);

            kills.AddScore(55);
            // One point of damage ends the run and opens the panel at once, with no engine step in
            // between.
            hp.Damage(1);
            Assert.True(shown.activeSelf);
            // 55 beats the server's 40, so the record shows 55; the inputs are filled from the
            // current player context.
            Assert.Equal(("Score: 55", "Best score: 55", "Ana", "Acme"),
                (scoreText.text, record.text, player.text, company.text));
            Assert.True(record.gameObject.activeSelf && reached.gameObject.activeSelf && exit.interactable);
            // Equal values hide both record texts, so a tie is not shown as a new best.
            bestTexts.SetupUI(40, 40); // not beaten
            Assert.False(record.gameObject.activeSelf || reached.gameObject.activeSelf);
            player.text = "  ";
            // The button state is recalculated only when CheckExitButton runs; a name of only
            // spaces disables exit.
            bestTexts.CheckExitButton();
            Assert.False(exit.interactable);

            // Surrounding spaces are trimmed before the names are stored, as the later check of
            // the player context shows.
            player.text = " Bo ";
            company.text = "Beta";
            bestTexts.CheckExitButton();
            string scene = null;
            SceneManager.sceneLoaded += (s, _) => scene = s.name;
            panel.GoToMap();
            // GoToMap first shows upload progress and locks the exit button, and loads the map
            // only after the upload has finished.
            Assert.Equal(("Uploading score...", false), (progress.text, exit.interactable));
            Assert.True(EngineHost.RunUntil(() => scene != null));
            Assert.Equal(("Map", "Bo", "Beta"), (scene, PlayerInfoManager.Instance.CurrentPlayer.Name, PlayerInfoManager.Instance.CurrentPlayer.Company));
            // The score is uploaded under the typed names, not the ones the run started with.
            Assert.Equal((55, "Beta"), (Top("Bo").Score, Top("Bo").Company));
        }

        // A ranking view with rows of the named texts; the load marker sits at height y.
        private static Transform View<TView, TRow>(int perPage, float y, params string[] texts) where TView : Component where TRow : Component
        {
            var row = Inactive();
            // Each named text becomes a child TMP text of the row prefab and is set on the field
            // with that name.
            var prefab = Add<TRow>(row, texts.SelectMany(t => new object[] { t, Text(row.transform) }).ToArray());
            row.SetActive(true);
            var marker = new GameObject().transform;
            marker.SetParent(new GameObject().transform);
            // The panel compares this marker's height when deciding whether to load more; the
            // players test later moves it from -1000 to 1.
            marker.position = new Vector3(0, y);
            Make<TView>("itemsPerLoad", perPage, "itemPrefab", prefab, "panel", new GameObject().AddComponent<RectTransform>(),
                "loadTransform", marker, "contentTransform", marker.parent);
            return marker;
        }

        private static string Rows<TRow>(Transform marker) where TRow : Component =>
            string.Join(" ", marker.parent.GetComponentsInChildren<TRow>().Select(r =>
                string.Concat(r.GetComponentsInChildren<TMP_Text>().Select(t => t.text))));

        [Fact]
        public void Rankings_LoadPageByPageOnceConnected()
        {
            // Six uploads, one player twice; the lower repeat adds no row, so five players rank.
            foreach (var (name, company, score) in new[] { ("A", "Acme", 50), ("B", "Acme", 40), ("C", "Beta", 30), ("D", "", 20), ("E", "", 10), ("A", "Acme", 5) })
                Upload(name, company, score);
            var api = Api(DeadUrl());
            var statuses = new List<bool>();
            api.ConnectionStatusChanged += (_, status) => statuses.Add(status);
            var players = View<PlayersRankingPanel, PlayerRankingPanel>(2, -1000, "rankText", "playerNameText", "companyNameText", "scoreText");
            var companies = View<CompaniesRankingPanel, CompanyRankingPanel>(5, 1, "rankText", "companyNameText", "scoreText");
            EngineHost.Step(120);
            Assert.Equal("", Rows<CompanyRankingPanel>(companies)); // no connection: waits

            EngineHost.SetField(api, "apiUrl", Server.ApiUrl);
            Assert.True(EngineHost.RunUntil(() => Rows<CompanyRankingPanel>(companies) != ""));
            // Companies rank by their top score, 50 over 40 and 5 in the first and 30 in the
            // second; players with an empty company are left out.
            Assert.Equal("1Acme50 2Beta30", Rows<CompanyRankingPanel>(companies));
            // ConnectionStatusChanged fired once, on connecting, and not for the earlier failed
            // checks.
            Assert.Equal(new[] { true }, statuses);
            Assert.Equal("", Rows<PlayerRankingPanel>(players)); // far from the list's end

            players.position = new Vector3(0, 1);
            // At two per page, three requests fill the five rows, and the last page returns just
            // one.
            Assert.True(EngineHost.RunUntil(() => Rows<PlayerRankingPanel>(players).EndsWith("5E10")));
            Upload("F", "", 1); // after a short page no more is asked
            // A condition that is never true simply runs 60 frames; the result is ignored.
            EngineHost.RunUntil(() => false, 60);
            Assert.Equal("1AAcme50 2BAcme40 3CBeta30 4D20 5E10", Rows<PlayerRankingPanel>(players));

            IEnumerable<PlayerRanking> got = new List<PlayerRanking>();
            Run(RankingUtils.GetRankingData<PlayerRanking>(new Uri(Server.ApiUrl + "missing"), rows => got = rows));
            // A request to an unknown path passes null to the callback, not an empty list.
            Assert.Null(got);
        }

        [Fact]
        public void PlayerScoreTest_UploadsOnceTheOperatorIsReady()
        {
            Api();
            Make<Test.PlayerScoreTest>();
            // Assert.Contains stops at the first match, so this polls up to fifty times; each Top
            // call runs the engine until the component's upload appears.
            Assert.Contains(Enumerable.Range(0, 50), _ => Top("XYZ") != null);
            // The row holds the score and company that the component sent.
            Assert.Equal((100, "PELMEVO"), (Top("XYZ").Score, Top("XYZ").Company));
        }
    }
}
