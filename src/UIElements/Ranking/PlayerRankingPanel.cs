/*
 * Displays one player ranking row: setting Data to a new value stores it and writes the rank,
 * player, company and score into four TextMeshPro fields.
 */
using Ranking;
using TMPro;
using UnityEngine;

namespace UIElements.Ranking
{
    public class PlayerRankingPanel : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField] private TMP_Text rankText;
        [SerializeField] private TMP_Text playerNameText;
        [SerializeField] private TMP_Text companyNameText;
        [SerializeField] private TMP_Text scoreText;

        private PlayerRanking data;
        public PlayerRanking Data { 
            get => data;
            set {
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
            playerNameText.text = Data.Player.ToString();
            companyNameText.text = Data.Company.ToString();
            scoreText.text = Data.Score.ToString();
        }
    }
}
