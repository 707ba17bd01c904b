/*
 * On Start, opens the player info panel when the current player's name or company is null or
 * empty. If no PlayerInfoManager instance exists, it logs a warning and disables itself without
 * checking anything.
 */
using Player.Info;
using UnityEngine;

namespace UIElements.PlayerInfo
{
    public class PlayerInfoPanelController : MonoBehaviour
    {
        [SerializeField] private PlayerInfoPanel playerInfoPanel;

        private void Start()
        {
            if (PlayerInfoManager.Instance == null)
            {
                Debug.LogWarning("No se ha encontrado una instancia de PlayerInfoManager. Desactivando componente. Objeto " + name);
                enabled = false;
                return;
            }
            CheckOpenPanelConditions(PlayerInfoManager.Instance);
        }

        // Checks if the player saved info has any of the ciritical info empty
        private void CheckOpenPanelConditions(IPlayerInfoManager playerManager)
        {
            Player.Info.PlayerInfo playerInfo = playerManager.CurrentPlayer; // Get current player info
            string name = playerInfo.Name;
            string company = playerInfo.Company;

            // One missing field is enough: a saved name with an empty company still opens the
            // panel.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(company))
            {
                playerInfoPanel.OpenPanel();
            }
        }
    }
}
