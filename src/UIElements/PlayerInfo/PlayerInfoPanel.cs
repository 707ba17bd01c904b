using Player.Info;
using TMPro;
using UnityEngine;

namespace UIElements.PlayerInfo
{
    /// <summary>
    /// Lets the player edit the stored name and company.
    /// </summary>
    public class PlayerInfoPanel : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private TMP_InputField playerNameInputField;
        [SerializeField] private TMP_InputField companyNameInputField;

        private IPlayerInfoManager playerInfoManager;

        /// <summary>
        /// Provides a reference to the PlayerInfoManager and checks if the instance is null.
        /// </summary>
        private IPlayerInfoManager PlayerManager
        {
            get
            {
                // Resolves the manager once and caches it; if missing, the component disables
                // itself.
                if(playerInfoManager == null) 
                {
                    if(PlayerInfoManager.Instance == null)
                    {
                        Debug.LogWarning("No se ha encontrado una instancia de PlayerInfoManager. Desactivando componente. Objeto " + name);
                        enabled = false;
                        return null;
                    }
                    playerInfoManager = PlayerInfoManager.Instance;
                }
                return playerInfoManager;
            }
        }

        /// <summary>
        /// Opens the panel and loads the player info if it has any
        /// </summary>
        public void OpenPanel()
        {
            panel.SetActive(true);

            LoadInfo();
        }

        /// <summary>
        /// Loads the info and displays it on the panel.
        /// </summary>
        private void LoadInfo()
        {
            // Load info component
            Player.Info.PlayerInfo playerInfo = PlayerInfoManager.Instance.CurrentPlayer;

            // Get the name and the company
            string name = playerInfo.Name;
            // Null values become empty strings so the input fields never receive null.
            string company = playerInfo.Company;

            // Fill the panel texts
            playerNameInputField.text = !string.IsNullOrEmpty(name) ? name : string.Empty;
            companyNameInputField.text = !string.IsNullOrEmpty(company) ? company : string.Empty;
        }

        /// <summary>
        /// Saves the current info on the panel.
        /// </summary>
        public void SaveInfo()
        {
            Player.Info.PlayerInfo playerInfo = PlayerInfoManager.Instance.CurrentPlayer;
            // Values are trimmed before saving, so surrounding spaces are never stored.
            playerInfo.Name = playerNameInputField.text.Trim();
            playerInfo.Company= companyNameInputField.text.Trim();

            // Changes are pushed to the manager after both fields are set.
            PlayerInfoManager.Instance.UpdatePlayerContext(playerInfo);
        }
    }
}
