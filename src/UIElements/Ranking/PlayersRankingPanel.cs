/*
 * Loads one page of player rankings through the base view's DB operator, using skip and limit.
 * Each PlayerRanking becomes a newly instantiated PlayerRankingPanel, whose Data setter fills its
 * texts, and the resulting list goes to onLoadedCallback.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using DataAccessLayer.WebAPI;
using Ranking;

namespace UIElements.Ranking
{
    public class PlayersRankingPanel : WebAPILoadingView<PlayerRankingPanel>
    {
        protected override IEnumerator LoadItemsCoroutine(int skip, int limit, Action<IEnumerable<PlayerRankingPanel>> onLoadedCallback)
        {
            // With no operator yet, the coroutine yields one frame and ends without ever calling
            // onLoadedCallback.
            if (DBOperator == null) { yield return null; yield break; }

            yield return DBOperator.GetPlayersRanking(skip, limit, (IEnumerable<PlayerRanking> items) => OnDBDataRetrieved(items, onLoadedCallback));
        }

        private void OnDBDataRetrieved(IEnumerable<PlayerRanking> data, Action<IEnumerable<PlayerRankingPanel>> onLoadedCallback)
        {
            // A null or empty result returns early, so no items are created and onLoadedCallback
            // is not invoked.
            if (data == null || !data.Any()) { return; }
            List<PlayerRankingPanel> newPanels = new List<PlayerRankingPanel>();
            foreach (PlayerRanking ranking in data)
            {
                PlayerRankingPanel newPanel = InstantiateNewItem();
                newPanel.Data = ranking;
                newPanels.Add(newPanel);
            }
            onLoadedCallback?.Invoke(newPanels);
        }
    }
}
