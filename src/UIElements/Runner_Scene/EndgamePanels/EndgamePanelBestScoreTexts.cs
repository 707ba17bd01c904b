/*
 * Fills the endgame best-score area and controls the exit button. SetupUI hides the progress text,
 * shows the best-score texts only when the current score beats the previous best, and prefills the
 * name and company fields from the current player. The exit button is enabled only while the
 * trimmed player name is non-empty. SetLoadingState shows an upload message and disables the
 * button.
 */
using Player.Info;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class EndgamePanelBestScoreTexts : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI bestScoreText;
        [SerializeField] private TextMeshProUGUI bestScoreReachedText;
        [SerializeField] private TMP_InputField playerNameInput;
        [SerializeField] private TMP_InputField companyNameInput;
        [SerializeField] private TextMeshProUGUI progressText;
        [SerializeField] private Button exitButton;

        public void SetupUI(int previousBestScore, int currentScore)
        {
            progressText.gameObject.SetActive(false);
            int bestScore = Mathf.Max(currentScore, previousBestScore);
            // A tie is not a new best: a previous score of 100 and a current score of 100 give
            // bestScore 100 and reachedBestScore false, which hides both texts.
            bool reachedBestScore = currentScore > previousBestScore;

            bestScoreText.gameObject.SetActive(reachedBestScore);
            bestScoreReachedText.gameObject.SetActive(reachedBestScore);

            bestScoreText.text = string.Format("Best score: {0}", bestScore);

            Player.Info.PlayerInfo currentPlayer = PlayerInfoManager.Instance.CurrentPlayer;
            playerNameInput.text = currentPlayer.Name;
            companyNameInput.text = currentPlayer.Company;

            CheckExitButton();
        }

        public void CheckExitButton()
        {
            bool isReady = playerNameInput.text.Trim().Length > 0;
            exitButton.interactable = isReady;
        }

        public string GetPlayerName()
        {
            return playerNameInput.text.Trim();
        }
        public string GetCompanyName()
        {
            return companyNameInput.text.Trim();
        }

        public void SetLoadingState(bool value)
        {
            progressText.gameObject.SetActive(value);
            // Passing false clears the message and re-enables the exit button without rechecking
            // the name.
            progressText.text = value? "Uploading score..." : string.Empty;
            exitButton.interactable = !value;
        }
    }
}
