/*
 * Subscribes in Start to the transitioner's frame event. On each frame it finds the current
 * level's entry and adds that entry's meters per frame to Distance, then raises OnDistanceUpdated
 * with the new total. Find takes the first match, so later entries for the same level are ignored.
 * Distance starts at zero and nothing here resets it.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.LevelManagement.DistanceCounters;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using UnityEngine;

namespace LevelManagement.DistanceCounters
{
    /// <summary>
    /// Adds the current level's meters each time the transitioner shows a frame.
    /// </summary>
    public class BaseDistanceCounterController : MonoBehaviour
    {
        [Header("Image transitioner")]
        [SerializeField] private ImageTransitionerController imageTransitioner;

        [Header("Meters per frame of each level")]
        [SerializeField] private List<DistDBEntry> distances = new List<DistDBEntry>();

        public float Distance { get; private set; }

        public event EventHandler<float> OnDistanceUpdated;

        private void Start()
        {
            imageTransitioner.OnFrameUpdated += HandleFrameUpdated;
        }

        private void HandleFrameUpdated(object sender, Frame frame)
        {
            // A level without an entry adds no distance.
            var entry = distances.Find(e => e.level == LevelManager.Instance.CurrentLevel);
            if (entry == null)
            {
                return;
            }

            // Example: 0.5 m per frame over a 240-frame level adds 120 m.
            Distance += entry.distIncrPerFrame;
            OnDistanceUpdated?.Invoke(this, Distance);
        }
    }
}
