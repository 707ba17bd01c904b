/*
 * Serializable inspector entry that pairs a level with its distance increment in meters per frame.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.LevelManagement.DistanceCounters
{
    [Serializable]
    public class DistDBEntry
    {
        public global::LevelManagement.Level level;

        [Header("Meters per Frame")]
        public float distIncrPerFrame;
    }
}
