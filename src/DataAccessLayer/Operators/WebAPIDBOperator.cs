using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.DataAccessLayer.WebAPI;
using Newtonsoft.Json;
using Ranking;
using UnityEngine.Networking;

namespace DataAccessLayer.Operators
{
    /// <summary>
    /// Operator over the ranking web API at apiUrl (ending in "/"): GET ranking/players and
    /// ranking/companies, POST scores.
    /// </summary>
    public class WebAPIDBOperator : IUnityDBOperator
    {
        private readonly string apiUrl;

        public WebAPIDBOperator(string apiUrl)
        {
            this.apiUrl = apiUrl;
        }

        /// <summary>
        /// The player's rows of the players' ranking from start to end (end excluded).
        /// </summary>
        public IEnumerator GetPlayerBestScore(string player, Action<IEnumerable<PlayerRanking>> callback, int start, int end)
        {
            return RankingUtils.GetRankingData(new Uri(apiUrl + "ranking/players"), callback, player, start, end - start);
        }

        public IEnumerator GetPlayersRanking(int skip, int limit, Action<IEnumerable<PlayerRanking>> callback)
        {
            return RankingUtils.GetRankingData(new Uri(apiUrl + "ranking/players"), callback, skip: skip, limit: limit);
        }

        public IEnumerator GetCompaniesRanking(int skip, int limit, Action<IEnumerable<CompanyRanking>> callback)
        {
            return RankingUtils.GetRankingData(new Uri(apiUrl + "ranking/companies"), callback, skip: skip, limit: limit);
        }

        /// <summary>
        /// Posts the score as JSON; the callback tells whether the API accepted it.
        /// </summary>
        public IEnumerator SetPlayerScore(int score, string player, string company, Action<bool> callback)
        {
            var row = new PlayerRanking { Player = player, Company = company, Score = score };
            using UnityWebRequest request = UnityWebRequest.Post(apiUrl + "scores", JsonConvert.SerializeObject(row), "application/json");
            yield return request.SendWebRequest();

            callback?.Invoke(request.result == UnityWebRequest.Result.Success);
        }
    }
}
