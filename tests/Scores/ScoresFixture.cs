/*
 * Base class for the score tests. Each test gets a reset world, a GameServer rooted under the
 * persistent data path, and its own WebAPIDBOperator pointed at that server. The builders create
 * components whose fields are set before activation. Run drives a coroutine on the AuxAssetLoader
 * instance until it ends, and Upload and Top use it to write and read scores directly on the
 * server. Dispose shuts the server down after each test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using AssetBundleControl.AssetLoader;
using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using Player.Info;
using Ranking;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Scores
{
    // A fresh world, the server stand-in (its placeholder bundles also serve as downloaded ones)
    // and small builders for what the scenes hold.
    public abstract class ScoresFixture : IDisposable
    {
        protected readonly GameServer.Server Server;
        /// <summary>
        /// Talks to the server directly, separately from any WebAPIController that a test builds.
        /// </summary>
        private readonly WebAPIDBOperator reader;

        protected ScoresFixture()
        {
            EngineHost.Reset();
            // Its Instance is an interface, so a destroyed manager of an earlier test would stay.
            typeof(PlayerInfoManager).GetProperty("Instance").SetValue(null, null);
            Server = new GameServer.Server(Path.Combine(EngineHost.PersistentDataPath, "AssetsJuego"));
            reader = new WebAPIDBOperator(Server.ApiUrl);
            // Run starts its coroutines on AuxAssetLoader.Instance, so a loader has to exist.
            new GameObject().AddComponent<AuxAssetLoader>();
        }

        public void Dispose() => Server.Dispose();

        protected static GameObject Inactive()
        {
            var go = new GameObject();
            go.SetActive(false);
            return go;
        }

        // Sets the serialized fields (name, value pairs) before the object wakes.
        protected static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            var c = go.AddComponent<T>();
            // Expects an even count, with a name at each even index followed by its value; for
            // example, "apiUrl", url, "checkInterval", 1f sets two fields.
            for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(c, (string)fields[i], fields[i + 1]);
            return c;
        }

        protected static T Make<T>(params object[] fields) where T : Component
        {
            var go = Inactive();
            var c = Add<T>(go, fields);
            go.SetActive(true);
            return c;
        }

        protected static TextMeshProUGUI Text(Transform parent = null)
        {
            var text = Make<TextMeshProUGUI>();
            text.transform.SetParent(parent);
            return text;
        }

        protected WebAPIController Api(string url = null) =>
            Make<WebAPIController>("apiUrl", url ?? Server.ApiUrl, "checkInterval", 1f);

        protected static string DeadUrl()
        {
            // The server is disposed when the method returns, so the address it reported points to
            // nothing afterwards.
            using var server = new GameServer.Server(Directory.CreateTempSubdirectory("dead").FullName);
            return server.ApiUrl;
        }

        protected static void Player(string name, string company)
        {
            new GameObject().AddComponent<PlayerInfoManager>();
            PlayerInfoManager.Instance.UpdatePlayerContext(new PlayerInfo { Name = name, Company = company });
        }

        protected static void Run(IEnumerator routine)
        {
            var done = false;
            // Then sets done only after the whole routine, including nested yields, has finished;
            // RunUntil steps the engine until then, and the assert fails if it gives up.
            AuxAssetLoader.Instance.StartCoroutine(Then(routine, () => done = true));
            Assert.True(EngineHost.RunUntil(() => done));
        }

        private static IEnumerator Then(IEnumerator routine, Action end)
        {
            // Yielding an IEnumerator runs it as a nested coroutine, so end is called only once it
            // completes.
            yield return routine;
            end();
        }

        protected void Upload(string player, string company, int score) =>
            Run(reader.SetPlayerScore(score, player, company, null));

        // The server's best row of the player, or of everyone for "".
        protected PlayerRanking Top(string player)
        {
            PlayerRanking top = null;
            // FirstOrDefault leaves top null when the server returns no rows.
            Run(reader.GetPlayerBestScore(player, rows => top = rows.FirstOrDefault(), 0, 1));
            return top;
        }
    }
}
