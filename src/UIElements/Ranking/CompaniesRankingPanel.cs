/*
 * Loads one page of company rankings through the base view's DB operator, using skip and limit.
 * Each CompanyRanking becomes a newly instantiated CompanyRankingPanel, whose Data setter fills
 * its texts, and the resulting list goes to onLoadedCallback.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using DataAccessLayer.WebAPI;
using Ranking;

namespace UIElements.Ranking
{
    public class CompaniesRankingPanel : WebAPILoadingView<CompanyRankingPanel>
    {
        protected override IEnumerator LoadItemsCoroutine(int skip, int limit, Action<IEnumerable<CompanyRankingPanel>> onLoadedCallback)
        {
            // With no operator yet, the coroutine yields one frame and ends without ever calling
            // onLoadedCallback.
            if (DBOperator == null) { yield return null; yield break; }

            yield return DBOperator.GetCompaniesRanking(skip, limit, (IEnumerable<CompanyRanking> items) => OnDBDataRetrieved(items, onLoadedCallback));
        }

        private void OnDBDataRetrieved(IEnumerable<CompanyRanking> data, Action<IEnumerable<CompanyRankingPanel>> onLoadedCallback)
        {
            // A null or empty result returns early, so no items are created and onLoadedCallback
            // is not invoked.
            if (data == null || !data.Any()) { return; }
            List<CompanyRankingPanel> newPanels = new List<CompanyRankingPanel>();
            foreach (CompanyRanking ranking in data)
            {
                CompanyRankingPanel newPanel = InstantiateNewItem();
                newPanel.Data = ranking;
                newPanels.Add(newPanel);
            }
            onLoadedCallback?.Invoke(newPanels);
        }
    }
}
