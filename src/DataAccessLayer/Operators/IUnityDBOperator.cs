using System;
using System.Collections;
using System.Collections.Generic;
using Ranking;

namespace DataAccessLayer.Operators
{
    /// <summary>
    /// Reads and writes scores and rankings; each call is a coroutine that answers through its
    /// callback, which may be null.
    /// </summary>
    public interface IUnityDBOperator
    {
        IEnumerator GetPlayerBestScore(string player, Action<IEnumerable<PlayerRanking>> callback, int start, int end);
        IEnumerator SetPlayerScore(int score, string player, string company, Action<bool> callback);
        IEnumerator GetPlayersRanking(int skip, int limit, Action<IEnumerable<PlayerRanking>> callback);
        IEnumerator GetCompaniesRanking(int skip, int limit, Action<IEnumerable<CompanyRanking>> callback);
    }
}
