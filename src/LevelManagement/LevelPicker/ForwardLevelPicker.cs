/*
 * Picks the level after the current one in the given sequence. It starts with the first level when
 * none is current and returns null after the last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelManagement.LevelPicker
{
    public class ForwardLevelPicker : ILevelPicker
    {
        private readonly IEnumerable<Level> levels;
        private readonly Level currentLevel;

        public ForwardLevelPicker(IEnumerable<Level> levels, Level currentLevel)
        {
            this.levels = levels;
            this.currentLevel = currentLevel;
        }

        public Level GetNextLevel()
        {
            if(currentLevel == null)
            {
                // An empty sequence makes First throw.
                return levels.First();
            }
            var levelsList = levels.ToList();
            // A current level missing from the list gives IndexOf -1, so the first level is
            // returned. With three levels and the current one at index 2, nextIndex is 3 and null
            // is returned.
            int nextIndex = levelsList.IndexOf(currentLevel) + 1;
            if(nextIndex < levelsList.Count)
            {
                return levelsList[nextIndex];
            }
            return null;
        }
    }
}
