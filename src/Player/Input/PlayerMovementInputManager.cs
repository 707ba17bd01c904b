/*
 * Turns the input manager's main action press into a jump on the player movement controller, after
 * running the base handling.
 */
using Inputs;
using Player.Movement;
using UnityEngine;

namespace Player.Input
{
    public class PlayerMovementInputManager : InputManager
    {
        [Header("Player Movement Controller")]
        [SerializeField] private PlayerMovementController playerMovementController;

        private void OnValidate()
        {
            // Fills the reference from the same GameObject only when it is left unassigned in the
            // inspector.
            if (playerMovementController == null)
            {
                playerMovementController = GetComponent<PlayerMovementController>();
            }
        }

        protected override void MainActionButtonDown()
        {
            base.MainActionButtonDown();

            playerMovementController.Jump();
        }
    }
}
