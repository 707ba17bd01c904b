/*
 * Displays one company ranking row: setting Data to a new value stores it and writes the rank,
 * company and score into three TextMeshPro fields.
 */
using Ranking;
using TMPro;
using UnityEngine;

namespace UIElements.Ranking
{
    public class CompanyRankingPanel : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField] private TMP_Text rankText;
        [SerializeField] private TMP_Text companyNameText;
        [SerializeField] private TMP_Text scoreText;

        private CompanyRanking data;
        public CompanyRanking Data { 
            get => data;
            set
            {
                // Assigning a value that compares equal returns before UpdatePanel, so the texts
                // refresh only when the data changes.
                if (data == value) { return; }
                data = value;
                UpdatePanel();
            }
        }

        private void UpdatePanel()
        {
            rankText.text = Data.Rank.ToString();
            companyNameText.text = Data.Company.ToString();
            scoreText.text = Data.Score.ToString();
        }
    }
}
