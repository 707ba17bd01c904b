/*
 * Picks the level after the current one, like the non-looping picker. Stepping past the last level
 * wraps back to the first instead of returning null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelManagement.LevelPicker
{
    public class ForwardLoopLevelPicker : ILevelPicker
    {
        private readonly IEnumerable<Level> levels;
        private readonly Level currentLevel;

        public ForwardLoopLevelPicker(IEnumerable<Level> levels, Level currentLevel)
        {
            this.levels = levels;
            this.currentLevel = currentLevel;
        }

        public Level GetNextLevel()
        {
            if(currentLevel == null)
            {
                // An empty sequence makes First throw, both here and at the wrap below.
                return levels.First();
            }
            var levelsList = levels.ToList();
            // With three levels and the current one at index 2, nextIndex is 3, so the first level
            // is returned. An unknown current level gives index 0 and also yields the first.
            int nextIndex = levelsList.IndexOf(currentLevel) + 1;
            if(nextIndex < levelsList.Count)
            {
                return levelsList[nextIndex];
            }
            return levels.First();
        }
    }
}
