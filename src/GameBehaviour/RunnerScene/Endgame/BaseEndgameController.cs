using System;
using Environment.ImageTransitioners;
using Player.Lifetime;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame
{
    /// <summary>
    /// Ends the run once: when the player is killed or the levels run out.
    /// </summary>
    public class BaseEndgameController : MonoBehaviour
    {
        [Header("Player")]
        [SerializeField] private BaseDamageable player;

        [Header("Image transitioner")]
        [SerializeField] private ImageTransitionerController imageTransitioner;

        private bool isFinished;

        public event EventHandler OnGameFinished;

        private void Start()
        {
            player.OnKill += HandleGameOver;
            imageTransitioner.OnRunOver += HandleGameOver;
        }

        private void HandleGameOver(object sender, EventArgs args)
        {
            if (isFinished)
            {
                return;
            }

            isFinished = true;
            // No more frames, so distance and score stop with the run.
            imageTransitioner.StopAllCoroutines();
            OnGameFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
