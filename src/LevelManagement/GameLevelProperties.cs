/*
 * Holds the summed frame count across levels and a per-level map of running frame offsets.
 */
using System.Collections.Generic;

namespace LevelManagement
{
    class GameLevelProperties
    {
        public int TotalFrames { get; set; }
        public Dictionary<Level, int> LevelPKDict { get; set; } = new();
    }
}
